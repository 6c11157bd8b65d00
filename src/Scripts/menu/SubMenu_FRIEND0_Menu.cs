/*
 * Builds the friend home screen and routes the user to the follow list, the follower list or the
 * search form. PreProcess starts coroutines that instantiate the three button prefabs. It also
 * fills the count labels from the top info that FriendNetwork already holds, shows the
 * new-follower badge, and shows the player code with the invite count. The follow and follower
 * buttons each request their list from the server and switch menus only when the request succeeds.
 * The share buttons join master text lines, fill in the player code and store URL, and open the
 * result as an external URL.
 */
using UnityEngine;
using System.Collections.Generic;

/*---------------------------------------------------------------------------------------*/
// フレンドホーム.
/*---------------------------------------------------------------------------------------*/
public class SubMenu_FRIEND0_Menu : SubMenuBase
{
	/// <summary>
	/// The invite count shown is clamped to this value, which is also printed as the denominator.
	/// </summary>
	private const int INVITE_COUNT_MAX = 20; // 最大

	[SerializeField]
	private GameObject m_button_1_prefab;
	[SerializeField]
	private GameObject m_button_2_prefab;
	[SerializeField]
	private GameObject m_button_3_prefab;
	[SerializeField]
	private GameObject m_button_4_prefab;

	/// <summary>
	/// These are filled by the IE_MenuLoad callbacks started in PreProcess and stay null until
	/// their load finishes; they are the targets passed to MenuChange.
	/// </summary>
	private GameObject m_button_1; //フォロー
	private GameObject m_button_2; //フォロワー
	private GameObject m_button_3; //検索フォーム

	public UILabel m_newLabel; // 新规粉丝数.
	public GameObject m_RedBudge; // 未读图标.
	
	public UILabel m_followListcnt;
	public UILabel m_followListMax;
	public UILabel m_followerListCnt;
	public UILabel m_followerListMax;

	/// <summary>
	/// Each shadow label is given the same text as its matching plain label in the same statement.
	/// </summary>
	public UILabel m_followListcnt_shadow;
	public UILabel m_followListMax_shadow;
	public UILabel m_followerListCnt_shadow;
	public UILabel m_followerListMax_shadow;
	
	[SerializeField]
	private GameObject m_InviteParent; // 邀请按键.
	[SerializeField]
	private GameObject m_PlayerInfos; // 玩家id.
	[SerializeField]
	private UILabel m_PlayerCode;
	[SerializeField]
	private UILabel m_InviteCount;


	/// <summary>
	/// Appended after every master text line, so the joined share text also ends with one.
	/// </summary>
	private string RETURN_CODE = "\n"; // 换行

	private static SubMenu_FRIEND0_Menu m_Instance = null;
	public static SubMenu_FRIEND0_Menu Instance
	{
		get { return m_Instance; }
	}

	public SubMenu SubMenu
	{
		get { return gameObject.GetComponent<SubMenu>(); }
	}

	#region OVERRIDE methods
	/// <summary>
	/// Only the first instance registers as m_Instance; a later one is destroyed. FRIEND1 and
	/// FRIEND2 read Instance in their Awake to set their back target.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
								
		//Menu singleton
		if( m_Instance == null )
		{
			m_Instance = this;
		}
		else
		{
			LHDebug.LogError("SubMenu_FRIEND0_Menu is Singleton");
			Destroy(gameObject);
		}

		//フッターにメニューを表示できるように.
		SingletonMonoBehaviour<FooterCntrol>.Instance.SetClickFriend(gameObject);
	}

	protected override void Start(){
		
	}
	
	public override void PreProcess(){
		base.PreProcess();
		
		if(m_button_1_prefab != null){
			StartCoroutine( IE_MenuLoad( m_button_1_prefab, (ret)=>{m_button_1 = ret;} ) );
		}
		if(m_button_2_prefab != null){
			StartCoroutine( IE_MenuLoad( m_button_2_prefab, (ret)=>{m_button_2 = ret;} ) );
		}
		if(m_button_3_prefab != null){
			StartCoroutine( IE_MenuLoad( m_button_3_prefab, (ret)=>{m_button_3 = ret;} ) );
		}
		
		int cnt;
		// No request is started here; the counts come from whatever top info GetFriendTopInfo
		// already holds.
		FriendNetwork network = new FriendNetwork();
		m_followListcnt.text = m_followListcnt_shadow.text = network.GetFriendTopInfo.followCount.ToString();
		m_followListMax.text = m_followListMax_shadow.text = network.GetFriendTopInfo.followCountMax.ToString();
		m_followerListCnt.text = m_followerListCnt_shadow.text = network.GetFriendTopInfo.followerCount.ToString();
		// The follower maximum is a fixed literal, and the follower list screen writes the same
		// value.
		m_followerListMax.text = m_followerListMax_shadow.text = 1000.ToString();
		
		//新しい粉丝情報.
		cnt = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_NewFollowerCnt;
		// The badge shows only for a positive count. At zero the label is left untouched, because
		// it is hidden along with the badge.
		m_RedBudge.SetActive( 0 < cnt );
		if( 0 < cnt ){
			m_newLabel.text = cnt.ToString();
		}

		// 玩家id表示.
		m_PlayerInfos.SetActive(SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.m_CodeInputActive);
		// The invite count is clamped before formatting, so a stored 35 is shown as 20 out of 20.
		if (m_PlayerInfos.activeSelf)
		{
			int inviteCount = Mathf.Min(network.GetFriendTopInfo.inviteCount, INVITE_COUNT_MAX);
			m_PlayerCode.text = this.validateUserID();
			m_InviteCount.text = string.Format(Localization.Get("Friend_Invite_Success_Count"), inviteCount, INVITE_COUNT_MAX);
		}

		KpiSendWrapper.SendEvent("VIEW_FRIEND_HOME");

		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(27);
	}
	public override void PostProcess()
	{
		base.PostProcess();
	}
	
	public override void InitButtons( int stageNo ){
	}
	
	
	
	//ボタンイベントを受けて処理.
	public void OnPushButton1_()
	{
		connectFollowList();
	}
	public void OnPushButton2_()
	{
		connectFollowerList();
	}
	public void OnPushButton3_()
	{
		SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_button_3 );
	}
	
	#endregion
	
	
	
	#region PRIVATE methods

	/// <summary>
	/// The loading screen is closed in the callback whatever the result. On an error the menu does
	/// not change and nothing else happens.
	/// </summary>
	private void connectFollowList()
	{
		FriendNetwork network = new FriendNetwork();
		LoadEffectManager loadingScreen = SingletonMonoBehaviour<LoadEffectManager>.Instance;
		loadingScreen.startConnect();
		
		network.StartNwCmdFriendFollowList( delegate( NetworkManager.Result result ) 
		                                {
			loadingScreen.endConnect();
			if( result.Error == NetworkError.NoError ) {
				SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_button_1 );
			} else {
			}
			
		});
		
	}

	private void connectFollowerList()
	{
		FriendNetwork network = new FriendNetwork();

		LoadEffectManager loadingScreen = SingletonMonoBehaviour<LoadEffectManager>.Instance;
		loadingScreen.startConnect();

		//初回情報を取得.
		network.offset    = 0;
		network.StartNwCmdFriendFollowerList( delegate( NetworkManager.Result result ) {
			loadingScreen.endConnect();

			// The new-follower count and the footer badge are reset only after the list has
			// loaded, so a failed request keeps the badge.
			if( result.Error == NetworkError.NoError )
			{
				//粉丝数をクリア.
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_NewFollowerCnt = 0;
				SingletonMonoBehaviour<FooterCntrol>.Instance.CountSetFriend( SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_NewFollowerCnt ); //ヘッダーバッジクリア.
				SingletonMonoBehaviour<MainMenu>.Instance.MenuChange( m_button_2 );
			}
			else
			{
			}
		});
	}

	/// <summary>
	/// Strips as many leading characters as "UID" has (three), so "UID12345" becomes "12345". A
	/// null or empty id is returned as it is.
	/// </summary>
	private string validateUserID()
	{
		string id = SingletonMonoBehaviour<NetworkManager>.Instance.DisplayUserId;
		if (!string.IsNullOrEmpty(id))
		{
			id = id.Remove(0, "UID".Length);
		}
		return id;
	}

	/******************************************************************/
	// LINE押下時.
	/******************************************************************/
	public void pushLineBtn()
	{
		//文言データ取得.
		InfomationTextMaster.Category data = DataLoader.GetMasterData<InfomationTextMaster>().category[(int)InfomationTextMaster.eCategory.SHARE_LINE];
		// Each master line is followed by a newline. string.Format then puts the player code in
		// {0} and the store URL in {1}: lines "A {0}" and "B {1}" give "A 12345\nB url\n".
		string setText = string.Empty;
		for(int i = 0; i < data.m_text.Count; i++){
			setText += data.m_text[i] + RETURN_CODE;
		}

		setText = string.Format(setText, this.validateUserID(), this.getStoreURL());

		// EscapeDataString percent-encodes the newlines and spaces so the whole text fits in one
		// query parameter.
		Application.OpenURL("http://line.naver.jp/R/msg/text/?" + System.Uri.EscapeDataString(setText));
	}

	/******************************************************************/
	// Twitter押下時.
	/******************************************************************/
	public void pushTwitterBtn()
	{
		//文言データ取得.
		InfomationTextMaster.Category data = DataLoader.GetMasterData<InfomationTextMaster>().category[(int)InfomationTextMaster.eCategory.SHARE_TWITTER];
		string setText = string.Empty;
		for(int i = 0; i < data.m_text.Count; i++){
			setText += data.m_text[i] + RETURN_CODE;
		}

		setText = string.Format(setText, this.validateUserID(), this.getStoreURL());

		Application.OpenURL("http://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(setText));
	}

	/******************************************************************/
	// MAIL押下時.
	/******************************************************************/
	public void pushMailBtn()
	{
		//文言データ取得.
		InfomationTextMaster.Category data = DataLoader.GetMasterData<InfomationTextMaster>().category[(int)InfomationTextMaster.eCategory.SHARE_MAIL];
		string setText = string.Empty;
		for(int i = 0; i < data.m_text.Count; i++){
			setText += data.m_text[i] + RETURN_CODE;
		}

		setText = string.Format(setText, this.validateUserID(), this.getStoreURL());

		string subjectStr = "友達招待";
		string bodyStr    = setText;
		// The subject and body are escaped separately so that an '&' or '=' in the text cannot
		// split the mailto query.
		string subject = System.Uri.EscapeDataString( subjectStr );
		string body    = System.Uri.EscapeDataString( bodyStr    );
		
		Application.OpenURL( "mailto:?subject=" + subject + "&body=" + body );
	}

	public void pushDetail()
	{
		// インフォメーションのページに飛ぶように.
		string urlStr = SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + Localization.Get("WebView_Invite_URL");
		SingletonMonoBehaviour<WebViewManager>.Instance.openURL(urlStr, "最新情報");
	}

	private string getStoreURL()
	{
		return Localization.Get("GooglePlay_URL");
	}

	#endregion
	
}
