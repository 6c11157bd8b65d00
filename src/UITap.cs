/*
 * Base component that sends each UIEventTrigger event to a virtual handler with an empty body, so
 * subclasses override only the events they need.
 */
using UnityEngine;

/// <summary>
/// タップ系イベントを受けるベース
/// UIEventTriggerの各イベントを仮想関数に渡す
/// </summary>
[RequireComponent(typeof(UIEventTrigger))]
public class UITap : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	/// <summary>
	/// 派生のAwakeがbaseを呼ばないことがあるので、ここでつなぐ
	/// </summary>
	protected virtual void Start()
	{
		// The handlers are connected here, and only here. A subclass that overrides Start without
		// calling base.Start leaves every handler disconnected.
		UIEventTrigger trigger = GetComponent<UIEventTrigger>();
		EventDelegate.Add(trigger.onHoverOver, GetOnHoverOver);
		EventDelegate.Add(trigger.onHoverOut, GetOnHoverOut);
		EventDelegate.Add(trigger.onPress, GetOnPress);
		EventDelegate.Add(trigger.onRelease, GetOnRelease);
		EventDelegate.Add(trigger.onSelect, GetOnSelect);
		EventDelegate.Add(trigger.onDeselect, GetOnDeselect);
		EventDelegate.Add(trigger.onClick, GetOnClickOrTap);
		EventDelegate.Add(trigger.onDoubleClick, GetOnDoubleClickOrTap);
		EventDelegate.Add(trigger.onDragOver, GetOnDragOver);
		EventDelegate.Add(trigger.onDragOut, GetOnDragOut);
	}

	/// <summary>
	/// Empty hook. UILongTap overrides it and calls base.Update first.
	/// </summary>
	protected virtual void Update()
	{
	}

	public virtual void GetOnHoverOver() { }
	public virtual void GetOnHoverOut() { }
	public virtual void GetOnPress() { }
	public virtual void GetOnRelease() { }
	public virtual void GetOnSelect() { }
	public virtual void GetOnDeselect() { }
	public virtual void GetOnClickOrTap() { }
	public virtual void GetOnDoubleClickOrTap() { }
	public virtual void GetOnDragOver() { }
	public virtual void GetOnDragOut() { }
}
