/*
 * Shows the support information text in a scrollable label and builds an inquiry e-mail from
 * master data. Awake sets the support submenu as the previous menu, so the support screen's
 * singleton must already exist. Start fills the label and resizes the touch collider to fit it.
 * The Escape key and the back button both return to the previous menu through the transition
 * manager, but Escape closes an open web view first.
 */
using UnityEngine;
using System.Collections;

public class Title_SubMenu_Infomation : SubMenuBase
{
	[SerializeField]
	private UILabel m_Description;
	[SerializeField]
	private BoxCollider m_Col;

	private string RETURN_CODE = "\n";

	protected override void Awake(){
		base.Awake();

		SetPrevMenu( Title_SubMenu_Support.Instance.SubMenu );
	}

	// Use this for initialization
	protected override void Start ()
	{
		setDescription();
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) ){
			if( SingletonMonoBehaviour<WebViewManager>.Instance.IsOpen ){
				SingletonMonoBehaviour<WebViewManager>.Instance.forceClose();
				return;
			}
			pushBackBtn();
		}
	}

	public override void PreProcess(){}

	public override void PostProcess(){}

	public override void  InitButtons( int stageNo ){}

	private void setDescription(){
		InfomationTextMaster.Category category = DataLoader.GetMasterData<InfomationTextMaster>().category[0];

		string strResult = string.Empty;
		// Puts a newline between lines but not after the last one, so ["A","B"] gives "A\nB".
		for( int i = 0; i < category.m_text.Count; i++ ){
			strResult += category.m_text[i];
			if( i < category.m_text.Count - 1 ){
				strResult += RETURN_CODE;
			}
		}
		m_Description.text = strResult;


		Vector2 colCenter = m_Col.center;
		Vector2 colSize = m_Col.size;
		// The label height is an integer, so a height of 101 gives center.y -50 and size.y 101.
		// Going through Vector2 also sets center.z and size.z to 0.
		colCenter.y = -( m_Description.height / 2 );
		colSize.y = m_Description.height;
		m_Col.center = colCenter;
		m_Col.size = colSize;

		m_scrollView.ResetPosition();
		m_scrollView.UpdateScrollbars();
	}

	private IEnumerator WaitUpdateScroll(){
		yield return null;
	}

	public void pushMail(){
		// 問い合わせ先
		string to = "game-support@studio.example";
		// 件名
		string subject  = System.Uri.EscapeDataString("【風とラニーニャ】問い合わせ");
		// 本文
		InfomationTextMaster.Category category = DataLoader.GetMasterData<InfomationTextMaster>().category[1];

		string strResult = string.Empty;
		for( int i = 0; i < category.m_text.Count; i++ ){
			strResult += category.m_text[i]+RETURN_CODE;
		}


		// 引継ぎUserID
		string useid = SingletonMonoBehaviour<NetworkManager>.Instance.DisplayUserId;
		if( !string.IsNullOrEmpty( useid ) ){
			useid = useid.Remove(0, 3);
		}
		// Fills {0} with the user id minus its first three characters, {1} with the OS name and
		// {2} with the client version. Unlike the description text, every line here ends with a
		// newline, including the last.
		strResult = string.Format( strResult, useid, SystemInfo.operatingSystem, SingletonMonoBehaviour<NetworkManager>.Instance.DisplayClientVersion );
		string body = System.Uri.EscapeDataString( strResult );
		// URL生成
		Application.OpenURL( "mailto:" + to + "?subject=" + subject + "&body=" + body );
	}

	public void pushBackBtn(){
		SubMenu nowMenu = this.gameObject.GetComponent<SubMenu>();
		SingletonMonoBehaviour<TitleTransitionManager>.Instance.changeMenu( nowMenu.m_prev_Menu.gameObject );
	}
}
