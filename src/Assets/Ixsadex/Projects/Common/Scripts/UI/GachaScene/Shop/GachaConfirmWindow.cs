/*
 * Drives the confirmation dialog shown before a gacha draw. It has two modes: paid draws against
 * the user's m_WebMonney balance, and friend draws against friend points. setData stores the gacha
 * data, draw flag and box id, fills the labels through the setter for the chosen mode, and then
 * checks the tutorial step. The button handlers pass the stored values to the callbacks registered
 * with setPushFowardBtn and setPushCloseBtn. IsSufficeMoney, decided in setData, sends the forward
 * button either to that callback or to the shop purchase flow. m_IsDestroy decides whether a press
 * hides or destroys the window.
 */
using UnityEngine;

public class GachaConfirmWindow : MonoBehaviour
{
    public enum WindowMode
    {
        Rare,
        Friend,
    }
    /// <summary>
    /// Shared by both button callbacks: they receive the stored gacha data, the multi-draw flag and
    /// the selected box id.
    /// </summary>
    public delegate void PushFowardBtnDel(ShopManager.GachaData data, bool is_many, int boxid);

    /// <summary>
    /// Called by pushFowardBtn only while IsSufficeMoney is true; when null, the press still hides
    /// the window.
    /// </summary>
    private PushFowardBtnDel m_cbPushFoward;
    /// <summary>
    /// Called by pushCloseBtn, which always passes true for is_many.
    /// </summary>
    private PushFowardBtnDel m_cbPushClose;

    [SerializeField]
    private GameObject m_blackBoard;

    [SerializeField]
    private UIPanel m_Panel;

    /// <summary>
    /// Holds the legal-notice label. It is hidden when the paid balance is short, and always in
    /// friend mode.
    /// </summary>
    [SerializeField]
    private GameObject m_SpecifulParent;

    [SerializeField]
    private GameObject m_WindowBG;

    // テキストクラス一覧

    public UILabel m_Title;

    public UILabel m_Description;          // 説明

    public UILabel m_Money;                // 金額

    public UILabel m_CanCount;             // プレイ可能回数

    public UILabel m_Speciful;             // 特定商取引法

    // ボタン郡

    public UIButton m_FowardBtn;

    public UIButton m_CloseBtn;

    public UILabel m_FowardBtnLabel;

    public UILabel m_CloseBtnLabel;

    /// <summary>
    /// setFriendGachaStatus overwrites m_Item[1] on this object before it reaches the callbacks.
    /// </summary>
    private ShopManager.GachaData m_data;

    /// <summary>
    /// Draws the balance covers, by integer division: a balance of 250 at price 100 gives 2.
    /// </summary>
    private int m_CanPlayCount;

    private bool m_IsMany;

    /// <summary>
    /// In rare mode, 1 selects m_Item[0] and any other value selects m_Item[1].
    /// </summary>
    private int m_BoxId;

    private WindowMode m_mode;

    [SerializeField]
    private GameObject m_TouchGuidePrefs;
    private GameObject m_TouchGuide;
    //--------------------------------------------------
    private int MANY_PLAY_CNT_MAX = 10;
    //--------------------------------------------------

    //これがtrueの場合はウインドウを出し続ける。
    //trueならOKCLOSEウインドウに変更できない。
    private bool m_IsDestroy = true;

    /// <summary>
    /// When false, neither button handler hides or destroys the window, so closing is left to the
    /// caller.
    /// </summary>
    public bool IsDestroy
    {
        get
        {
            return m_IsDestroy;
        }

        set
        {
            m_IsDestroy = value;
        }
    }
    /// <summary>
    /// WindowののPanelのdepth値
    /// </summary>
    public int PanelDepth
    {
        set { m_Panel.depth = value; }
    }

    /// <summary>
    /// プレイできる回数
    /// </summary>
    public int CanPlayCount
    {
        get { return m_CanPlayCount; }
    }

    /// <summary>
    /// setData resets this to true, and only the rare path sets it false, so friend mode always
    /// takes the draw branch of pushFowardBtn.
    /// </summary>
    public bool IsSufficeMoney { get; private set; }

    /// <summary>
    /// ウィンドウ破棄
    /// </summary>
    public void windowDestroy()
    {
        // Removes the whole GameObject, unlike hideWindow.
        NGUITools.Destroy(gameObject);
    }

    /// <summary>
    /// ウィンドウを隠す
    /// </summary>
    private void hideWindow()
    {
        // Deactivates only the background; this component stays alive.
        m_WindowBG.SetActive(false);
    }
    /// <summary>
    /// 裏黒背景を有効にする
    /// </summary>
    /// <param name="enable"></param>
    public void enableBlackBoard(bool enable)
    {
        m_blackBoard.SetActive(enable);
    }

    /// <summary>
    /// 進むブタンを押したら
    /// </summary>
    /// <param name="del"></param>
    public void setPushFowardBtn(PushFowardBtnDel del)
    {
        m_cbPushFoward = del;
    }

    /// <summary>
    /// 終わるボタンを押したら
    /// </summary>
    /// <param name="del"></param>
    public void setPushCloseBtn(PushFowardBtnDel del)
    {
        m_cbPushClose = del;
    }

    /// <summary>
    /// データをセットする
    /// </summary>
    /// <param name="data"></param>
    public void setData(ShopManager.GachaData data, bool is_many, int boxid = 0, WindowMode mode = WindowMode.Rare)
    {
        m_data = data;
        m_IsMany = is_many;

        // Reset before the mode setter, because setRareGachaStatus may clear it.
        IsSufficeMoney = true;
        // Stored before the mode setter, because rare pricing reads it.
        m_BoxId = boxid;

        m_mode = mode;

        m_Title.text = m_data.m_Name;

        // Any mode other than Rare takes the friend path.
        if (m_mode == WindowMode.Rare)
        {
            setRareGachaStatus();
        }
        else
        {
            setFriendGachaStatus();
        }

        // 性急に作ろうとして無茶してる。
        setTutorial();
    }

    /// <summary>
    /// レアガチャ用の説明文を設定する
    /// </summary>
    private void setRareGachaStatus()
    {
        //所持石数を取得
        int userData = CommonDataManager.Instance.m_UserData.m_WebMonney;

        //パックの値段を取得する
        int packPrice = (m_BoxId == 1) ? m_data.m_Item[0].m_Price : m_data.m_Item[1].m_Price;

        //（デバッグ用）そもそもパック情報が取れていない場合は、値段を一時対処する
        int pack_cnt = (m_BoxId == 1) ? m_data.m_Item[0].m_Count : m_data.m_Item[1].m_Count;

        // A zero price becomes 1 so the division cannot divide by zero; the count then equals the
        // whole balance.
        if (packPrice == 0)
        {
            packPrice = 1;
        }
        // Example: a balance of 50 at price 100 gives 0, which selects the shortfall branch below.
        m_CanPlayCount = userData / packPrice;

        // Default text. Only style 2 with box 2 replaces it.
        m_Description.text = m_data.m_Description_1;

        if (m_data.m_StyleId == 1)
        {
            m_Description.text = m_data.m_Description_1;
        }
        else if (m_data.m_StyleId == 2)
        {
            if (m_BoxId == 2)
            {
                m_Description.text = m_data.m_Description_2;
            }
            else
            {
                m_Description.text = m_data.m_Description_1;
            }
        }

        // 性急に作ろうとして無茶してる。
        if (m_CanPlayCount > 0)
        {
            // The format arguments are pack count, price and current balance.
            m_Money.text = string.Format(Localization.Get("Gacha_Rare_UseMonay_Label"), pack_cnt, packPrice, userData);
            m_CanCount.text = string.Format(Localization.Get("Gacha_Rare_CanCount_Label"), m_CanPlayCount);
            m_Speciful.text = Localization.Get("Gacha_Rare_Speciful_Label");

            m_CloseBtnLabel.text = Localization.Get("Gacha_Rare_BtnText_Close");
            m_FowardBtnLabel.text = Localization.Get("Gacha_Rare_BtnText_Play");
        }
        else
        {
            // 石が足りないけど「キャンセルボタン」を表示する
            m_Money.text = string.Format(Localization.Get("Gacha_Rare_UseMonay_Label"), pack_cnt, packPrice, userData);

            // With no affordable draw, the legal notice is hidden and the forward button is
            // relabelled for buying.
            m_CanCount.text = Localization.Get("Gacha_Rare_CantPlay_Label");
            m_SpecifulParent.SetActive(false);

            m_CloseBtnLabel.text = Localization.Get("Gacha_Rare_BtnText_Close");
            m_FowardBtnLabel.text = Localization.Get("Gacha_Rare_BtnText_Buy");

            // Sends pushFowardBtn to the shop instead of the draw callback.
            IsSufficeMoney = false;
        }

        // フレンドガチャで使用しているので
        m_CanCount.gameObject.SetActive(false);
    }

    /// <summary>
    /// フレンドガチャ用の説明文を設定する
    /// </summary>
    private void setFriendGachaStatus()
    {
        int user_point = CommonDataManager.Instance.m_UserData.m_FriendPoint;
        // The first item's price is the price of a single draw.
        int packPrice = m_data.m_Item[0].m_Price;

        // Example: 450 points at 200 gives 2 draws.
        m_CanPlayCount = user_point / packPrice;

        LHDebug.Log("Friend point have:" + user_point.ToString());

        //契約したムービーの処理残り回数が10であるため。
        int wkMANY_CNT = Mathf.Min(m_CanPlayCount, MANY_PLAY_CNT_MAX);
        
        // The free text is read from a new GachaNetwork instance.
        GachaNetwork network = new GachaNetwork();
        m_Description.text = network.GetGachaFreeText;
        m_Money.text = string.Format(Localization.Get("Gacha_Friend_UsePoint"), packPrice, user_point);

        m_FowardBtnLabel.text = Localization.Get("Gacha_Friend_OneBtnLabel");
        // Here the close button serves as the multi-draw button, and pushCloseBtn passes is_many
        // as true.
        m_CloseBtnLabel.text = string.Format(Localization.Get("Gacha_Friend_ManyBtnLabel"), wkMANY_CNT);
        
        //CntMultiもしくは最大プレイ回数が０ならMessageを表示。
        if (m_CanPlayCount <= 0)
        {
            // With zero draws, both buttons are hidden so neither callback can fire.
            m_CanCount.gameObject.SetActive(true);
            m_CanCount.text = Localization.Get("Gacha_Friend_CantPlay");
            m_FowardBtn.gameObject.SetActive(false);
            m_CloseBtn.gameObject.SetActive(false);
        }
        else
        {
            m_CanCount.gameObject.SetActive(false);
            // The text is filled even though the label stays hidden.
            m_CanCount.text = string.Format(Localization.Get("Gacha_Rare_CanCount_Label"), m_CanPlayCount);
            m_FowardBtn.gameObject.SetActive(true);
            m_CloseBtn.gameObject.SetActive(true);

            // In the two-button layout, the single-draw button sits at x = -110.
            m_FowardBtn.transform.SetLocalPosX(-110);

            // 1回のみプレイの場合は1回プレイボタンを表示する
            if (m_CanPlayCount == 1)
            {
                // With exactly one draw, the single button is centred and the multi button is
                // hidden.
                m_FowardBtn.transform.SetLocalPosX(0);
                m_CloseBtn.gameObject.SetActive(false);
            }
        }

        // Rewrites the second item as the capped multi draw. Example: price 200 with 7 affordable
        // gives count 7 and price 1400; with 0 affordable, both become 0.
        m_data.m_Item[1].m_Count = wkMANY_CNT;
        m_data.m_Item[1].m_Price = m_data.m_Item[0].m_Price * wkMANY_CNT;
        // 性急に作ろうとして無茶してる。
        m_SpecifulParent.SetActive(false);

    }

    /// <summary>
    /// 進むボタンが押された。
    /// </summary>
    public void pushFowardBtn()
    {
        // 石が足りているなら
        if (IsSufficeMoney)
        {
            if (m_cbPushFoward != null)
            {
                // Passes m_IsMany unchanged from setData.
                m_cbPushFoward(m_data, m_IsMany, m_BoxId);
            }

            // むきだしでつかわないでくだされ・・・
            if (m_IsDestroy)
            {
                // Only hidden here, so the object outlives the draw, unlike after pushCloseBtn.
                hideWindow();
            }
        }
        else
        {
            // アトマ商店に移動
            ShopManager.Instance.connectShopList(() =>
                {
                    // The shop list is fetched first. The purchase coroutine then runs on this
                    // component and destroys the window when it finishes.
                    StartCoroutine(ShopManager.Instance.DirectTransShopPurchase(() =>
                        {
                            // ショップの画面に移動した場合はガチャグリッドを削除
                            windowDestroy();
                        }));
                });

        }
    }

    /// <summary>
    /// 終わるボタンが押された。
    /// </summary>
    public void pushCloseBtn()
    {
        if (m_cbPushClose != null)
        {
            // m_IsMany is ignored; this button always reports a multi draw.
            m_cbPushClose(m_data, true, m_BoxId);
        }
        // むきだしでつかわないでくだされ・・・
        if (m_IsDestroy)
        {
            windowDestroy();
        }
    }

    /// <summary>
    /// 特定商取引法が押された
    /// </summary>
    public void pushSpeciful()
    {
        //URLを決める。
        string url = string.Empty;
        // The localized path is appended to the configured web view base URL.
        url = Localization.Get("WebView_Specified_Android_URL");
        WebViewManager.Instance.openURL(NetworkManager.Instance.Config.WebviewURL + url, "特定商取引法に基づく表記");
    }

    /// <summary>
    /// チュートリアル情報をセットする
    /// </summary>
    private void setTutorial()
    {
        // Acts only when tutorial progress is exactly the gacha-start step.
        if (NetworkManager.Instance.Auth.TutorialProgress == (int)NwCmdTutorialUpdate.PROGRES._11_GACHA_START)
        {
            MenuTutorialControl.Instance.SetTutorial("GACHA_PLAY_3");
        }
    }
}
