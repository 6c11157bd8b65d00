// Stand-in for NGUI's layout and scrolling (UIGrid, UITable, UIScrollView, UIDragScrollView,
// UICenterOnChild, UIWrapContent, SpringPanel): grids and tables lay their children out by cell size and
// order; the scroll view moves its panel and reports where it is; centring springs the panel to a child.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform)
			if (!hideInactive || t.gameObject.activeSelf)
				list.Add(t);
		if (sorting == Sorting.Alphabetic)
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	/// <summary>Places the children cell by cell: along x (Horizontal) or down y (Vertical), wrapping after maxPerLine.</summary>
	public void Reposition()
	{
		int x = 0;
		int y = 0;
		foreach (Transform t in GetChildList())
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}

public class UITable : UIWidgetContainer
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	/// <summary>Stacks the children, each the size of its widget, in rows of `columns` (0: one column).</summary>
	public void Reposition()
	{
		float x = 0f;
		float y = 0f;
		float rowHeight = 0f;
		int col = 0;
		foreach (Transform t in transform)
		{
			if (hideInactive && !t.gameObject.activeSelf)
				continue;
			UIWidget w = t.GetComponent<UIWidget>();
			float width = w != null ? w.width : 0f;
			float height = w != null ? w.height : 0f;
			t.localPosition = new Vector3(x + padding.x, y - padding.y, t.localPosition.z);
			rowHeight = Mathf.Max(rowHeight, height + padding.y * 2f);
			x += width + padding.x * 2f;
			if (columns <= 0 || ++col >= columns)
			{
				col = 0;
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public UIScrollBar verticalScrollBar;
	public OnDragNotification onDragFinished;
	UIPanel mPanel;
	Vector2 mBarOffset;

	public UIPanel panel
	{
		get { return mPanel ?? (mPanel = GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>()); }
	}

	public bool isDragging
	{
		get { return false; }
	}

	/// <summary>Moves the content and the panel's clipping together, as a drag does.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		panel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	/// <summary>Back to the top: the panel's offset undone.</summary>
	public void ResetPosition()
	{
		Vector2 offset = panel.clipOffset;
		MoveRelative(new Vector3(offset.x, offset.y, 0f));
		if (verticalScrollBar != null)
			verticalScrollBar.value = 0f;
	}

	public void UpdateScrollbars()
	{
		UpdateScrollbars(true);
	}

	/// <summary>The bar follows the panel: its change handlers run only when the panel has moved since the last update, as NGUI's value does.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (verticalScrollBar == null || panel.clipOffset == mBarOffset)
			return;
		mBarOffset = panel.clipOffset;
		verticalScrollBar.ForceUpdate();
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public float nextPageThreshold;
	public SpringPanel.OnFinished onFinished;
	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	/// <summary>Springs the scroll view so that the child stands at the panel's centre.</summary>
	public void CenterOn(Transform target)
	{
		UIScrollView view = GetComponentInParent<UIScrollView>();
		mCenteredObject = target.gameObject;
		if (view == null)
		{
			onFinished?.Invoke();
			return;
		}
		Vector3 offset = view.transform.InverseTransformPoint(target.position);
		Vector2 clip = view.panel.clipOffset;
		Vector3 to = view.transform.localPosition - new Vector3(offset.x - clip.x, offset.y - clip.y, 0f);
		SpringPanel.Begin(view.gameObject, to, springStrength).onFinished = onFinished;
	}
}

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	/// <summary>Orders the children by their place along the scroll (top first) and lays them out again.</summary>
	public void SortBasedOnScrollMovement()
	{
		List<Transform> children = transform.Cast<Transform>().OrderByDescending(t => t.localPosition.y).ToList();
		for (int i = 0; i < children.Count; i++)
			children[i].localPosition = new Vector3(children[i].localPosition.x, -i * itemSize, children[i].localPosition.z);
	}
}

/// <summary>Moves the panel's object to the target over game time, keeping the clipping on the same spot.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, Mathf.Clamp01(strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f)
			after = target;
		UIScrollView view = GetComponent<UIScrollView>();
		if (view != null)
			view.MoveRelative(after - before);
		else
			transform.localPosition = after;
		if (after == target)
		{
			enabled = false;
			onFinished?.Invoke();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
