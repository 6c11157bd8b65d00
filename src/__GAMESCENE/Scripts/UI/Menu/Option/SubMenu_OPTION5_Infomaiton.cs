/*
 * Support information page reached from the support menu. PreProcess joins the lines of the first
 * InfomationTextMaster category into the description label, fits the box collider to the label
 * height and resets the scroll view. pushMail builds a support mail from the second category's
 * lines and opens it as a mailto URI.
 */
using UnityEngine;

public class SubMenu_OPTION5_Infomaiton : SubMenuBase
{
	[SerializeField]
	private UILabel m_Description;
	[SerializeField]
	private BoxCollider m_Col;
	
	private const string RETURN_CODE = "\n";
	
	protected override void Awake( )
	{
		base.Awake();
		
		// 戻る設定
		MenuLink<SubMenu_OPTION5_Support>();
	}
	
	// Use this for initialization
	protected override void Start( )
	{
	}
	
	public override void PreProcess()
	{
		base.PreProcess();
		setDescription();
		
		SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._39_SUPPORT_TOP);
	}
	
	public override void PostProcess()
	{
		base.PostProcess();
	}
	
	// 各ボタンの設定
	public override void InitButtons( int stageNo )
	{
	}
	
	private void setDescription()
	{
		InfomationTextMaster.Category infomationMaster = DataLoader.GetMasterData<InfomationTextMaster>().category[0];
		
		string longText = string.Empty;
		// Newlines go only between lines, so ["a","b","c"] becomes "a\nb\nc".
		for (int i=0; i < infomationMaster.m_text.Count; ++i)
		{
			longText += infomationMaster.m_text[i];
			if (i < infomationMaster.m_text.Count-1)
			{
				longText += RETURN_CODE;
			}
		}

		m_Description.text = longText;
		
		Vector2 vCenter = m_Col.center;
		Vector2 vSize = m_Col.size;
		
		// A height of 600 gives center.y -300 and size.y 600. Because the values pass through
		// Vector2, the z of center and size become 0 when written back.
		vCenter.y = -(m_Description.height / 2);
		vSize.y = m_Description.height;
		
		m_Col.center = vCenter;
		m_Col.size = vSize;

		m_scrollView.ResetPosition();
	}
	
	public void pushMail()
	{
		var mail = "game-support@support.example";
		var subj = System.Uri.EscapeDataString("【風とラニーニャ】問い合わせ");
		var body = "";

		var infomationMaster = DataLoader.GetMasterData<InfomationTextMaster>().category[1];
		foreach(string t in infomationMaster.m_text)
		{
			// Every line here, including the last, ends with a newline.
			body += (t + RETURN_CODE);
		}
		// The joined text is used as a format string, with argument 0 the user ID, 1 the operating
		// system and 2 the client version.
		body = string.Format(body, SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserID, SystemInfo.operatingSystem, SingletonMonoBehaviour<NetworkManager>.Instance.DisplayClientVersion);
		// Subject and body are both escaped so spaces, newlines and non-ASCII text survive inside
		// the mailto query.
		body = System.Uri.EscapeDataString(body);
		
		UnityEngine.Application.OpenURL ("mailto:" + mail + "?subject=" + subj + "&body=" + body);
	}
}
