/*
 * Shows the player's presents as a scrollable list and sends receive requests for one row or for
 * batches of up to ten item or unit entries. PreProcess copies the PresentNetwork list into m_data
 * and sorts it newest first. It then builds at most m_LineMax rows and shows an empty notice when
 * nothing is there. A row push (cbRecive) or either batch button fills m_PresentIds and
 * m_HotenIds, split by field _00, and connectRecive sends them. Its callback plays a sound, shows
 * a result popup, removes granted entries from m_data and rebuilds the rows. PostProcess destroys
 * the popup and the empty window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubMenu_ADV6_Present : SubMenuBase
{
	[SerializeField]
	private GameObject m_ResultWindowPrefs;
	/// <summary>
	/// Popup made by createResultWindow, kept so PostProcess can close it quickly when the menu is
	/// left.
	/// </summary>
	private ShopResultPopupWindow m_ResultWindow;

	[SerializeField]
	private UIButton m_ManyItem;
	[SerializeField]
	private UIButton m_ManyUnit;
	
	/// <summary>
	/// Working copy of the present list. Rows, batch button states and post-receive removal all
	/// read it, so PreProcess must fill it before any push handler or scroll callback runs.
	/// </summary>
	private List<NwCmdPresentList.Data00> m_data;

	/// <summary>
	/// Ids of the next request whose _00 is 0; m_HotenIds holds the ids of all other entries. Both
	/// lists are replaced on every request.
	/// </summary>
	private List<string> m_PresentIds;
	private List<string> m_HotenIds;
	/// <summary>
	/// True for a batch receive, false for a single row; switchResultWindow chooses its message set
	/// from this flag.
	/// </summary>
	private bool m_IsMany = false;

	/// <summary>
	/// Entry of the last single-row receive, read by switchResultWindow and getItemName to build
	/// the success text.
	/// </summary>
	private NwCmdPresentList.Data00 m_OneReceiveData;

	private UIGrid m_Grid;

	/// <summary>
	/// Caps the rows createList makes. Entries beyond the cap stay in m_data, still count toward
	/// the batch buttons and can be picked up by a batch receive.
	/// </summary>
	[SerializeField]
	private int m_LineMax = 100;

	// エンプティー
	[SerializeField]
	private GameObject m_EmptyParent;
	[SerializeField]
	private GameObject m_EmptyWinPrefs;
	private EmptyTextWindow m_EmptyWin;

    [SerializeField]
    CybeVex.SoundData m_ReceiveS;
    [SerializeField]
    CybeVex.SoundData m_ReceiveF;
	
	public SubMenu_ADV6_Present()
	{
	}
	
	// ===========================================================
	//	Unity Function
	// ===========================================================
	protected override void Awake()
	{
		base.Awake();

		InitButtons(0);

		// 遷移予約リスト登録
		MenuLink<SubMenu_ADV1_Area>();
	}
	
	protected override void Start()
	{
		base.Start();
		// createList and updateBtnDatas take cellHeight from this grid, so they depend on Start
		// having run first.
		m_Grid = m_buttonGrid.GetComponent<UIGrid>();
	}	

	// ===========================================================
	//	Init/Update Function
	// ===========================================================

	/** ボタンの生成 */
	public override void InitButtons(int stageNo)
	{
	}	

	// ===========================================================
	/*
		遷移前処理 */
	// ===========================================================
	public override void PreProcess()
	{
		// 遷移予約リスト登録
		MenuLink<SubMenu_ADV1_Area>();

		base.PreProcess();

		PresentNetwork nw = new PresentNetwork();
		m_data = new List<NwCmdPresentList.Data00>();
		// Filling a new list means the later sort and removals reorder and shrink only m_data, not
		// the array read from PresentNetwork.
		for(int i = 0; i < nw.GetPresentList.Length; i++)
		{
			m_data.Add(nw.GetPresentList[i]);
		}

		// Newest first: CompareBy_Date orders by the _06 date descending and breaks ties with the
		// larger numeric _01 first.
		m_data.Sort(CompareBy_Date);
		createList();

		// ゴミが残ることがあるのでリストを生成から一瞬待つ
		StartCoroutine(WaitListUpdate());

		if(m_data.Count <= 0){
			createEmptyWindow();
		}

		FooterScroolText.Instance.Reset((int)FooterScroolText.TEXT_TAG._01_GIFT);
	}
		
	// ===========================================================
	/*
		遷移後処理 */
	// ===========================================================
	public override void PostProcess()
	{
		base.PostProcess();

		if(m_ResultWindow != null){
			m_ResultWindow.windowDestroyFast();
			m_ResultWindow = null;
		}

		if(m_EmptyWin != null) NGUITools.Destroy(m_EmptyWin.gameObject);
	}

	private IEnumerator WaitListUpdate()
	{
		// Waiting one frame lets the newly added rows settle before the scroll bounds are
		// recomputed. Scrolling is then enabled only when more than four entries exist.
		yield return null;
		m_scrollView.UpdateScrollbars();
		m_scrollView.ResetPosition();
		m_scrollView.enabled = m_data.Count > 4;
	}

	private void createList()
	{
		// Removes the previous rows so that every build reflects the current m_data.
		DereatBtns();
	
		GameObject item;

		PresentListItem item_s;
		// Example: with 130 presents and m_LineMax 100, only 100 rows are created; with 3
		// presents, 3 rows are created.
		int cnt = Mathf.Min(m_LineMax, m_data.Count);
		for (int i = 0; i < cnt; i++)
		{
			m_btns.Add(NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab));
			item = m_btns[i];
			item_s = item.GetComponent<PresentListItem>();
			item_s.setData(m_data[i]);
			item_s.SetPushDel(new PresentListItem.PushReciveDel(cbRecive));
			// Row i is placed i cell heights below the top before the grid repositions its
			// children.
			item.transform.localPosition = new Vector3(0, -m_Grid.cellHeight * Mathf.Floor(i), 0f );
		}

		m_Grid.Reposition();
		m_scrollView.UpdateScrollbars();

		// Batch buttons are judged against all of m_data, not only the rows that are shown.
		switchReceiveBtnenable();
	}



	/// <summary>
	/// Reuses the existing rows as a window that starts at entry top: row i shows m_data[i + top]
	/// and moves to that entry's y position. top plus the row count must stay within m_data, or
	/// indexing throws.
	/// </summary>
	protected void updateBtnDatas(int top)
	{
		PresentListItem item_s;
		int idx = 0;
		for(int i = 0; i < m_btns.Count; i++)
		{
			idx = i + top;
			item_s = m_btns[i].GetComponent<PresentListItem>();
			item_s.transform.localPosition = new Vector3(0, -m_Grid.cellHeight * Mathf.Floor(idx), 0f );
			item_s.SetPushDel(new PresentListItem.PushReciveDel(cbRecive));
			item_s.setData(m_data[idx]);
		}

		m_scrollView.UpdateScrollbars();

		switchReceiveBtnenable();
	}
	
	
	
	/* スクロール中の処理 */
	private void cbScrollListUpdate(int top, int end)
	{
		// Only the first visible index is used; end is ignored by both scroll callbacks.
		updateBtnDatas(top);
	}
	
	/* スクロール終了時の処理 */
	private void cbScrollEnd(int top, int end)
	{
		updateBtnDatas(top);
	}

	/// <summary>
	/// Collects at most ten matching entries in m_data order, which is newest first, and splits
	/// them between the two id lists by _00. Example: with 12 unit entries and isUnit true, the
	/// first ten are taken and two remain for a later push.
	/// </summary>
	private void createReciveData(bool isUnit)
	{
		int cnt = 0;
		m_PresentIds = new List<string>();
		m_PresentIds.Clear();
		m_HotenIds = new List<string>();
		m_HotenIds.Clear();
		
		for(int i = 0; i < m_data.Count; i++){
			if(cnt >= 10) break;

			if(switchChkFlag(m_data[i]._03, isUnit)){
				// ふつうのふんだんだ
				if(m_data[i]._00 == 0){
					m_PresentIds.Add(m_data[i]._01);
					cnt++;
				}else{
					
					m_HotenIds.Add(m_data[i]._01);
					cnt++;
				}
			}
		}
	}

	/// <summary>
	/// An _03 of 0 counts as a unit entry and any other value as an item entry; isUnit true selects
	/// unit entries.
	/// </summary>
	private bool switchChkFlag(int curId, bool isUnit)
	{
		if(isUnit) return curId == 0;
		return curId != 0;
	}


	private void createResultWindow(string title, string text, ShopResultPopupWindow.PushActBtnDel del = null)
	{
		GameObject ui = NGUITools.AddChild(this.gameObject, m_ResultWindowPrefs);
		m_ResultWindow = ui.GetComponent<ShopResultPopupWindow>();
		m_ResultWindow.showWindow(title, text, string.Empty, true);
		m_ResultWindow.setActBtnDel(del);
	}

	/// <summary>
	/// Chooses the title, text and sound from how many entries the server granted. For a batch of
	/// 10 with resultCnt 7, the success title is used and the text joins the half-success message
	/// for 7 with the failure message for 3. A resultCnt of 0 shows only the failure text for all
	/// 10. A single receive succeeds whenever resultCnt is above zero.
	/// </summary>
	private void switchResultWindow(int resultCnt)
	{
		ShopResultPopupWindow.PushActBtnDel del = null;
		string title = string.Empty;
		string text = string.Empty;
        CybeVex.SoundData se;

		if(m_IsMany)
		{
			int cnt = m_PresentIds.Count + m_HotenIds.Count;
			if(resultCnt == 0){
				int fail = cnt - resultCnt;
                title = Localization.Get("Present_Result_Title_Failed");
                text = string.Format(Localization.Get("Present_Result_Many_Failed_Text"), fail);
				del = null;
                se = m_ReceiveF;
			}else if(cnt > resultCnt){
				int fail = cnt - resultCnt;
                title = Localization.Get("Present_Result_Title_Success");
                text = string.Format(Localization.Get("Present_Result_Many_Half_Text"), resultCnt);
                text += string.Format(Localization.Get("Present_Result_Many_Failed_Text"), fail);
                se = m_ReceiveS;
			}else{
                title = Localization.Get("Present_Result_Title_Success");
                text = string.Format(Localization.Get("Present_Result_Many_Success_Text"), resultCnt);
                se = m_ReceiveS;
			}
	
		}else{
			if(resultCnt > 0){
                title = Localization.Get("Present_Result_Title_Success");
                // The single-success text names the entry through getItemName and inserts that
                // entry's _05 value.
                text = string.Format(Localization.Get("Present_Result_One_Success_Text"), getItemName(), m_OneReceiveData._05);
                se = m_ReceiveS;
			}else{
                title = Localization.Get("Present_Result_Title_Failed");
                text = Localization.Get("Present_Result_One_Failed_Text");
				del = null;
                se = m_ReceiveF;
			}
		}

        SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Play(CybeVex.SoundPlayerType.Se, se);

		createResultWindow(title, text, del);
	}

	/// <summary>
	/// Resolves the name of the single received entry by its _03. A value of 0 reads chara master
	/// row _04. A value of 9 searches the other master for Id equal to _04 and appends a localized
	/// suffix. Any other value indexes ItemMaster.items by _03 itself.
	/// </summary>
	private string getItemName()
	{
		string name = string.Empty;

		if(m_OneReceiveData._03 == 0){
			CharaMaster chara = DataLoader.GetMasterData<CharaMaster>();
			CharaMaster.Param p = chara.sheets[0].list[m_OneReceiveData._04];
			name = p.name;
		}else if(m_OneReceiveData._03 == 9){
            // もんぱ人形
            global::MomongaItemMaster.Param data = DataLoader.GetMasterData<MomongaItemMaster>().sheets[0].list.Find((global::MomongaItemMaster.Param n) => n.Id == m_OneReceiveData._04);
            name = data.MomongaName + Localization.Get("Present_Momonga_Item_Name");
        }else{
			ItemMaster item = DataLoader.GetMasterData<ItemMaster>();
			ItemMaster.ItemData p = item.items[m_OneReceiveData._03];
			name = p.itemName;
		}

		return name;
	}

	/// <summary>
	/// Comparison for List.Sort where the later _06 date comes first. Example: a at 10:00 and b at
	/// 10:05 give 300 seconds, so a sorts after b. Equal dates return bL - aL, so the larger _01
	/// comes first. _06 and _01 must parse as a date and a long, or Parse throws.
	/// </summary>
	private int CompareBy_Date(NwCmdPresentList.Data00 a, NwCmdPresentList.Data00 b)
	{
		var aT = System.DateTime.Parse(a._06);
		var bT = System.DateTime.Parse(b._06);
		
		if (aT == bT)
		{
			var aL = long.Parse(a._01);
			var bL = long.Parse(b._01);
			return (int)(bL - aL);
		}
		return (int)(bT - aT).TotalSeconds;
	}

	private void createEmptyWindow(){
		GameObject ui = NGUITools.AddChild(m_EmptyParent, m_EmptyWinPrefs);
		m_EmptyWin = ui.GetComponent<EmptyTextWindow>();
        m_EmptyWin.setWindow(Localization.Get("Empty_Present_Count"));
	}

	// ===========================================================
	/*
		ボタン駆動系 */
	// ===========================================================
	public void pushItemPackageRecive()
	{
		// Batch receive of non-unit entries; setting m_IsMany makes the result popup use the batch
		// messages.
		m_IsMany = true;
		createReciveData(false);
		connectRecive(m_PresentIds.ToArray(), m_HotenIds.ToArray());
	}

	public void pushUnitPackageRecive()
	{
		m_IsMany = true;
		createReciveData(true);
		connectRecive(m_PresentIds.ToArray(), m_HotenIds.ToArray());
	}

	/// <summary>
	/// Handler given to every row. It sends a request for this entry alone and puts its id in the
	/// list that matches its _00.
	/// </summary>
	private void cbRecive(NwCmdPresentList.Data00 data)
	{
		m_IsMany = false;
		m_OneReceiveData = data;
		m_PresentIds = new List<string>();
		m_PresentIds.Clear();
		m_HotenIds = new List<string>();
		m_HotenIds.Clear();

		if(data._00 == 0){
			m_PresentIds.Add(m_OneReceiveData._01);
		}else{
			m_HotenIds.Add(m_OneReceiveData._01);
		}

		connectRecive(m_PresentIds.ToArray(), m_HotenIds.ToArray());

		LHDebug.LogWarning(string.Format("いっこ type:{0} Ptype:{1} name:{2}", m_OneReceiveData._03, m_OneReceiveData._00, m_OneReceiveData._02));
	}

	/// <summary>
	/// Each batch button is enabled only while m_data holds at least one entry of its kind.
	/// </summary>
	private void switchReceiveBtnenable()
	{
		m_ManyItem.isEnabled = existReceiveItem(false);
		m_ManyUnit.isEnabled = existReceiveItem(true);
	}
	
	private bool existReceiveItem(bool is_unit)
	{
		for(int i = 0; i < m_data.Count; i++){
			if(switchChkFlag(m_data[i]._03, is_unit)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Moves the scroll panel by the height of the removed rows so the view follows the shorter
	/// list. The clip offset y is capped at -35 and the panel y is kept at 65 or more. Example: two
	/// removed rows of cell height 100 shift both by 200 before the clamps apply.
	/// </summary>
	private void calcRemoveScrollPos(int prevCnt, int nowCnt)
	{
		int removeCnt = prevCnt - nowCnt;
		float removeHeight = m_Grid.cellHeight * removeCnt;
		UIPanel panel = m_scrollView.GetComponent<UIPanel>();

		Vector2 offs = panel.clipOffset;
		offs.y = Mathf.Min(-35f, offs.y + removeHeight);
		panel.clipOffset = offs;

		float posY = Mathf.Max(65f, panel.transform.localPosition.y - removeHeight);
		panel.transform.SetLocalPosY(posY);
	}

	// ===========================================================
	/*
		通信系 */
	// ===========================================================
	private void connectRecive(string[] presentIds, string[] hotenIds)
	{
		// The connect indicator starts before the request and is ended first in the callback, on
		// success and on error alike.
		PresentNetwork nw = new PresentNetwork();
		LoadEffectManager.Instance.startConnect();
		nw.StartNwCmdPresentRecive( presentIds, hotenIds,
		                           (NetworkManager.Result result) => 
		{
			LoadEffectManager.Instance.endConnect();
			if (result.Error == NetworkError.NoError)
			{

				// The granted count drives the popup, and the returned entry list then decides
				// which rows are removed.
				switchResultWindow(nw.GetPresentReceiveCnt);
				removeReceiveItemToList(nw.GetReceivePresentList);
				
			}else{
				LHDebug.CoreLog("error4");
			}
		});
	}

	/// <summary>
	/// For each returned entry with _02 equal to 1, removes the first m_data entry with the same
	/// _01 and then rebuilds the rows. The scroll position is adjusted only while fewer than 100
	/// entries remain. DungeonNetWork.PresentCount is set to the new total.
	/// </summary>
	private void removeReceiveItemToList(NwCmdPresentReceive.Data01[] data)
	{
		int prevCnt = m_data.Count;

		for(int i = 0; i < data.Length; i++)
		{
			for(int j = 0; j < m_data.Count; j++){
				if(data[i]._02 == 1)
				{
					if(data[i]._01 == m_data[j]._01)
					{
						m_data.Remove(m_data[j]);
						break;
					}
				}
			}
		}
		
		createList();

		// リストが100件オーバーしてない場合
		if(m_data.Count < 100){
			calcRemoveScrollPos(prevCnt, m_data.Count);
		}
	
		m_scrollView.UpdateScrollbars();
		DungeonNetWork.PresentCount = m_data.Count;

		if(m_data.Count <= 0){
			createEmptyWindow();
		}
	}

	/// <summary>
	/// Fetches the list again and reverses the received order rather than applying CompareBy_Date,
	/// then rebuilds the rows.
	/// </summary>
	private void connectReloadPresentList()
	{
		PresentNetwork nw = new PresentNetwork();
		LoadEffectManager.Instance.startConnect();
		nw.StartNwCmdPresentList(
		                         (NetworkManager.Result result) => 
		{
			LoadEffectManager.Instance.endConnect();
			if (result.Error == NetworkError.NoError)
			{
				m_data.Clear();
				for(int i = 0; i < nw.GetPresentList.Length; i++)
				{
					m_data.Add(nw.GetPresentList[i]);
				}
				m_data.Reverse();
				createList();
				
			}else{
				LHDebug.CoreLog("error3");
			}
		});
	}



}
