/*
 * Singleton slide-in window that lists every world as a shortcut. setData stores the world count
 * and a callback, rebuilds the list in descending world order, shows the arrows for six or more
 * worlds and slides the background in. Tapping an item forwards its list index to the callback and
 * hides the window by moving it away rather than deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapShortCut : SingletonMonoBehaviour<MapShortCut>
{
	public delegate void PushShortCutItem(int idx);

	private PushShortCutItem m_del;

	#region SerializeField
	[SerializeField] private UIScrollView	m_ScrollView;
	[SerializeField] private UIScrollBar	m_ScrollBar;
	[SerializeField] private UIGrid			m_Grid;
	[SerializeField] private GameObject		m_BG;

	[SerializeField] private float			m_StartPosX;
	[SerializeField] private float			m_TargetPosX;
	[SerializeField] private float			m_SlideTime;

	[SerializeField] GameObject m_ShortCutItemPrefs;

	[SerializeField] private GameObject		m_ArrowUp;
	[SerializeField] private GameObject		m_ArrowDown;
	#endregion

	private List<ShortCutListItem> m_ListItem;
	private int m_MaxWorldCnt;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// The list is created here, so setData must not run before Start.
		m_ListItem = new List<ShortCutListItem>();
	}

	public void setData(int world_cnt, PushShortCutItem del=null)
	{
		m_MaxWorldCnt = world_cnt;

		m_del = del;

		createList();

		// 矢印ボタンの表示制御
		setArrowEnable();

		// 初期位置設定
		Vector3 pos = m_BG.transform.localPosition;
		pos.x = m_StartPosX;
		m_BG.transform.localPosition = pos;
		transform.position = Vector3.zero;

		// スライド開始
		playShowEffect();
	}

	public void createList()
	{
		// ショートカットリストを一旦クリア
		listClear();
		
		// ショートカットリスト作成
		GameObject obj;
		int nmber=m_MaxWorldCnt;

		for(int i=0; i<m_MaxWorldCnt; i++)
		{
			obj = NGUITools.AddChild(m_Grid.gameObject, m_ShortCutItemPrefs);
			m_ListItem.Add(obj.GetComponent<ShortCutListItem>());
			// Item i receives its index and world number m_MaxWorldCnt - i, which matches
			// MapManager's list order.
			m_ListItem[i].setData(i, nmber, cbPushItem);

			nmber--;
		}
		
		m_Grid.Reposition();

		// リストは必ず位置を戻す
		m_ScrollView.ResetPosition();
	}

	protected void listClear()
	{
		foreach(ShortCutListItem item in m_ListItem)
		{
			NGUITools.Destroy(item.gameObject);
		}
		
		m_ListItem.Clear();
	}

	private void playShowEffect()
	{
		TweenData slideEffect = new TweenData(gameObject, TweenType.LinearIn, m_SlideTime, m_StartPosX, m_TargetPosX, 
			(float val)=>
			{
				// パネルを移動
				Vector3 pos = m_BG.transform.localPosition;
				pos.x = val;
				m_BG.transform.localPosition = pos;
			}
		);

		slideEffect.Play(
			(TweenData d)=>
			{ }
		);
	}

	private void setArrowEnable()
	{
		// Arrows appear only with six or more worlds.
		bool visible = (m_MaxWorldCnt >= 6 );
		m_ArrowUp.SetActive(visible);
		m_ArrowDown.SetActive(visible);
	}


	private void closeWindow()
	{
		// Hidden by moving it far off; setData brings it back to the origin.
		transform.position = new Vector3(1000f, 1000f, 0f);
	}

	// ショートカットがタップされた時
	private void cbPushItem(int idx)
	{
		if(m_del != null)
		{
			m_del(idx);
		}

		closeWindow();
	}

	public void pushBlackBoard()
	{
		closeWindow();
	}
}
