/*
 * Provides one shared dialog whose Init and show methods each fill the title and text, choose OK
 * or Yes/No buttons and open the window with a scale tween. SetOKButton and SetYesNoButton reset
 * the position, swap which buttons are visible, replace all three stored callbacks and mark the
 * dialog open. A button press goes through Button_, which attaches the stored callback to the
 * tween's finish and plays the tween in reverse, so the callback runs after the close animation.
 * The trade-law section is shown only by the stamina-shortage dialog.
 */
using UnityEngine;

/// <summary>
/// ダイアログ・ウィンドウ
/// </summary>
public class DialogWindow : SingletonMonoBehaviour<DialogWindow>
{
    /// <summary>タイトル</summary>
    [SerializeField]
    private UILabel m_TitleLabel;
    /// <summary>テキスト</summary>
    [SerializeField]
    private UILabel m_TextLabel;
    /// <summary>YES/NOボタン</summary>
    [SerializeField]
    private GameObject m_YesNoButton;
    /// <summary>OKボタン</summary>
    [SerializeField]
    private GameObject m_OkButton;

    /// <summary>本体</summary>
    [SerializeField]
    public GameObject m_SpecificTradeLaw;

    /// <summary>ウィンドウ・アニメーション</summary>
    [SerializeField]
    private TweenScale m_Tween;
    /// <summary>ウィンドウ開閉</summary>
    public bool IsOpen { get; private set; }

    [SerializeField]
    private EventDelegate.Callback m_OkEvent;
    [SerializeField]
    // Yes
    private EventDelegate.Callback m_YesEvent;
    [SerializeField]
    // No
    private EventDelegate.Callback m_NoBEvent;
    // Use this for initialization
    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// スタミナ不足
    /// </summary>
    public void InitStaminaInsufficient(EventDelegate.Callback yes, EventDelegate.Callback non)
    {
        // Button setup runs first so the callbacks and visibility are ready before the window
        // begins to open.
        SetYesNoButton(yes,non);

        //現在所持ナミコイン
        int webMonney = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_WebMonney;
        //回復に必要なナミコイン
        int repeVal = SingletonMonoBehaviour<CommonDataManager>.Instance.m_STAMINA_REPAIR_VARUE;
        //特商法を表示する
        m_SpecificTradeLaw.SetActive(true);

        //タイトル
        m_TitleLabel.text = Localization.Get("Dialog_StaminaWorning_1");
        //テキスト
        m_TextLabel.text = string.Format(Localization.Get("Dialog_StaminaWorning_2"), repeVal);
        // Appends the coin balance after the cost line, so both values appear in one label.
        m_TextLabel.text += string.Format(Localization.Get("Dialog_StaminaWorning_3"), webMonney);

        // Opening is always the last step, after every label has been filled.
        m_Tween.PlayForward();
    }

    /// <summary>
    /// スタミナ回復確認
    /// </summary>
    public void InitInitStaminaRecovery(EventDelegate.Callback ok)
    {
        SetOKButton(ok);

        //回復に必要なナミコイン
        int repeVal = SingletonMonoBehaviour<CommonDataManager>.Instance.m_STAMINA_REPAIR_VARUE;
        //特商法は表示しない
        m_SpecificTradeLaw.SetActive(false);

        //タイトル
        m_TitleLabel.text = Localization.Get("Dialog_StaminaConfirmation_1");
        //テキスト
        m_TextLabel.text = string.Format(Localization.Get("Dialog_StaminaConfirmation_2"), repeVal);

        m_Tween.PlayForward();
    }

    /// <summary>
    /// マルチ時の配置確認
    /// </summary>
    public void MultiRemoveWarning(EventDelegate.Callback yes, EventDelegate.Callback non)
    {
        LHDebug.Log("MultiRemoveWarning ");
        SetYesNoButton(yes  , non);

        // The local player's ID is shown as the attack order.
        int num = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId;
        m_SpecificTradeLaw.SetActive(false);

        //タイトル
        m_TitleLabel.text = "プレイヤーの配置をキャンセルします";
        //テキスト
        m_TextLabel.text = string.Format("現在の攻撃順は{0}番目です\n", num);
        m_TextLabel.text += "よろしいですか？";

        m_Tween.PlayForward();
    }

    public void MultiNotReadyPlayerWarning(EventDelegate.Callback yes, EventDelegate.Callback non)
    {
        LHDebug.Log("MultiNotReadyPlayerWarning ");
        SetYesNoButton(yes, non);

        m_SpecificTradeLaw.SetActive(false);

        //タイトル
        m_TitleLabel.text = "!出発確認!";
        //テキスト
        m_TextLabel.text = string.Empty;
        m_TextLabel.text += "出発準備が完了していないプレイヤーがいます\n";
        m_TextLabel.text += "本当に出撃しても良いですか？";

        m_Tween.PlayForward();
    }

    public void MultiPlayerStartWarning(EventDelegate.Callback yes, EventDelegate.Callback non)
    {
        LHDebug.Log("MultiPlayerStartWarning ");
        SetYesNoButton(yes, non);

        // The number of players in the player info list is the number shown as departing.
        int num = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count;
        m_SpecificTradeLaw.SetActive(false);

        //タイトル
        m_TitleLabel.text = "!出発確認!";
        //テキスト
        m_TextLabel.text = string.Empty;
        // Overwrites the empty string set just above with the player count line.
        m_TextLabel.text = string.Format("{0}人で出撃します\n", num);
        m_TextLabel.text += "よろしいですか？";

        m_Tween.PlayForward();
    }

    /// <summary>
    /// 2つのボタン
    /// </summary>
    public void showTwoBtnDialog(string title , string text, 
        EventDelegate.Callback yes = null,
        EventDelegate.Callback no = null)
    {
        SetYesNoButton(yes, no);

        m_SpecificTradeLaw.SetActive(false);
        //タイトル
        m_TitleLabel.text = title;
        //テキスト
        m_TextLabel.text = text;

        m_Tween.PlayForward();
    }

    /// <summary>
    /// 1つのボタン
    /// </summary>
    public void showOneBtnDialog(string title, string text, EventDelegate.Callback ok = null)
    {
        SetOKButton(ok);

        m_SpecificTradeLaw.SetActive(false);
        //タイトル
        m_TitleLabel.text = title;
        //テキスト
        m_TextLabel.text = text;

		m_Tween.PlayForward();
    }
    
    /// <summary>
    /// OKボタン用初期化
    /// </summary>
    private void SetOKButton(EventDelegate.Callback ok)
    {
        //ボタン表示
        this.transform.position = Vector3.zero; 
        // The OK layout hides the Yes/No pair and clears their callbacks, so a handler from an
        // earlier dialog cannot run.
        m_YesNoButton.SetActive(false);
        m_OkButton.SetActive(true);
        //イベント初期化
        m_OkEvent = ok;
        m_YesEvent = null;
        m_NoBEvent = null;
        IsOpen = true;
    }

    private void SetYesNoButton(EventDelegate.Callback yes, EventDelegate.Callback non)
    {
        //ボタン表示
        this.transform.position = Vector3.zero;
        m_YesNoButton.SetActive(true);
        m_OkButton.SetActive(false);
        //イベント初期化
        m_OkEvent = null;
        // The Yes/No layout stores both callbacks and clears OK; either may be null, and a null
        // one only closes the window.
        m_YesEvent = yes;
        m_NoBEvent = non;
        IsOpen = true;
    }

    /// <summary>
    /// OKボタン処理
    /// </summary>
    public void Button_OK()
    {
        Button_(m_OkEvent);
    }

    /// <summary>
    /// Yesボタン処理
    /// </summary>
    public void Button_YES()
    {
        Button_(m_YesEvent);
    }

    /// <summary>
    /// Noボタン処理
    /// </summary>
    public void Button_NO()
    {
        Button_(m_NoBEvent);
    }

    /// <summary>
    /// Clears earlier finish handlers so only this button's callback runs, adds it as one-shot so
    /// it fires once after the close animation, and marks the dialog closed as soon as closing
    /// starts.
    /// </summary>
    public void Button_(EventDelegate.Callback call)
    {
        //ウィンドウを閉じる
        m_Tween.onFinished.Clear();
        if (call != null)
        {EventDelegate ed = new EventDelegate(call);ed.oneShot = true;       m_Tween.SetOnFinished(ed);}
        m_Tween.PlayReverse();
        IsOpen = false;
    }

    /// <summary>ウィンドウを強制的に閉じる </summary>
    public void closeWindow()
    {
        // Resets the tween instead of playing it in reverse, so no finish callback from Button_ is
        // queued.
        if(IsOpen)
        m_Tween.ResetToBeginning();
    }



    
    public void SpecificTradeLawHP()
    {
        // The address comes from the localization table, so it can differ by language.
        string url = Localization.Get("SpecificTradeLawHP_URL");
        LHDebug.Log("OpenURL" + url);
        Application.OpenURL(url);
    }


    
}
