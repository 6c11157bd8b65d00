/*
 * Drives the quest home menu: it preloads three follow-up menus, talks to the server when shown,
 * and routes taps to single play, multiplayer or the present list. PreProcess starts the loads for
 * the three button menus and stores each result in its m_button field. PreProcess_Wait then runs
 * ConnectDungeonTop, waits for its callback and sets the multiplayer cover. Button handlers write
 * the choice into CommonDataManager's stage data and then either switch menus through MainMenu or
 * fade into the Quest scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// メニュー  バトルエリア
/// </summary>
public class SubMenu_ADV1_Area : SubMenuBase
{

    [SerializeField] protected GameObject m_button_1_prefab;
    [SerializeField] private GameObject m_button_1;

    [SerializeField] protected GameObject m_button_2_prefab;
    [SerializeField] private GameObject m_button_2;

    [SerializeField] protected GameObject m_button_3_prefab;
    [SerializeField] private GameObject m_button_3;

    /// <summary>
    /// Set by pushSinglePlay and cleared only in MenuInEnd, so one single-play launch is accepted
    /// per menu entry.
    /// </summary>
    public bool IsTouch { get; private set; }

    [SerializeField] GameObject m_LoginBonusWindowPrefs;
    private LoginBonusWindow m_LoginBonusWindow;

    [SerializeField] GameObject m_RedBudge;
    [SerializeField] UILabel m_PresentCnt;

    [SerializeField] UIButton m_MultiHostBtn;
    [SerializeField] UIButton m_MultiGestBtn;
    [SerializeField] GameObject m_MultiPlayCover;
    [SerializeField] GameObject m_MultiCoverTerms;
    [SerializeField] GameObject m_SoloBtn;

    [SerializeField] UIButton m_PresentBtn;
    [SerializeField] UIButton m_NewInfoBtn;

    protected override void Awake()
    {
        base.Awake();
        SingletonMonoBehaviour<FooterCntrol>.Instance.SetClickADV(this.gameObject);
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 前処理
    /// </summary>
    public override void PreProcess()
    {
        base.PreProcess();

        // メニューのロード
        if (null == m_button_1)
        {
            // Each button menu loads only while its field is null, and the callback fills the
            // field later. The OnPush and pushMulti handlers rely on these fields having been
            // filled.
            StartCoroutine(IE_MenuLoad(m_button_1_prefab, (GameObject ret) => { m_button_1 = ret; }));
        }
        // メニューのロード
        if (null == m_button_2)
        {
            StartCoroutine(IE_MenuLoad(m_button_2_prefab, (GameObject ret) => { m_button_2 = ret; }));
        }
        // メニューのロード
        if (null == m_button_3)
        {
            StartCoroutine(IE_MenuLoad(m_button_3_prefab, (GameObject ret) => { m_button_3 = ret; }));
        }

        // アクセス解析
        KpiSendWrapper.SendEvent("VIEW_QUEST_HOME");
    }

    /// <summary>
    /// 【メニューから呼び出される】
    /// 呼び出し準備が整うまで待つ
    /// </summary>
    public override IEnumerator PreProcess_Wait(System.Action endEvent)
    {
        bool _end = false;
        // ConnectDungeonTop calls back either at once, when a login bonus is cached, or after the
        // server request and asset bundle load. This loop polls the flag once per frame until
        // then.
        ConnectDungeonTop(() =>
            {
                _end = true;
            });

        while(!_end)
            yield return null;
                
        setMultiCover();

        SingletonMonoBehaviour<FooterScroolText>.Instance.Reset(FooterScroolText.TEXT_TAG._00_PLAY_MODE);
        yield return null;
    }

    private void setMultiCover() {
        bool isMultiAcvCleared = getMultiOpenClearStage();
        // The cover hides only when multiplayer is active and the unlock stage is cleared. The
        // terms notice shows only when multiplayer is active but the stage is not cleared.
        // Example: active and not cleared gives cover on, terms on; inactive gives cover on, terms
        // off.
        m_MultiPlayCover.SetActive( !(DungeonNetWork.IsMultiActive && isMultiAcvCleared) );
        
        if( DungeonNetWork.IsMultiActive ) {
            m_MultiCoverTerms.SetActive( !isMultiAcvCleared );
        } else {
            m_MultiCoverTerms.SetActive( false );
        }                   
    }
        
    private bool getMultiOpenClearStage() {
        return SingletonMonoBehaviour<CommonDataManager>.Instance.GetMultiOpenClearStage();
    }

    /// <summary>
    /// 後処理
    /// </summary>
    public override void PostProcess()
    {
        base.PostProcess();
    }

    /// <summary>
    /// ボタン初期化
    /// </summary>
    public override void InitButtons(int stageNo)
    {
        // 設定を行わない
    }

    /// <summary>
    /// メニューイン終了
    /// </summary>
    public override void MenuInEnd()
    {
        // Clearing IsTouch here lets single play be pressed again each time the menu finishes
        // entering.
        IsTouch = false;
        LHDebug.LogWarning("TutorialProgress ID:" + SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress.ToString());
    }

    /// <summary>
    /// ボタン選択
    /// 共通データへ格納
    /// ここから、次メニューへ渡る
    /// </summary>
    /// <param name="obj">Object.</param>
    public override void SelectButton(GameObject obj)
    {
        base.SelectButton(obj);
        // The tapped object's name must be an integer string such as "3", or int.Parse throws
        // FormatException. The stage resets to 1 for every area picked.
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea = int.Parse(obj.name);
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStage = 1;
    }
    #region ボタン選択通知

    public void OnPushButton1()
    {
        // The target menu is given this menu as its previous menu before MainMenu switches to it.
        m_button_1.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
        SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(m_button_1);
    }

    public void OnPushButton2()
    {
        m_button_2.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
        SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(m_button_2);
    }

    /// <summary>
    /// ボタン選択
    /// </summary>
    public void OnPushButton3()
    {
        // Unlike the other buttons, this one switches menus only after the present list request
        // succeeds.
        connectPresentList();
    }

    #endregion

    /// <summary>
    /// 1人プレイ 開始
    /// </summary>
    /// <returns>The load scene.</returns>
    private IEnumerator GotoFadeQuest()
    {
        // フェードアウト中
        bool fade_end = false;
        // Order: fade out over 0.3 seconds and wait for its callback, fade back in instantly while
        // the loading effect starts, wait another 0.3 seconds, then load the Quest scene.
        SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0.3f, () => {	fade_end = true;	});

        // フェードアウトの完了を待つ
        while(!fade_end)
            yield return null;

        // フェードイン開始
        SingletonMonoBehaviour<TransitionManager>.Instance.FadeIn(0, null);
        // ロードイメージ開始
        SingletonMonoBehaviour<LoadEffectManager>.Instance.startLoading();

        yield return new WaitForSeconds(0.3f);

        // シーン遷移：クエストへ
        Application.LoadLevel("Quest");
    }

    /// <summary>
    /// 1人プレイ
    /// </summary>
    public void pushSinglePlay()
    {
        // ダブルタップなど暴発対策
        if (IsTouch)
            return;

        // Set before the coroutine starts, so any further tap during this menu visit returns
        // early.
        IsTouch = true;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_IsMulti = false;
        MainMenu.NextMenu = MainMenu.MenuMode.Non;		// 戦闘→クエストは　空で

        // エリアタイプ 元に戻す
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType = CommonDataManager.AreaType.Normal;

        // シーン遷移：クエストへ行く
        StartCoroutine(GotoFadeQuest());

    }

    /// <summary>
    /// マルチプレイ　
    /// ホストとなる
    /// </summary>
    public void pushMultiHost()
    {
        // The host and guest paths both set m_IsMulti and the MultiEvent area type. They differ in
        // m_IsHost, NextMenu and target: the host gets MultiMake and m_button_2's menu, and the
        // guest gets MultiIn and m_button_1's menu.
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_IsMulti = true;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_IsHost = true;
        MainMenu.NextMenu = MainMenu.MenuMode.MultiMake;

        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType = CommonDataManager.AreaType.MultiEvent;

        // クエストデータ　リセット
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectEventName = string.Empty;
        m_button_2.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
        SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(m_button_2);
    }

    /// <summary>
    /// マルチプレイ
    /// </summary>
    public void pushMultiGest()
    {
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_IsMulti = true;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_IsHost = false;
        MainMenu.NextMenu = MainMenu.MenuMode.MultiIn;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType = CommonDataManager.AreaType.MultiEvent;

        // クエストデータリセット
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea = -1;
        // The guest path also resets m_SelectArea and m_SelectStageMasterId to -1, along with the
        // empty event name.
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId = -1;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectEventName = string.Empty;
        m_button_1.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
        SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(m_button_1);
    }

    /// <summary>
    /// 最新情報を開く
    /// </summary>
    public void pushNewInfo()
    {
        // The page address is the configured WebviewURL with the localized "WebView_NewInfo_URL"
        // value appended as is.
        SingletonMonoBehaviour<WebViewManager>.Instance.openURL( SingletonMonoBehaviour<NetworkManager>.Instance.Config.WebviewURL + Localization.Get("WebView_NewInfo_URL"), "最新情報" );
    }

    /// <summary>
    /// エリア起動時通信
    /// </summary>
    public void ConnectDungeonTop(System.Action endEvent)
    {
        // A cached login bonus in DungeonNetWork skips the server round trip. ConnectDungeonTop_
        // clears that cache after use, so the next call with nothing cached goes to the server.
        NwDataLoginbonus m_LoginBonus = DungeonNetWork.M_NwDataLoginbonus;

        if (m_LoginBonus == null) {
                DungeonNetWork _conn = new DungeonNetWork();

                SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0);
                // The request sends the eight master versions held in stage data, as area and
                // stage pairs for normal, event, multi and multi event.
                _conn.StartNwCmdDungeonTop(
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalArea_MasterVer,
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_MasterVer,
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventArea_MasterVer,
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_EventStage_MasterVer,
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiArea_MasterVer,
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiStage_MasterVer,
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventArea_MasterVer,
                    SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_MasterVer,
                    new NetworkManager.CompletedDelegate((NetworkManager.Result result) =>
                        {
                            SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

                            // On success the login bonus is handled, then the asset bundle load
                            // runs with its own connect indicator. endEvent fires only when that
                            // load completes, whatever error it reports. On failure endEvent fires
                            // right away.
                            if (result.Error == NetworkError.NoError) {
                                ConnectDungeonTop_(DungeonNetWork.M_NwDataLoginbonus);

                                SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
                                SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle(new AssetBundleManager.LoadAssetBundleCompletedDelegate((error) =>
                                    {
                                        SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

                                        if (endEvent != null) {
                                            endEvent();
                                        }
                                    }));
                            } else {
                                SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
                                if (endEvent != null) {
                                    endEvent();
                                }
                            }
                                
                            // Runs right after the branch above, on success and failure alike, and
                            // before the asset bundle load has finished. The cached path below
                            // does not update the badge.
                            setPresentCount();
                        }));
            } else {
            ConnectDungeonTop_(m_LoginBonus);
                
                if (endEvent != null) {
                    endEvent();
                }
            }
        }

    private void ConnectDungeonTop_(NwDataLoginbonus _param )
    {
        // ログインボーナスがあれば、表示
        if (_param._00 == 1) {
            // A login bonus window is added only when _00 equals 1. It is placed under this
            // object, given the data, and its animation coroutine runs on this component.
            GameObject obj = NGUITools.AddChild(this.gameObject, m_LoginBonusWindowPrefs);
            m_LoginBonusWindow = obj.GetComponent<LoginBonusWindow>();
            m_LoginBonusWindow.setData(_param);

            StartCoroutine(m_LoginBonusWindow.playAnim());
        }
        SingletonMonoBehaviour<FooterCntrol>.Instance.CountSetFriend(SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_NewFollowerCnt);

        // Consumes the static cache so that a later ConnectDungeonTop call does not reuse the same
        // data.
        DungeonNetWork.M_NwDataLoginbonus = null;
    }

    private void setPresentCount()
    {
        int cnt = DungeonNetWork.PresentCount;

        // プレゼントがあれば、赤カーソルを表示
        if (cnt > 0) {
            m_RedBudge.SetActive(true);
            // The badge text caps at 99 and gains "+" above that: 5 shows "5", 99 shows "99", and
            // 150 shows "99+".
            int i = Mathf.Min(99, cnt);
            m_PresentCnt.text = i.ToString();

            // 99以上
            if (cnt > 99)
                m_PresentCnt.text += "+";

            // サイズ調整
            int new_x =  Mathf.Max((int)(m_PresentCnt.printedSize.x+40), 84);
            // The width uses printedSize, so it has to be read after the text is set. It is the
            // text width plus 40, but at least 84: a printed width of 30 gives 84, and 60 gives
            // 100. The height stays 84.
            m_RedBudge.GetComponent<UISprite>().SetDimensions(new_x, 84);
        }
            else {
            // プレゼントがなければ、赤カーソルを非表示
            m_RedBudge.SetActive(false);
        }
    }

    /// <summary>
    /// プレゼントリスト　通信
    /// </summary>
    private void connectPresentList()
    {
        PresentNetwork preNet = new PresentNetwork();

        SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0);
        // The indicator ends for any result. Only NoError switches to m_button_3's menu; on an
        // error the current menu stays.
        preNet.StartNwCmdPresentList(new NetworkManager.CompletedDelegate((NetworkManager.Result result) => {
            SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
            if (result.Error == NetworkError.NoError) {
                // メニュー表示
                m_button_3.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
                SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(m_button_3);
            } else {

            }
        }));
    }
}
