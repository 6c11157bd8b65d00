/*
 * Runs the continue prompt as a state machine polled in Update. The Continue coroutine resets the
 * flags, swaps the BGM for a jingle, sets m_State to 1 and yields until m_State reaches -1. Update
 * opens the continue window and reads m_ContinuePushState, which the button callbacks write. From
 * there it either spends crystals through a shop request, opens the purchase flow, or ends without
 * continuing. Network and window callbacks only write m_State, so states 5 to 8 are idle waits for
 * them. Callers read IsToContinue after the coroutine ends; it is true only when state 3 ran.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContinueMenu : MonoBehaviour
{
    /// <summary>
    /// Set from DeckData.Instance in Start; state 3 uses it to restore full HP, so Start must have
    /// run before a continue succeeds.
    /// </summary>
    public DeckData DeckDataComp { get; private set; }

    /// <summary>
    /// Length of the drop type buffer in CreateDropClone. It equals the ten slots of m_CloneObj,
    /// and the loop's bound on m_CloneObj.Length keeps indexes into both arrays in range.
    /// </summary>
    private const int DROPTYPE_MAX = 10;

    private bool m_IsContinue = true;       // 続けるかどうか
    private bool m_IsToContinue = false;    // コンティニュします
    /// <summary>
    /// Assigned in Continue rather than Start, so state 2 can only check the crystal balance after
    /// Continue has been started.
    /// </summary>
    private CommonDataManager m_Manager;

    #region inspectorでの設定
    [Header("コンティニュー　ウィンドウ")]
    [SerializeField]
    private GameObject m_ResultWinPrefs;

    [Header("コンティニュー　ウィンドウ(チュートリアル)")]
    [SerializeField]
    private GameObject m_ResultWinPrefs_Tutorial;

    /// <summary>
    /// Shared by the retry prompt and the purchase prompt, both shown at depth 10010.
    /// </summary>
    [Header("風結晶　ウィンドウ")]
    [SerializeField]
    private GameObject m_BattleWinPrefs;

    // ボタンを押すことによる状態
    private int m_ContinuePushState = 0;

    // 課金を続けるか
    private int m_BuyWebMoneyPushState = 0;

    // ドロップしたクローン数
    private int m_CountDropMon = 0;

    // クローンするドロップオブジェクト
    private GameObject[] m_CloneObj = new GameObject[10];

    [Space(8)]

    // アイコンのレイアウトの位置情報をもつ
    public Transform m_IconLayout;

    // ドロップオブジェクト
    public GameObject m_DropIcon;

    /// <summary>
    /// Loaded in Start; CreateDropClone looks up monster icon names in its first sheet.
    /// </summary>
    private CharaMaster charaMaster;

    /// <summary>
    /// 0 idle, 1 open prompt, 2 wait for a button, 3 apply continue, 4 show retry, 9 resend
    /// request, -1 done; 5 to 8 wait for a callback to move on.
    /// </summary>
    private int m_State;

    [SerializeField]
    private GameObject m_PurchaseWindowPrefs;

    public Sprite m_MomongaItemBaseSprite;

    /// <summary>
    /// Vertical shift for drop icons. ContinueWarning writes it before calling CreateDropClone,
    /// which reads it.
    /// </summary>
    private float m_DropIconPosOffset = 0;
    #endregion inspectorでの設定


    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        this.DeckDataComp = DeckData.Instance;
        this.charaMaster = DataLoader.GetMasterData<CharaMaster>();
    }

    /// <summary>
    /// Each case either acts once and moves to a waiting state, or does nothing until a callback
    /// changes m_State.
    /// </summary>
    void Update()
    {
        // ステータスに基づいて処理を行います
        switch (m_State) {
            case 0:
                break;

            // Resets the button and purchase flags before every prompt, so a stale push from an
            // earlier round cannot be read in state 2.
            case 1:
                {
                    m_IsContinue = true;                                    // 続けるか
                    m_IsToContinue = false;                                 // コンティニューします
                    m_ContinuePushState = 0;                                // 押したボタンの状態
                    m_BuyWebMoneyPushState = 0;                             // 課金するか

                    ContinueWarning();
                    m_State = 2;
                }
                break;

            case 2:
                {
                    // Push state 1 comes from ContinueYES and 2 from ContinueNO; any other value
                    // keeps the machine in state 2.
                    if (m_ContinuePushState == 1) {
                        //大／料を払う
						if (InGameTutorialManager.Instance.isTutorial) {
							// The tutorial continues for free, without a request.
							m_State = 3;

						} else {
							// もんが足りない
							if (m_Manager.IsWebMonneyReduce (5)) {
								// These flags stay set while the request is in flight; state 3
								// switches them back.
								SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack = false;
								SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = true;
								// 課金を回避
								ShopNetwork nw = new ShopNetwork ();
								LoadEffectManager loadEffectMan = LoadEffectManager.Instance;
								loadEffectMan.startConnect ();

								nw.StartNwCmdShopContinuebattle (
									(NetworkManager.Result result) => 
									{
										loadEffectMan.endConnect ();
										if ((result.Error != NetworkError.NoError)) 
										{
											m_State = 4;
										} 
										else 
										{
											m_State = 3;
										}
									}
								);
								// Holds the machine idle until the callback writes 3 on success or
								// 4 on error.
								m_State = 6;
							} else {
								BuyWebMoneyWarning ();
								// Waits for BuyWebMoneyYES or BuyWebMoneyNO to move the machine
								// on.
								m_State = 5;
								LHDebug.Log ("BuyWebMoney");
							}
						}
                    } else if (m_ContinuePushState == 2) {
                        //払わない
						if (InGameTutorialManager.Instance.isTutorial) {
							// In the tutorial, declining is ignored and the machine stays in state
							// 2.
							break;
						}

                        CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Jingle, 0);

                        // コンティニューしない
                        m_IsToContinue = false;
                        // Ends the Continue coroutine with m_IsToContinue still false.
                        m_State = -1;
                    }
                }
                break;

            case 3:
                {
                    // The only place m_IsToContinue becomes true.
                    m_IsToContinue = true;
                    DeckDataComp.HpAllRecovery();

					// In multiplayer the restored HP is also sent to the other side.
					if (InGameNetWorkManager.IsMulti ()) {
						InGameNetWorkManager.Instance.SendBattleHpNumUpdate ();
					}

                    PlayerStatusAilement.Instance.UnSetAll();

                    CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Jingle, 0);
                    // Restarts the battle BGM that Continue stopped, using the last wave track
                    // when StageManager reports the last wave.
                    if (StageManager.Instance.IsLastWave())
                    {
                        EffectController.Instance.PlayDoubleBGM_LastBattle();
                    }
                    else
                    {
                        EffectController.Instance.PlayDoubleBGM_NormalBattle();
                    }

					SingletonMonoBehaviour<NwErrorManager>.Instance.IsTitleBack = true;
					SingletonMonoBehaviour<NwErrorManager>.Instance.IsWindowNone = false;
                    m_State = -1;
                }
                break;

            case 4:
                {
                    // The retry button's delegate re-enables card touch and sets state 9, which
                    // resends the request.
                    ContiuneConnectRetryWarning(
                        () =>
                        {
							InGameManager.Instance.CardMan.isActiveTouch = true;
                            m_State = 9;
                            SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();
                        }
                    );
                    // Set after the window opens; the delegate later overwrites it with 9.
                    m_State = 8;
                }
                break;
            // Waiting on the crystal purchase prompt.
            case 5:
                break;
            // Waiting on the continue request callback.
            case 6:
                break;

            // Waiting on the purchase window opened by PurchaseWindow.
            case 7:

                break;
            // Waiting on the retry window.
            case 8:
                break;
            // Sends the same continue request as state 2 with the same callback, so failures can
            // repeat through state 4 any number of times.
            case 9:
                {
                    ShopNetwork nw = new ShopNetwork();
                    LoadEffectManager loadEffectMan = LoadEffectManager.Instance;
                    loadEffectMan.startConnect();
                    nw.StartNwCmdShopContinuebattle(
                        (NetworkManager.Result result) =>
                        {
                            loadEffectMan.endConnect();
                            if ((result.Error != NetworkError.NoError))
                            {
                                m_State = 4;
                            }
                            else
                            {
                                m_State = 3;
                            }
                        }
                    );
                    m_State = 6;
                }
                break;
        }
    }

    /// <summary>
    /// mreep　減算失敗時のステージへ戻る
    /// </summary>
    public void ContiuneConnectRetryWarning(ShopResultPopupWindow.PushActBtnDel del = null)
    {
        // Opens a one-message popup from m_BattleWinPrefs above other windows at depth 10010, and
        // passes del as its action button delegate.
        string title = "!通信に失敗しました!";
        string text = "通信に失敗しました\n";
        text += "通信環境の良いところで\n";
        text += "再度お試しください";

        var obj = NGUITools.AddChild(gameObject, m_BattleWinPrefs);
        ShopResultPopupWindow winPop = obj.GetComponent<ShopResultPopupWindow>();
        winPop.Depth = 10010;
        winPop.showWindow(title, text, string.Empty, true);
        winPop.setActBtnDel(del);
    }

    /// <summary>
    /// コンティニューを行うか
    /// </summary>
    /// <returns>コンティニュー</returns>
    public bool IsToContinue()
    {
        // Only meaningful after Continue finishes: true if state 3 ran, false if the player
        // declined.
        return m_IsToContinue;
    }

    /// <summary>
    /// コンティニューを始める関数
    /// </summary>
    /// <returns>コンティニュー</returns>
    public IEnumerator Continue()
    {
        m_Manager = CommonDataManager.Instance;

        m_IsContinue = true;                                    // 続けるか
        m_IsToContinue = false;                                 // コンティニューします
        m_ContinuePushState = 0;                                // 押したボタンの状態
        m_BuyWebMoneyPushState = 0;                             // 課金するか

        // The jingle plays until a decline or a successful continue stops it.
        CybeVex.SoundManager.Instance.Play(CybeVex.SoundPlayerType.Jingle, EffectController.Instance.soundList.continueOpen);
        CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Bgm);

        // Starts the machine; Update handles the rest on later frames.
        m_State = 1;

        // Any caller that yields on this coroutine is held until Update sets m_State to -1.
        while (m_State != -1)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Opens a yes/no dialog through WindowManager and polls its button state once per frame until
    /// it is no longer BUTTON_NONE.
    /// </summary>
    private IEnumerator BuyWebMoney()
    {
        WindowManager.Instance.Open("風結晶が足りません\n購入しますか？", WindowManager.BUTTOMODE.BUTTONMODE_YESNO);

        var state = WindowManager.BUTTONSTATE.BUTTON_NONE;

        while (state == WindowManager.BUTTONSTATE.BUTTON_NONE)
        {
            state = WindowManager.Instance.retButtonState();

            yield return null;
        }

        // Yes clears status ailments and runs a nested Continue, so control returns only after
        // that new round ends.
        if (state == WindowManager.BUTTONSTATE.BUTTON_YES)
        {
            PlayerStatusAilement.Instance.UnSetAll();
            yield return StartCoroutine(Continue());
        }
        else if (state == WindowManager.BUTTONSTATE.BUTTON_NO)
        {
            m_IsToContinue = false;
            CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Jingle, 0);
        }
    }

    /// <summary>
    /// コンティニュー時の警告
    /// </summary>
    public void ContinueWarning(ShopResultPopupWindow.PushActBtnDel del = null)
    {
        string title = "コンティニュー";
        string text = "風結晶を5個使用して\nコンティニューしますか？\n";
        // Shows the current crystal count from the user data next to the five-crystal cost.
        string have = string.Format("風結晶を {0} 個所持しています\n", CommonDataManager.Instance.m_UserData.m_WebMonney);

        text += have;
        GameObject battle_obj;

		// The tutorial prefab is used with no drop icons; ContinueWindow swaps its text and
		// buttons for the tutorial.
		if (InGameTutorialManager.Instance.isTutorial) {
			battle_obj = NGUITools.AddChild (gameObject, m_ResultWinPrefs_Tutorial);	
		} else {
			battle_obj = NGUITools.AddChild (gameObject, m_ResultWinPrefs);
		}

        ContinueWindow win_pop = battle_obj.GetComponent<ContinueWindow>();
        // Depth 969 places this window below the drop icons at depth 10011 and the popups at
        // 10010.
        win_pop.Depth = 969;

		if (InGameTutorialManager.Instance.isTutorial) {

		} else {
			// ドロップしているアイテムの数に応じて、UIの位置を調整
			// ドロップアイテムの列数を算出
			int lineNum = Mathf.CeilToInt (GameResultFrame.Instance.list_dropItem.Count / 5.0f);

			// オフセット値設定
			m_DropIconPosOffset = 0.0f;

			// Rows hold five icons, so 7 drops give CeilToInt(1.4) = 2 rows, an offset of 40 and a
			// height of 700. With no drops, or more than three rows, the else branch keeps the
			// offset at 0 and the height at 560.
			if (lineNum == 1) {
				m_DropIconPosOffset = 80.0f;
				win_pop.m_BgSprite.height = 630;
			} else if (lineNum == 2) {
				m_DropIconPosOffset = 40.0f;	
				win_pop.m_BgSprite.height = 700;
			} else if (lineNum == 3) {
				win_pop.m_BgSprite.height = 770;
			} else {
				win_pop.m_BgSprite.height = 560;
			}
		}

        // The buttons only record a push state; Update acts on it in state 2.
        win_pop.showTwoBtnWindow(title, text, 
            () =>
            {
                ContinueYES();
            }, 
            () =>
            {
                ContinueNO();
            });

		if (InGameTutorialManager.Instance.isTutorial) {

		} else {
			// Runs after the offset is set above, since icon positions depend on it.
			CreateDropClone ();
		}
    }

    /// <summary>
    /// コンティニューはい
    /// </summary>
    private void ContinueYES()
    {
        LHDebug.Log("########## ContinueYES");
        SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();

        // Read by Update in state 2, which sends the continue request or the purchase prompt.
        m_ContinuePushState = 1;

        // 生成されているドロップオブジェクトを削除
        for (int i = 0; i < m_CloneObj.Length; i++)
        {
            // The icons are children of this object, not of the window, so they are removed here
            // when the window's buttons are pressed.
            if (m_CloneObj[i] != null)
            {
                Destroy(m_CloneObj[i]);
            }
        }
    }

    // コンティニューいいえ
    private void ContinueNO()
    {
        LHDebug.Log("########## ContinueNO");
        SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();

        // Update ends the flow on this value, except in the tutorial.
        m_ContinuePushState = 2;

        // 生成されているドロップオブジェクトを削除
        for (int i = 0; i < m_CloneObj.Length; i++)
        {
            if (m_CloneObj[i] != null)
            {
                Destroy(m_CloneObj[i]);
            }
        }
    }

    /// <summary>
    /// 購入ウィンドウ
    /// </summary>
    public void BuyWebMoneyWarning(ShopResultPopupWindow.PushActBtnDel del = null)
    {
        // Clears the earlier yes push so it is not read again.
        m_ContinuePushState = 0;                                // 押したボタンの状態

        string title = string.Empty;
        string text = string.Empty;

        title = "風結晶が足りません\n";
        text = "購入しますか？\n";

        GameObject battle_obj = null;

        battle_obj = NGUITools.AddChild(gameObject, m_BattleWinPrefs);

        ShopResultPopupWindow win_pop = battle_obj.GetComponent<ShopResultPopupWindow>();
        win_pop.Depth = 10010;
        win_pop.showTwoBtnWindow(title, text,
            () =>
            {
                BuyWebMoneyYES();
            },
            () =>
            {
                BuyWebMoneyNO();
            });
    }

    private void BuyWebMoneyYES()
    {
        SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();

        // Fetches the shop list and, on success, opens the purchase window; every outcome ends by
        // going back to state 1.
        this.PurchaseWindow();

        LHDebug.Log("########## BuyWebMoneyYES");       
    }

    private void BuyWebMoneyNO()
    {
        SingletonMonoBehaviour<GameResultFrame>.Instance.PlaySeButtonDecision();

        m_IsToContinue = false;
        CybeVex.SoundManager.Instance.Stop(CybeVex.SoundPlayerType.Jingle, 0);
        // Going back to state 1 reopens the continue prompt rather than ending, so the player can
        // still continue or decline.
        m_State = 1;

        LHDebug.Log("########## BuyWebMoneyNO");          
    }


    /// <summary>
    /// 選択アイテムのドロップ生成
    /// </summary>
    private void CreateDropClone()
    {
        // 消滅カウント
        m_CountDropMon = 0;

        // ドロップ数分の種類
        ItemDropObject.Type[] dropTypeData = new ItemDropObject.Type[DROPTYPE_MAX];

        // ドロップしたアイテム数
        int dropCnt = 0;

        // 列に生成できる最大数
        int rowMaxCnt = 5;

        // アイコンの幅値
        float iconSize = 115.0f;

        // dropCnt rises on every pass that reaches the end, and every other pass returns, so
        // dropCnt always equals i here.
        for (int i = 0; i < GameResultFrame.Instance.list_dropItem.Count; i++)
        {
            // 最大アイテムドロップ数を超えました
            if (i >= m_CloneObj.Length)
            {
                // Drops past the tenth slot get no icon.
                return;
            }
			
            dropTypeData[dropCnt] = GameResultFrame.Instance.list_dropItem[i].type;

            // The first drop that is neither a monster nor a momonga stops the loop, so it and any
            // later drops get no icon.
            if (dropTypeData[dropCnt] != ItemDropObject.Type.MONSTER && dropTypeData[dropCnt] != ItemDropObject.Type.MOMONGA)
            {
                // エラー
                return;
            }

            {
                // ドロップアイテムのオブジェクトを生成
                GameObject cloneObj = null;

                // Each icon gets its own slot in m_CloneObj so ContinueYES or ContinueNO can
                // destroy it.
                cloneObj = NGUITools.AddChild(this.gameObject, m_DropIcon);
                m_CloneObj[dropCnt] = cloneObj;

                // X、Y座標の入力で行と列をコントロール

                // X列
                int addX = (dropCnt % rowMaxCnt);
                // Y行
                int addY = (dropCnt / rowMaxCnt);

                // アイコン画像取得
                UI2DSprite uiSprite = m_CloneObj[dropCnt].GetComponent<UI2DSprite>();
                // 10011 draws the icons above the popups at 10010 and the continue window at 969.
                uiSprite.depth = 10011; 
				int friendMonsterIndex = 0;
				string iconTexName = string.Empty;

				if (dropTypeData [dropCnt] == ItemDropObject.Type.MONSTER) {
					
					// The drop's unit ID is used directly as an index into the first CharaMaster
					// sheet.
					friendMonsterIndex = GameResultFrame.Instance.list_dropItem [i].enemyMasterDATA.m_DropUnitID;
					iconTexName = this.charaMaster.sheets[0].list [friendMonsterIndex].iconTexName;
				
					// Icons come from asset bundles when the config allows, or from local
					// resources otherwise.
					if (NetworkManager.Instance.Config.IsAvailableAB)
					{
						uiSprite.nextSprite = AssetBundleHelper.Instance.LoadGameUnitIcon<Sprite>(iconTexName);
					}
					else
					{
						uiSprite.nextSprite = ResourceManager.LoadSprite(iconTexName);
					}
				} else if(dropTypeData [dropCnt] == ItemDropObject.Type.MOMONGA)
				{
					uiSprite.nextSprite = m_MomongaItemBaseSprite;
				}
                // レイヤーの親に追加
                m_CloneObj[dropCnt].transform.parent = this.transform;

                // 位置座標
                Vector3 num = new Vector3(
                    iconSize * (float)addX - 220.0f,
                    -(iconSize * (float)addY) - m_DropIconPosOffset,
                    0);

                // The offset is added to the prefab's starting local position. For example,
                // dropCnt 6 falls in column 1 and row 1; with two rows this gives x = 115 - 220 =
                // -105 and y = -115 - 40 = -155.
                m_CloneObj[dropCnt].transform.localPosition += num;

                // 拡大率調整
                m_CloneObj[dropCnt].transform.localScale = m_IconLayout.localScale;

                // 描画調整
                m_CloneObj[dropCnt].renderer.sortingOrder = 160 + dropCnt;

                // Sorting order 160 + dropCnt draws each icon above the ones before it.
                dropCnt++;
            }
        }
    }

    /// <summary>
    /// ウィンドウ
    /// </summary>
    public void PurchaseWindow()
    {
        // Shows the loading effect until the shop list request returns.
        ShopNetwork nw = new ShopNetwork();
        LoadEffectManager loadEffectMan = LoadEffectManager.Instance;
        loadEffectMan.startConnect();

        nw.StartNwCmdShopList(
            (NetworkManager.Result result) =>
            {
                loadEffectMan.endConnect();
                if ((result.Error == NetworkError.NoError))
                {
                    // Waits in state 7 while the purchase window is open; its close delegate
                    // resets the flags and goes back to state 1.
                    m_State = 7;

                    GameObject purchase_obj = NGUITools.AddChild(this.gameObject, m_PurchaseWindowPrefs);

                    PurchaseWindow win_pop = purchase_obj.GetComponent<PurchaseWindow>();

                    // Returning to state 1 rebuilds the prompt, so ContinueWarning shows the
                    // crystal count after the purchase.
                    win_pop.setData(
                        () => {
                            {
                                m_IsContinue = true;                                    // 続けるか
                                m_IsToContinue = false;                                 // コンティニューします
                                m_ContinuePushState = 0;                                // 押したボタンの状態
                                m_BuyWebMoneyPushState = 0;                             // 課金するか

                                m_State = 1;
								LHDebug.LogWarning("Call End DEl");
                            }
                        }
                    );
                }
                else
                {
                    switch (result.Error)
                    {
                        // A canceled purchase goes straight back to the continue prompt.
                        case NetworkError.PurchaseCanceled:
                            //キャンセルした場合
            
                            m_IsContinue = true;                                    // 続けるか
                            m_IsToContinue = false;                                 // コンティニューします
                            m_ContinuePushState = 0;                                // 押したボタンの状態
                            m_BuyWebMoneyPushState = 0;                             // 課金するか

                            m_State = 1;
                            break;

                        case NetworkError.PurchaseUnavailable:
                            {
                                NwErrorManager nwErrorManager = SingletonMonoBehaviour<NwErrorManager>.Instance;
                                ShopResultPopupWindow.PushActBtnDel pushDel = () =>
                                {
                                    m_IsContinue = true;                                    // 続けるか
                                    m_IsToContinue = false;                                 // コンティニューします
                                    m_ContinuePushState = 0;                                // 押したボタンの状態
                                    m_BuyWebMoneyPushState = 0;                             // 課金するか
                                    m_State = 1;
                                };

                                // Shows a localized error with the numeric error code; closing it
                                // goes back to state 1.
                                nwErrorManager.setCommonErrorWindow(string.Format(Localization.Get("NwError_PurchaseRequestFailed"), (int)result.Error), string.Empty, pushDel);
                            }
                            break;
                        // Any other error also goes back to the prompt, with no message.
                        default:
                            {
                                m_IsContinue = true;                                    // 続けるか
                                m_IsToContinue = false;                                 // コンティニューします
                                m_ContinuePushState = 0;                                // 押したボタンの状態
                                m_BuyWebMoneyPushState = 0;                             // 課金するか
                                m_State = 1;
                            }
                            break;
                    }
                }
            }
        );
    }
}
