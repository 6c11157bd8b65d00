/*
 * Shows the users the player follows, in a scroll view that recycles its rows. At most LineMax
 * FriendColumn rows are created, and scrolling rebinds them to entries of m_datas starting at the
 * current top index. The first page comes from the follow list FriendNetwork already holds.
 * Reaching the scroll end fetches the next page at the reported offset and appends it. Both a
 * finished unfollow and a sort request reload everything from offset 0 and restore the current
 * scroll position. An empty window and a disabled sort button mark a list with no entries.
 */
using UnityEngine;
using System.Collections.Generic;
using MsgPack;

/*---------------------------------------------------------------------------------------*/
// フレンドリスト.
//   フォロー中のリスト
/*---------------------------------------------------------------------------------------*/
public class SubMenu_FRIEND1_ : FriendListBase
{
	#region MEMBER variable
	[SerializeField]
	private UILabel m_FollowCount; // フォロー数.
	[SerializeField]
	private UILabel m_FollowMax;   // フォロー数最大.
	
	[SerializeField]
	private GameObject m_ResultWindowPrefs; //結果画面プレハブ.

	/* ソート関連 */
	[SerializeField]
	private UIButton     m_SortBtn;     // ソートボタン.
	[SerializeField]
	private UIPlayTween  m_SortBtnTween;
	[SerializeField]
	private BoxCollider  m_SortBtnCol;  // ソートボタンのコライダー.

	/* 無リスト用 */
	[SerializeField]
	private GameObject m_EmptyParent;
	[SerializeField]
	private GameObject m_EmptyWinPrefs;
	/// <summary>
	/// Created at most once by createEmptyWindow. It is destroyed when entries appear or when the
	/// menu is left in PostProcess.
	/// </summary>
	private EmptyTextWindow m_EmptyWin;

	[SerializeField]
	protected SortMenuSortPanel_Friend m_SortMenuSortPanel;

	/// <summary>
	/// Set to false while PreProcess rebuilds the rows; forceListUpdate does nothing until
	/// createList sets it back to true.
	/// </summary>
	private bool m_IsInit;

	/// <summary>
	/// Raised after an unfollow so the reload that follows also resets the sort button state, then
	/// cleared in that reload's success callback.
	/// </summary>
	private bool m_SortActChk; // フォロー解除後のソート.
	#endregion

	#region METHOD override
	protected override void Awake()
	{
		base.Awake();
		// Depends on the friend home singleton already existing when this Awake runs.
		SetPrevMenu( SubMenu_FRIEND0_Menu.Instance.SubMenu );
	}

	protected override void Start(){
		base.Start();
	}
	
	public override void PreProcess()
	{
		base.PreProcess();

		m_ExScrollView.Reset();
		m_IsInit = false;

		FriendNetwork network = new FriendNetwork();

		//情報を取得.
		m_datas = new List<CommonDataManager.cls_oneFriendData>();
		for(int i = 0; i < network.GetFollowList.Length; i++) {
			m_datas.Add( new CommonDataManager.cls_oneFriendData(network.GetFollowList[i]) );
		}
		
		m_ListDatas = m_datas;
		// DataAllMax is the server's total follow count, while AllLineMax, set in createList,
		// counts only the entries loaded so far.
		m_ExScrollView.DataAllMax = network.GetFriendTopInfo.followCount;

		//ソートボタン初期化
		initSortFriendList();
		m_SortMenuSortPanel.ButtonChangeFast();//ソートボタンを状態通りに

		createList();
		m_scrollView.ResetPosition();
		
	    setEmptySetting(true);

		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(28);
	}

	public override void PostProcess()
	{
		base.PostProcess();
		
		//オーバーレイしているものなのでメニュー移動時には削除.
		if( m_EmptyWin != null ){
			NGUITools.Destroy( m_EmptyWin.gameObject );
		}
	}
	
	public override void InitButtons( int stageNo ){
	}
		
	#endregion

#region PRIVATE methods

	//ステージボタンを作成.
	protected void createList()
	{
		// Removes the previous rows before new ones are added to m_btns, so row index i matches
		// m_btns[i].
		DereatBtns();
		
		m_sel_idx = 0;
	
		m_listLineMax = m_ExScrollView.LineMax;

		m_ExScrollView.AllLineMax = m_datas.Count;
		
		// Creates as many rows as the smaller of LineMax and the entry count. With LineMax 8 and 3
		// entries, three rows go to y = 0, -h and -2h, where h is the grid cellHeight; x is always
		// 0.
		for(int i = 0; i < m_listLineMax; i++)
		{
			if( i >= m_ExScrollView.AllLineMax ) break;
			
			//フレンドボタンを作る.
			m_btns.Add( NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab) );
			FriendColumn butSc = m_btns[i].GetComponent<FriendColumn>();
			butSc.gameObject.transform.localPosition = new Vector3( 0*i, -m_ExScrollView.m_ScrollGrid.cellHeight*Mathf.Floor(i), 0 );
			butSc.setFriendStatus( this, i, m_datas[i], FriendColumn.ColumnType.FOLLOW_LIST );
			butSc.setBtnPushDel( new FriendColumn.FriendColumnPushBtnDel( deleteFriend ) );
			butSc.setNwEndDel( new FriendColumn.FriendColumnNwEndDel( FriendDeleteYes ) );

			LHDebug.Log( "SetColumn No." + i + " y:" + butSc.gameObject.transform.localPosition.y );
		}

		//状態を反映.
		changeIconDrawState();
		sortBtnTextChange();
		//情報を更新.
		setCountLabel();

		m_IsInit = true;
	}

	/* フレンドがいない時の表示を登録 */
	private void setEmptySetting( bool isFirst = false )
	{
		//フレンドが居ない時に表示を出しておく
		if( 0 >= m_datas.Count ) createEmptyWindow();
		else if( m_EmptyWin != null ) NGUITools.Destroy( m_EmptyWin.gameObject );
		
		//ソート初期化
		if( isFirst )
		{
			// Uses NGUI button state 0 (Normal) when there are entries and 3 (Disabled) when there
			// are none, and the tween and collider are switched the same way.
			m_SortBtn.SetState( (UIButtonColor.State)((0 < m_datas.Count)?(0):(3)), true);
			m_SortBtnTween.enabled = 0 < m_datas.Count;
			m_SortBtnCol.enabled   = 0 < m_datas.Count;
		}
	}
	
	//more.
	protected void updateBtnDatas(int top)
	{
		FriendColumn butSc;
		int upCnt = 0;
		for(int i = 0; i < m_btns.Count; i++)
		{
			upCnt = i + top;

			if( upCnt >= m_ExScrollView.AllLineMax ) break;
			
			//フレンドボタンを作る.
			butSc = m_btns[i].GetComponent<FriendColumn>();
			butSc.gameObject.transform.localPosition = new Vector3( 0*upCnt, -m_ExScrollView.m_ScrollGrid.cellHeight*Mathf.Floor(upCnt), 0 );
			butSc.setFriendStatus( this, i, m_datas[upCnt], FriendColumn.ColumnType.FOLLOW_LIST );
			butSc.setBtnPushDel( new FriendColumn.FriendColumnPushBtnDel( deleteFriend ) );
			butSc.setNwEndDel( new FriendColumn.FriendColumnNwEndDel( FriendDeleteYes ) );
		}

		//状態を反映.
		changeIconDrawState();
		
		m_scrollView.UpdateScrollbars();

		//情報を更新.
		setCountLabel();
	}

	protected void updateList( int top )
	{
		updateBtnDatas(top);

		// AllLineMax is updated only after the rows have been rebound, so the loop above still
		// stops at the previous count.
		m_ExScrollView.AllLineMax = m_datas.Count;
	}

	protected override void forceListUpdate()
	{
		if( !m_IsInit ) return;
		updateList( m_ExScrollView.CurTopIndex );
	}

	protected override void forceListCreate()
	{
		createList();
		setEmptySetting();
	}

#endregion

#region SCROLL VIEW CALLBACK
	public override void cbScrollListUpdate( int top, int end )
	{
		updateBtnDatas( top );
	}
	
	//フレンドが無い時の表示.
	private void createEmptyWindow()
	{
		if( m_EmptyWin != null ) return;
		// Only reached when no empty window exists.
		GameObject obj = NGUITools.AddChild(m_EmptyParent, m_EmptyWinPrefs);
		m_EmptyWin = obj.GetComponent<EmptyTextWindow>();
		m_EmptyWin.setWindow( Localization.Get("Empty_Follow_Count") ); //フォロー数:0.
	}

	public override void cbScrollEnd( int top, int end )
	{
		// The scroll view's end value is used as the offset of the next page request.
		connectUpdateFollowList(top, end);
	}
	public override void scrollValueChanged(){
	}

	//リストの削除エフェクトが終了した時のコールバック.
	protected void cbSpringFinish()
	{
		m_ExScrollView.destroyLoadingObj();
	}

	public void deleteFriend( int i, string name )
	{
		// Keeps the row index of the column being unfollowed.
		m_sel_idx = i;
		
		string titleStr = Localization.Get("Friend_DialogTitle");
		string textStr  = string.Format(Localization.Get("Friend_DialogText"), name);
		
		//OKCancelウィンドウ表示.
		GameObject windowObj = NGUITools.AddChild(this.gameObject, m_ResultWindowPrefs);
		ShopResultPopupWindow windowSc = windowObj.GetComponent<ShopResultPopupWindow>();
		// One callback and a null are passed; which dialog button triggers the callback is decided
		// inside ShopResultPopupWindow.
		windowSc.showTwoBtnWindow( titleStr, textStr, () => {
				//解除ボタンを押して確認を促す前に戻す.
				m_btns[i].GetComponent<FriendColumn>().toggleFollow();
			},
			null, false
		);
	}
	
	//フォロー解除する処理が終わった.
	private void FriendDeleteYes()
	{
		//再度リストを取得して更新.
		connectFollowList();
		m_SortActChk = true;
	}
	
	//情報を更新.
	private void setCountLabel()
	{
		//情報を取得.
		FriendNetwork network = new FriendNetwork();
		
		//情報を更新.
		m_FollowCount.text = network.GetFriendTopInfo.followCount.ToString();
		m_FollowMax.text   = network.GetFriendTopInfo.followCountMax.ToString();
	}
#endregion

#region NETWORK

	//前回のとバッティングしないように.
	private void connectFollowList()
	{
		FriendNetwork connect = new FriendNetwork();

		LoadEffectManager loadingScreen = SingletonMonoBehaviour<LoadEffectManager>.Instance;
		loadingScreen.startConnect();
		
		//初回情報を取得. (すべて取得)
		connect.offset = 0;
		connect.StartNwCmdFriendFollowList( delegate( NetworkManager.Result result )
		{
			loadingScreen.endConnect();
			
			if( result.Error == NetworkError.NoError ){
				// When m_ListDatas refers to the same list as m_datas, both Clear calls empty that
				// one list.
				m_datas.Clear();
				m_ListDatas.Clear();
				for(int i = 0; i < connect.GetFollowList.Length; i++) {
				    m_datas.Add( new CommonDataManager.cls_oneFriendData(connect.GetFollowList[i]) );
				}
				m_ListDatas = m_datas;
				// The filter runs on the fresh full list before the rows are rebound.
				FilterFunc();
				
				m_ExScrollView.DataAllMax = connect.GetFriendTopInfo.followCount;
				// The scroll top index is recalculated for the new entry count, so a list
				// shortened by an unfollow keeps a valid position.
				m_ExScrollView.recalcUpdateCurIdxPos(m_datas.Count);

				forceListUpdate(); //削除後のリストを復元.
				
				// The sort button state is reset only when the reload follows an unfollow.
				setEmptySetting( m_SortActChk );
				m_SortActChk = false;
			} else {
			}
		});
	}
	
	//フォローリストの追加読み込み.
	private void connectUpdateFollowList(int top, int offset)
	{
		FriendNetwork connect = new FriendNetwork();

		LHDebug.LogWarning( "Followcount:" + connect.GetFriendTopInfo.followCount.ToString() );
		//すでに全取得であったら.
		if( connect.GetFriendTopInfo.followCount <= offset ) return;
		
		LoadEffectManager loadingScreen = SingletonMonoBehaviour<LoadEffectManager>.Instance;
		loadingScreen.startConnect();
		
		connect.offset = offset;
		connect.StartNwCmdFriendFollowList( delegate( NetworkManager.Result result )
		{
			loadingScreen.endConnect();
			
			if( result.Error == NetworkError.NoError )
			{
				//50件ずつ取得して追加で入れてく.
				for(int i = 0; i < connect.GetFollowList.Length; i++) {
					 // Each page is appended to the entries already held, never replacing them.
					 m_datas.Add( new CommonDataManager.cls_oneFriendData(connect.GetFollowList[i]) );
				}
				m_ListDatas = m_datas;

				updateList( top ); //50件目から最初の表示.

				m_ExScrollView.destroyLoadingObj(); //ロード更新用の表示を削除.
			} else {
				// The loading row is removed on failure as well, so the scroll view is not left
				// waiting.
				m_ExScrollView.destroyLoadingObj(); //ロード更新用の表示を削除.
			}
		});
	}
#endregion

#region ソート・フィルター関係
	/*----------------------------------------------------------------------------*/
	/*ソートリストの再取得      (フレンドソート:ソート押下時に実行する物)
	/*引数												戻り値
	/* なし														なし
	/*----------------------------------------------------------------------------*/
	protected override void getSortList()
	{
		// Resets the scroll state before the full reload; the rows are rebuilt later, in the
		// reload's success callback.
		m_ExScrollView.Reset();
		connectFollowList();
		m_scrollView.ResetPosition();
	}
#endregion
}
