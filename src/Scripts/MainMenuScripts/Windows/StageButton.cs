/*
 * One selectable stage entry that can be filled from master, debug-area, normal-stage or
 * event-stage data. Each setter records its source in m_Mode, stores its own delegate and writes
 * the name, stamina, waves and element icons. pushItem later passes the stored data to that mode's
 * delegate. A normal stage's stamina is scaled while its area runs a type-4 event, and pushItem
 * passes that scaled value on.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageButton : MonoBehaviour
{
	public enum ItemMode
	{
		Normal,
		Event,
		Debug,
		Master,
	};

	public delegate void PushItemDel(int i,StageMaster.Param data);
	public delegate void PushNormalItemDel(NwDataDungeonNormalStage data,int stamina);
	public delegate void PushEventItemDel(NwDataDungeonEventStage data);
	public delegate void PushDebugItemDel(NwDataDungeonNormalArea data);

	private PushItemDel m_push_del = null;
	private PushNormalItemDel m_push_normal_del = null;
	private PushEventItemDel m_push_event_del = null;
	private PushDebugItemDel m_push_debug_del = null;

	[SerializeField]
	private string m_stageName = null;
	[SerializeField]
	private UILabel m_stageNameLabel;

	[SerializeField]
	private int m_stamina;
	[SerializeField]
	private UILabel m_staminaLabel;

	[SerializeField]
	private int m_waves;
	[SerializeField]
	private UILabel m_wavesLabel;

	[SerializeField]
	private GameObject m_NewLabel;

	[SerializeField]
	private GameObject m_ClearLabel;

	[SerializeField]
	private GameObject m_EventDescFrame;

	[SerializeField]
	private UILabel m_EventDesc;

	[SerializeField]
	private UISprite[] m_Element;
		
	#region private member
	private StageMaster.Param m_data;

	//通常
	private NwDataDungeonNormalStage m_NormalData = null;

	//イベント
	private NwDataDungeonEventStage m_EventData = null;

	private ItemMode m_Mode;

	private NwDataDungeonNormalArea m_test_data;
	/// <summary>
	/// Shared buffer that debugSetElemet rewrites and returns, so every call hands back the same
	/// array.
	/// </summary>
	private int[] m_test_element = new int[]{1,0,0,0,0};

	[SerializeField]
	private BoxCollider m_BGCol = null;

	#endregion

	/// <summary>
	/// ステージ名
	/// </summary>
	public string M_stageName {
		get {
			return this.m_stageName;
		}
		set {
			m_stageName = m_stageNameLabel.text = value;
		}
	}

	public int M_stamina {
		get {
			return this.m_stamina;
		}
	}

	public int M_waves {
		get {
			return this.m_waves;
		}
	}

	public int Index{get;private set;}

	/// <summary>
	/// False disables the background collider, so the entry stops receiving touches.
	/// </summary>
	public bool IsTouchEnable
	{set{m_BGCol.enabled = value;}}

	// Use this for initialization
	void Start ()
	{
	}

	void Awake ()
	{
	}
	//通常ステージ設定
	public void setData(int i,StageMaster.Param param,PushItemDel del = null,EventTypeMaster.EventType type = null)
	{
		m_data       = param;
		m_push_del   = del;
		Index        = i;
		m_Mode       = ItemMode.Master;

		// With a null param, the index, mode and delegate are still stored, but the labels keep
		// their previous text.
		if (m_data == null)
		{
			return;
		}
		m_stageName  = m_data.name;
		m_stamina    = m_data.stamina;
		m_waves      = m_data.waveNum;

		m_stageNameLabel.text     = m_stageName;
		m_staminaLabel.text       = m_stamina.ToString();
		m_wavesLabel.text         = m_waves.ToString();
		int get_ele = 0;
		get_ele++;
		get_ele++;
		get_ele++;
		get_ele++;
		get_ele++;
		elementCircleSet(debugSetElemet());

	}

	//デバッグ用ステージ設定
	public void setDebugData(int i,NwDataDungeonNormalArea data,PushDebugItemDel del = null)
	{
		m_test_data  = data;
		m_push_debug_del   = del;
		Index        = i;
		m_Mode       = ItemMode.Debug;

		m_stageName  = m_test_data._06;
		m_stamina    = 0;
		m_waves      = 0;
		// Clear and New badges show only when their flag field equals 1.
		m_ClearLabel.SetActive(m_test_data._01 == 1);
		m_NewLabel.SetActive(m_test_data._02 == 1);
		m_stageNameLabel.text     = m_stageName;
		m_staminaLabel.text       = m_stamina.ToString();
		m_wavesLabel.text         = m_waves.ToString();
		elementCircleSet(debugSetElemet());
	}


	//通常ステージ
	public void setNormalData(int i,NwDataDungeonNormalStage data,PushNormalItemDel del = null,EventTypeMaster.EventType type = null)
	{
		m_NormalData = data;
		m_push_normal_del = del;
		Index        = i;
		m_Mode       = ItemMode.Normal;
		int stamina = m_NormalData._04;
		// Stamina is scaled only for event type 4 while the stage's area is inside its event
		// window, and the result is rounded up: a cost of 15 with value 0.5 gives 7.5, shown as 8.
		if(type != null && type.eventType == 4 && getEventActive(m_NormalData._01))
		{
			float calc_value = m_NormalData._04 * type.value;
			stamina = Mathf.CeilToInt(calc_value);
		}
		m_stageName  = m_NormalData._03;
		m_stamina    = stamina;
		m_waves      = m_NormalData._07;

		m_ClearLabel.SetActive(m_NormalData._05 == 1);
		m_NewLabel.SetActive(m_NormalData._06 == 1);

		m_stageNameLabel.text     = m_stageName;
		m_staminaLabel.text       = m_stamina.ToString();
		m_wavesLabel.text         = m_waves.ToString();

		// Normal stages always hide the event description and move the name label to local Y 0.
		m_EventDescFrame.SetActive(false);
		m_stageNameLabel.gameObject.transform.SetLocalPosY(0);
		int [] get_data = new int[]{
			data._08,
			data._09,
			data._10,
			data._11,
			data._12,
		};
		elementCircleSet(get_data);
	}

	//イベントステージ
	public void setEventData(int i,NwDataDungeonEventStage data,PushEventItemDel del = null)
	{
		m_EventData  = data;
		m_push_event_del   = del;
		Index        = i;
		m_Mode       = ItemMode.Event;

		m_stageName  = m_EventData._03;
		m_stamina    = m_EventData._04;
		m_waves      = m_EventData._07;
		m_ClearLabel.SetActive(m_EventData._05 == 1);
		m_NewLabel.SetActive(m_EventData._06 == 1);
		m_stageNameLabel.text     = m_stageName;
		m_staminaLabel.text       = m_stamina.ToString();
		m_wavesLabel.text         = m_waves.ToString();
		string str = m_EventData._14;
		// The description frame shows only for a non-empty description; otherwise it is hidden, so
		// a reused entry keeps no old text.
		if (!string.IsNullOrEmpty(str))
		{
			m_EventDescFrame.SetActive(true);
			m_EventDesc.text = str;
		}else{
			m_EventDescFrame.SetActive(false);
		}
		int [] get_data = new int[]{
			data._08,
			data._09,
			data._10,
			data._11,
			data._12,
		};
		elementCircleSet(get_data);
	}

	/// <summary>
	/// Shows the icon for each non-zero element flag and hides the rest; m_Element needs at least
	/// as many sprites as the array has entries, which is five for every caller here.
	/// </summary>
	private void elementCircleSet(int [] element_data)
	{
		for(int i = 0; i < element_data.Length; i++)
		{
			m_Element[i].gameObject.SetActive(element_data[i] != 0);
		}
	}

	private int[] debugSetElemet()//0だらけは気に食わないので配列データを変更する
	{
		bool check_data=false;
		for(int i = 0;i < m_test_element.Length; i++)
		{
			// Random.Range with ints excludes its upper bound, so each entry is 0 to 4.
			m_test_element[i] = Random.Range(0,5);
			if(m_test_element[i] != 0)
			{
				check_data = true;
			}
		}
		//このデバッグデータでは配列の中には何かしら１つの要素を１にする
		//理由は要素が１つも選ばれなかったとき、一番弱そうなやつを１にしたいからです
		if(!check_data)
		{
			// If every entry came out 0, one of slots 0 to 3 is set to 1 so that at least one icon
			// shows.
			int check_randam = Random.Range(0,4);
			m_test_element[check_randam] = 1;
		}

		return m_test_element;
	}
	
	private bool getEventActive(int area_id)
	{
		NwDataDungeonNormalArea area_data = getSelectAreaData(area_id);
		// An area whose _09 is 0 never counts as active.
		if(area_data._09 == 0)
		{
			return false;
		}
		
		System.DateTime start_time,end_time;
		System.DateTime now_time = System.DateTime.Now;
		//マイナス値ならOK
		start_time = System.DateTime.Parse(area_data._10);
		// Active means the start time is at or before now and the end time is strictly after now;
		// both are parsed from the area's strings and compared against local time.
		if((start_time - now_time).TotalSeconds <= 0)
		{
			end_time = System.DateTime.Parse(area_data._11);
			if((end_time - now_time).TotalSeconds > 0)
			{
				return true;
			}
		}
		return false;
	}
	
	private NwDataDungeonNormalArea getSelectAreaData(int area_id)
	{
		// Copies the saved normal-area data into a list and returns the first area whose _00
		// equals the id.
		List<NwDataDungeonNormalArea> area_list = new List<NwDataDungeonNormalArea>(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_DATA);
		return area_list.Find((NwDataDungeonNormalArea n)=>n._00 == area_id);
	}

	public void pushItem()
	{
		// Only the delegate for the last setter called can fire; if that delegate is null, a press
		// does nothing.
		switch(m_Mode)
		{
			case ItemMode.Normal:
			if(m_push_normal_del != null){
				m_push_normal_del(m_NormalData,m_stamina);
			}
			break;
			case ItemMode.Event:
			if(m_push_event_del != null){
				m_push_event_del(m_EventData);
			}
			break;
			case ItemMode.Debug:
			if(m_push_debug_del != null){
				m_push_debug_del(m_test_data);
			}
			break;
			case ItemMode.Master:
			if(m_push_del != null){
				m_push_del(Index,m_data);
			}
			break;
		}
	}
}
