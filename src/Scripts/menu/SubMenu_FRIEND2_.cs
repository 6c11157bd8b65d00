/*
 * Shows the users who follow the player, using the same recycled rows as the follow list. The
 * first page comes from the follower list FriendNetwork already holds, and more pages are appended
 * when the scroll reaches its end. The row button toggles follow on that row directly, without a
 * confirmation dialog. A sort request fetches the list again from offset 0 and rebuilds the rows,
 * but only if that request succeeds.
 */
using UnityEngine;
using System.Collections.Generic;
using MsgPack;

/*---------------------------------------------------------------------------------------*/
// フレンドリスト.
//   フォロワーのリスト
/*---------------------------------------------------------------------------------------*/
public class SubMenu_FRIEND2_ : FriendListBase
{
	[SerializeField]
	private UILabel m_FollowCount; // 粉丝数
	[SerializeField]
	private UILabel m_FollowMax;   // 粉丝数最大. (フォロワー)
	
	[SerializeField]
	private GameObject m_EmptyParent;
	[SerializeField]
	private GameObject m_EmptyWinPrefs;
	private EmptyTextWindow m_EmptyWin;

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

	public override void PreProcess(){
		base.PreProcess();

		m_ExScrollView.Reset();

		//フレンドNetworkクラス
		FriendNetwork network = new FriendNetwork();

		//情報を取得.
		m_datas = new List<CommonDataManager.cls_oneFriendData>();
		m_datas.Clear();
		for(int i = 0; i < network.GetFollowerList.Length; i++) {
		    m_datas.Add( new CommonDataManager.cls_oneFriendData(network.GetFollowerList[i]) );
		}
		m_ListDatas = m_datas;
		m_ExScrollView.DataAllMax = network.GetFriendTopInfo.followerCount;
		
		// Here the rows are built before the sort list is initialised, and, unlike the follow
		// list, the sort button state is not changed when the list is empty.
		createList();

		initSortFriendList();
		
		m_scrollView.ResetPosition();
		
		//フレンドが居ない時に表示を出しておく
		if( m_datas.Count <= 0 ){
			// Only PreProcess creates the empty window, and PostProcess destroys it when the menu
			// is left.
			createEmptyWindow();
		}

		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(29);
	}
	
	public override void PostProcess(){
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
		DereatBtns();
		
		m_sel_idx = 0;
	
		m_listLineMax = m_ExScrollView.LineMax;

		m_ExScrollView.AllLineMax = m_datas.Count;
		
		for(int i = 0; i < m_listLineMax; i++)
		{
			if( i >= m_ExScrollView.AllLineMax ) break;
			
			//フレンドボタンを作る.
			m_btns.Add( NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab) );
			FriendColumn butSc = m_btns[i].GetComponent<FriendColumn>();
			butSc.gameObject.transform.localPosition = new Vector3( 0*i, -m_ExScrollView.m_ScrollGrid.cellHeight*Mathf.Floor(i), 0 );
			butSc.setFriendStatus( this, i, m_datas[i], FriendColumn.ColumnType.FOLLOW_LIST );
			// Rows are given only a button delegate; no network-end delegate is registered on this
			// screen.
			butSc.setBtnPushDel( new FriendColumn.FriendColumnPushBtnDel( pushFollowActBtn ) );
		}

		//状態を反映.
		changeIconDrawState();
		//ソートボタンテキスト初期化
		sortBtnTextChange();
		//情報を更新.
		setCountLabel();
	}


	//more.
	protected void updateBtnDatas(int top)
	{
		FriendColumn butSc;
		int upCnt = 0;
		// Same rebinding as the follow list: row i shows m_datas[top + i] and stops at AllLineMax.
		for(int i = 0; i < m_btns.Count; i++)
		{
			upCnt = i + top;

			if( upCnt >= m_ExScrollView.AllLineMax ) break;
			
			//フレンドボタンを作る.
			butSc = m_btns[i].GetComponent<FriendColumn>();
			butSc.gameObject.transform.localPosition = new Vector3( 0*upCnt, -m_ExScrollView.m_ScrollGrid.cellHeight*Mathf.Floor(upCnt), 0 );
			butSc.setFriendStatus( this, i, m_datas[upCnt], FriendColumn.ColumnType.FOLLOW_LIST );
			butSc.setBtnPushDel( new FriendColumn.FriendColumnPushBtnDel( pushFollowActBtn ) );
		}

		//状態を反映.
		changeIconDrawState();
		
		//1F遅延だけど入れる.
		StartCoroutine(WaitScrollbarUpdate());

		//情報を更新.
		setCountLabel();

	}

	private System.Collections.IEnumerator WaitScrollbarUpdate(){
		yield return null;
		m_scrollView.UpdateScrollbars();
	}

	protected  void updateList( int top )
	{
		updateBtnDatas(top);

		m_ExScrollView.AllLineMax = m_datas.Count;
	}

	//リストを現状で更新.
	protected override void forceListUpdate()
	{
		// Unlike the follow list, this has no initialisation guard.
		updateList( m_ExScrollView.CurTopIndex );
	}

	//リストを作成する.
	protected override void forceListCreate()
	{
		createList();
	}

#endregion
#region SCROLL VIEW CALLBACK
	public override void cbScrollListUpdate( int top, int end )
	{
		updateBtnDatas( top );
	}
	
	//情報を更新.
	private void setCountLabel()
	{
		//情報を取得.
		FriendNetwork network = new FriendNetwork();
		
		//情報を更新.
		m_FollowCount.text = network.GetFriendTopInfo.followerCount.ToString();
		// The maximum is a fixed literal, the same value the friend home screen shows.
		m_FollowMax.text = "1000";
	}

	//フレンドが無い時の表示.
	private void createEmptyWindow()
	{
		GameObject obj = NGUITools.AddChild(m_EmptyParent, m_EmptyWinPrefs);
		m_EmptyWin = obj.GetComponent<EmptyTextWindow>();
		m_EmptyWin.setWindow( Localization.Get("Empty_Follower_Count") ); //フォローワー数:0.
	}

	
	public override void scrollValueChanged(){
	}

	//フォロワーリストの追加読み込み.
	public override void cbScrollEnd( int top, int end )
	{
		connectUpdateFollwerList(top, end);
	}

	//フォローするボタンが押された.
	public void pushFollowActBtn( int i, string name )
	{
		// i is a row index, so this acts on the row as it is currently bound.
		FriendColumn butSc = m_btns[i].GetComponent<FriendColumn>();
		m_sel_idx = i;
		butSc.toggleFollow();
	}
#endregion

#region NETWORK
	//フォロワーリストの追加読み込み.
	private void connectUpdateFollwerList(int top, int offset)
	{
		FriendNetwork connect = new FriendNetwork();
		
		//すでに全取得であったら.
		if( connect.GetFriendTopInfo.followerCount <= offset ) return;
		
		LoadEffectManager loadingScreen = SingletonMonoBehaviour<LoadEffectManager>.Instance;
		loadingScreen.startConnect();
		
		connect.offset = offset;
		connect.StartNwCmdFriendFollowerList( delegate( NetworkManager.Result result )
		{
			loadingScreen.endConnect();
			
			if( result.Error == NetworkError.NoError )
			{
				//50件ずつ取得して追加で入れてく.
				for(int i = 0; i < connect.GetFollowerList.Length; i++) {
					 m_datas.Add( new CommonDataManager.cls_oneFriendData(connect.GetFollowerList[i]) );
				}
				m_ListDatas = m_datas;

				updateList( top ); //50件目から最初の表示.

				m_ExScrollView.destroyLoadingObj(); //ロード更新用の表示を削除.
			} else {
				m_ExScrollView.destroyLoadingObj(); //ロード更新用の表示を削除.
			}
		});
	}

	//フォロー情報を更新する.
	private void connectReloadTopInfo()
	{
		FriendNetwork connect = new FriendNetwork();
		
		
		LoadEffectManager loadingScreen = SingletonMonoBehaviour<LoadEffectManager>.Instance;
		loadingScreen.startConnect();
		
		//フォロー数情報だけ取得。
		connect.StartNwCmdFriendFollowNum( delegate( NetworkManager.Result result )
		                                                {
			loadingScreen.endConnect();
			
			if( result.Error == NetworkError.NoError ){
				//情報表示を更新.
				setCountLabel();
			} else {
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
		FriendNetwork connect = new FriendNetwork();
		
		LoadEffectManager loadingScreen = SingletonMonoBehaviour<LoadEffectManager>.Instance;
		loadingScreen.startConnect();
		
		//初回情報を取得.
		connect.offset = 0;
		connect.StartNwCmdFriendFollowerList( delegate( NetworkManager.Result result )
		{
			loadingScreen.endConnect();
			
			if( result.Error == NetworkError.NoError ){
				m_ExScrollView.Reset();
				m_datas.Clear();
				m_ListDatas.Clear();
				for(int i = 0; i < connect.GetFollowerList.Length; i++) {
				    m_datas.Add( new CommonDataManager.cls_oneFriendData(connect.GetFollowerList[i]) );
				}
				m_ListDatas = m_datas;
				
				// Sets the line count for the new data before createList builds the rows from it.
				m_ExScrollView.setAllLineMaxAndCalc(m_datas.Count);
				
				createList();

				m_scrollView.ResetPosition();
			} else {
			}
		});
	}
#endregion
}
