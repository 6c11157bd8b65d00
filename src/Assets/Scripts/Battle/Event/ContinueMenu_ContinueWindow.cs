/*
 * Continue prompt window built on the shop popup; it adds a background sprite that ContinueMenu
 * resizes and a link to the legal notice page. In the tutorial it turns the two-button layout into
 * a single centered OK with fixed text.
 */
using UnityEngine;

public class ContinueWindow : ShopResultPopupWindow
{
	public UISprite m_BgSprite;
	public UILabel m_Speciful;

    public const string TEXT_CONTINUE_TUTORIAL = @""
        +"今は練習中だから特別に回復するよ！\n"
        +"\n"
        +"残りHPに注意して、なくなってきたら\n"
        +"ハートのブーストスキルで回復しよう！";

    protected void Start()
    {
        m_Speciful.text = Localization.Get("Gacha_Rare_Speciful_Label");
    }

    protected void SetYesButtonCenter ()
    {
        m_YesBtn.transform.SetLocalPosX (0);
    }

    protected void HideNoButton ()
    {
        m_NoBtn.gameObject.SetActive (false);
    }

    // 通常のウィンドウ1ボタン
    public new void showTwoBtnWindow(string title, string main_text, PushActBtnDel yes = null, PushActBtnDel no = null, bool reverse = false)
    {
        // This method hides the base one with new, so it runs only when called through a
        // ContinueWindow reference, as ContinueMenu does.
        base.showTwoBtnWindow (title, main_text, yes, no, reverse);

        // The base window is built first, then its text and buttons are overwritten for the
        // tutorial.
        if (InGameTutorialManager.Instance.isTutorial) {
            // OKに
            m_YesBtnText.text = "OK";
            m_MainText.text = TEXT_CONTINUE_TUTORIAL;

            SetYesButtonCenter ();
            HideNoButton ();
        }
    }

	public void pushSpeciful()
	{
		string specified_url = string.Empty;
		specified_url = Localization.Get ("WebView_Specified_Android_URL");

        // Joins the configured web view base URL with a localized page path and opens it in the
        // in-app web view.
        SingletonMonoBehaviour<WebViewManager>.Instance.openURL(NetworkManager.Instance.Config.WebviewURL + specified_url, "特定商取引法に基づく表記");
	}

}
