/*
 * Runs the quest screen footer as a singleton: badges on five menu buttons, a lock board against
 * repeated taps, a scrolling text, and navigation from the buttons. The public count setters route
 * to two CountSet overloads. These write a badge label and show the badge only when there is
 * something to show, and they skip the update entirely while an online match is running. ADV and
 * Deck clicks go straight to the fade coroutine, while Shop, Friend and Option first make a
 * network request and fade only on success. The coroutine fades out, starts the loading effect,
 * records the target menu in MainMenu.NextMenu and loads the MainMenu scene.
 */
using System.Collections;
using UnityEngine;

public class QuestfooterControl : SingletonMonoBehaviour<QuestfooterControl>
{
    //=================================================================
    // 定数
    //=================================================================
    const int MARK_CNT_MAX = 99; // 表示最大
    /// <summary>
    /// MenuMode holds one of these values; Start resets it to Non.
    /// </summary>
    public enum QuestMenuMode
    {
        Non = 0,        // なし
        NormalStage,    // 通常ステージ
        EventArea,      // イベントエリア
        EventStage,     // イベントステージ
    }

    //=================================================================
    // 変数
    //================================================================= 
    public int TutorialNum = 2; //チュートリアル数

    /// <summary>
    /// m_MarkNum and m_Mark are parallel arrays indexed 0 ADV, 1 Deck, 2 Shop, 3 Friend, 4 Option
    /// by the wrappers below, so each needs at least five entries.
    /// </summary>
    [SerializeField]
    private UILabel[] m_MarkNum;    // カウント
    [SerializeField]
    private GameObject[] m_Mark;    // マーク

    // 遊ぶボタン
    [SerializeField]
    private FooterButton m_StartBtn; 

    // @@@ LargeFooter @@@
    // サブメニュー群
    [SerializeField]
    private GameObject m_SubMenu_ADV;
    [SerializeField]
    private GameObject m_SubMenu_Deck;
    [SerializeField]
    private GameObject m_SubMenu_Shop;
    [SerializeField]
    private GameObject m_SubMenu_Friend;
    [SerializeField]
    private GameObject m_SubMenu_Option;

    [SerializeField]
    private FooterScroolText m_ScrollText;

    // フッターボタン連打防止用
    [SerializeField]
    private GameObject m_LockBoard;

    //=================================================================
    // プロパティ
    //================================================================= 
    /// <summary>
    /// 現在のメニューモード
    /// </summary>
    public QuestMenuMode MenuMode { get; set; }

    /// <summary>
    /// メダルイベント左スライドフラグ
    /// </summary>
    public bool EventLeft { get; set; }

    #region MonoBehaviourメソッド
    /// <summary>
    /// Starts the glow animation on the start button as soon as the footer wakes.
    /// </summary>
    private void Awake()
    {
        // 遊ぶの光アニメ
        m_StartBtn.PlayStartAnim();
    }

    private void Start()
    {
        MenuMode = QuestMenuMode.Non;
        // Passing true activates the lock board, since the argument is is_lock.
        setFooterEnable(true);
    }

    #endregion //MonoBehaviourメソッド

    #region プライベートメソッド

    private void CountSet(int Num, int cnt)
    {
        // A missing network manager counts as offline; only a manager that reports non-offline
        // mode makes this return early.
        if (InGameNetWorkManager.Instance != null && !InGameNetWorkManager.Instance.IsOfflineMode())
        {
            return;//対人戦の時はスルー
        }

        // Counts above 99 are capped, so 150 shows as 99; zero or negative counts keep their text
        // but hide the badge because cnt > 0 fails.
        if (cnt > MARK_CNT_MAX)
        {
            cnt = MARK_CNT_MAX;
        }

        m_MarkNum[Num].text = cnt.ToString();
        m_Mark[Num].SetActive(cnt > 0);
    }

    /// <summary>
    /// マーク有無のみ
    /// </summary>
    private void CountSet(int Num, string _text = "")
    {
        if (InGameNetWorkManager.Instance != null && !InGameNetWorkManager.Instance.IsOfflineMode())
        {
            return;//対人戦の時はスルー
        }

        // テキストを書き換えて表示
        m_MarkNum[Num].text = _text;
        // Empty text hides the badge; any other text, such as "!", shows it.
        m_Mark[Num].SetActive(_text != string.Empty);
    }

    #endregion //プライベートメソッド

    #region パブリックメソッド
    /// <summary>
    /// ADVカウント
    /// </summary>
    public void CountSetADV(int cnt)
    {
        CountSet(0, cnt);
    }

    /// <summary>
    /// デッキカウント
    /// </summary>
    public void CountSetDeck(int cnt)
    {
        CountSet(1, cnt);
    }

    /// <summary>
    /// ガチャカウント
    /// </summary>
    public void CountSetShop(int cnt)
    {
        CountSet(2, cnt);
    }

    /// <summary>
    /// フレンドカウント
    /// </summary>
    public void CountSetFriend(int cnt)
    {
        CountSet(3, cnt);
    }

    /// <summary>
    /// オプションカウント
    /// </summary>
    public void CountSetOption(int cnt)
    {
        CountSet(4, cnt);
    }

    /// <summary>
    /// デッキボタン!マーク
    /// </summary>
    public void CountSetDeckAttention()
    {
        CountSet(1, "!");
    }

    /// <summary>
    /// デッキボタン!マークOff
    /// </summary>
    public void CountSetDeckOff()
    {
        CountSet(1, string.Empty);
    }

    public void DeckInfoUpdate()
    {
        // The Deck badge follows IsMomongaAttention, showing "!" or clearing it, which replaces
        // any number set by CountSetDeck.
        if (CommonDataManager.Instance.IsMomongaAttention == true)
        {
            CountSetDeckAttention();
        }
        else
        {
            CountSetDeckOff();
        }
    }

    /// <summary>
    /// ADVのクリックイベント
    /// </summary>
    public void OnClickADV()
    {
        // Each click handler activates the lock board before starting navigation, so repeated taps
        // are held off during the transition.
        setFooterEnable(true);

        StartCoroutine(GotoFadeWait(MainMenu.MenuMode.Quest));
    }

    /// <summary>
    /// デッキのクリックイベント
    /// </summary>
    public void OnClickDeck()
    {
        setFooterEnable(true); 

        StartCoroutine(GotoFadeWait(MainMenu.MenuMode.Deck));
    }

    /// <summary>
    /// ガチャのクリックイベント
    /// </summary>
    public void OnClickShop()
    {
        setFooterEnable(true);

        // ネットワーク設定
        connectShopTop();
    }

    /// <summary>
    /// Friendのクリックイベント
    /// </summary>
    public void OnClickFriend()
    {
        setFooterEnable(true);

        // ネットワーク設定
        connectFriendTop();
    }

    /// <summary>
    /// Optionのクリックイベント
    /// </summary>
    public void OnClickOption()
    {
        setFooterEnable(true);

        // ネットワーク設定
        connectOptionTop();
    }

    /// <summary>
    /// Fade更新
    /// </summary>
    private IEnumerator GotoFadeWait(MainMenu.MenuMode mode)
    {
        bool fade_end = false;
        // The callback sets fade_end, and the loop yields one frame at a time until it does; if
        // the callback never runs, the coroutine keeps waiting.
        TransitionManager.Instance.FadeOut(0.3f, () =>
        {
            fade_end = true;
        });
        while (fade_end == false)
        {
            yield return null;
        }

        TransitionManager.Instance.FadeIn(0.0f, null);

        // Loading開始
        LoadEffectManager.Instance.startLoading();
        // Waits 0.3 seconds after the loading effect starts before switching scenes.
        yield return new WaitForSeconds(0.3f);

        // NextMenu is reached through the type name, so it is static and keeps its value across
        // the scene load.
        MainMenu.NextMenu = mode;
        Application.LoadLevel("MainMenu");
    }

    #endregion //パブリックメソッド

    /// <summary>
    /// フッターメニュー有効/無効
    /// </summary>
    public void setFooterEnable(bool is_lock)
    {
        // フッターボタン連打防止用
        m_LockBoard.SetActive(is_lock);
    }

    /// <summary>
    /// 右下スクロールテキスト
    /// </summary>
    public void setScrollText(int id)
    {
        // Passes the id straight to the scroll text component's Reset.
        m_ScrollText.Reset(id);
    }

    /// <summary>
    /// ネットワーク処理　Friendトップ
    /// </summary>
    private void connectFriendTop()
    {
        FriendNetwork hFriendNetwork = new FriendNetwork();
        // The connecting effect is ended at the top of the callback, so it is cleared whether the
        // request succeeded or failed.
        LoadEffectManager.Instance.startConnect(0.0f);
        hFriendNetwork.StartNwCmdFriendFollowNum((NetworkManager.Result GachaResultIcon) =>
        {
            LoadEffectManager.Instance.endConnect(null);

            //エラーの時は無効化する
            if (GachaResultIcon.Error != NetworkError.NoError)
            {
                // On any error the fade is not started, so the screen stays where it is.
                return;
            }

            StartCoroutine(GotoFadeWait(MainMenu.MenuMode.Friend));
        });
    }

    /// <summary>
    /// ネットワーク処理　Shopトップ
    /// </summary>
    private void connectShopTop()
    {
        // The Shop screen is reached only after the gacha top request returns without error.
        GachaNetwork hGachaNetwork = new GachaNetwork();
        LoadEffectManager.Instance.startConnect(0f);
        hGachaNetwork.StartNwCmdGachaTop((NetworkManager.Result result) => 
        {
            LoadEffectManager.Instance.endConnect(null);

            //エラーの時は無効化する
            if (result.Error != NetworkError.NoError)
            {                                                    
                return;
            }

            StartCoroutine(GotoFadeWait(MainMenu.MenuMode.Shop));
        });
    }

    /// <summary>
    /// ネットワーク処理　Optionトップ
    /// </summary>
    private void connectOptionTop()
    {
        // The Option screen uses the same friend follow-count request as Friend and opens only if
        // it returns without error.
        FriendNetwork hFriendNetwork = new FriendNetwork();

        LoadEffectManager.Instance.startConnect(0.0f);
        hFriendNetwork.StartNwCmdFriendFollowNum((NetworkManager.Result GachaResultIcon) =>
        {
            LoadEffectManager.Instance.endConnect(null);

            //エラーの時は無効化する
            if (GachaResultIcon.Error != NetworkError.NoError)
            {
                return; 
            }

            StartCoroutine(GotoFadeWait(MainMenu.MenuMode.Option));
        });
    }
}
