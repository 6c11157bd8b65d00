/*
 * Runs the in-game result screen after a stage clear. During play, AddMoneyGet and TestDrop fill
 * the static totals and list_dropItem. The drops shown on this screen come from ClearData, through
 * Appear. Appear plays the intro, builds the display lists and passes the experience to LvUpCount.
 * LvUpCount runs SetExp bar passes one after another, using m_Next as a handshake, and then
 * LvUpWindow or LvUpCount's own branch reveals unit and item drops with SetIcons and
 * SetMomongaIcons. m_IsFriend gates the end of LvUpCount. Appear then runs the follow prompt and
 * difficulty popup and finally clears m_IsResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static DungeonNetWork;
using CybeVex;

/// <summary>
/// GameResultFrame
/// インゲームのリザルト画面
/// </summary>
public class GameResultFrame : SingletonMonoBehaviour<GameResultFrame>
{
    #region 変数

    /// <summary>
    /// リザルト表示するか
    /// </summary>
    private bool m_IsResult = true;

    /// <summary>
    /// Handshake between LvUpCount and SetExp. SetExp clears it on its first frame and sets it
    /// again when the bar finishes, and LvUpCount starts a new pass only while it is true. The
    /// initial true lets the first pass start at once.
    /// </summary>
    private bool m_Next = true;

    [Header("リザルト画面　出現カーブ")]
    public AnimationCurve curve;

    /// <summary>
    /// Labels are filled from Localization in Appear and Hoge; the textNumber_ fields receive
    /// comma-formatted figures from SetTextNumber.
    /// </summary>
    [Header("リザルトのテキスト")]
    public TextMesh text_ResultTitle;    //タイトル
    public TextMesh text_GetMoney;       //獲得マネー
    public TextMesh text_GetExp;         //獲得経験値
    public TextMesh text_NextExp;        //次のレベルまでの経験値
    public TextMesh textNumber_GetMoney;
    public TextMesh textNumber_GetExp;
    public TextMesh textNumber_NextExp;
    public TextMesh text_ItemDrop;

    /// <summary>
    /// Driven by SetExp with a fill ratio of exp divided by the level maximum, and reset with
    /// GageInit before each bar pass in LvUpCount.
    /// </summary>
    [Header("経験値バー")]
    public ExpBarObject expBarObject;

    /// <summary>
    /// Cloned once per item in the second pass of SetMomongaIcons. list_dropItem stays null until
    /// Init creates it, and TestDrop appends to it.
    /// </summary>
    [Header("リザルト画面のドロップアイコン")]
    public GameObject prefab_iconDrop;
    //獲得したドロップアイテムのリスト
    [System.NonSerialized]
    public List<DropItem> list_dropItem = null;

    

    /// <summary>
    /// Assigned from outside through ClearData before Appear runs; Appear reads its experience,
    /// unit drops and item drops and passes it to the multiplayer reward windows.
    /// </summary>
    private DungeonClearDATA m_ClearData = new DungeonClearDATA();
    public DungeonClearDATA ClearData
    {
        get
        {
            return this.m_ClearData;
        }
        set
        {
            this.m_ClearData = value;
        }
    }

    /// <summary>
    /// Display lists built by Appear from ClearData: MONSTER entries go in m_DispDropUnits and
    /// MOMONGA entries in m_DispDropItems, one entry per item counted.
    /// </summary>
    public List<DropItem> m_DispDropUnits = new List<DropItem>();
    public List<DropItem> m_DispDropItems = new List<DropItem>();

	/// <summary>
	/// Set to the StageManager stage name in Appear and hidden while the multiplayer windows are
	/// open.
	/// </summary>
	public TextMesh m_StageName;

    /// <summary>
    /// 獲得マネー受け渡しよう
    /// </summary>
    [SerializeField]
    private static int m_money_get = 0;
    /// <summary>
    /// 現在のマネー増減
    /// </summary>
    public static int Money_get
    {
        // Static, so the total is shared by every instance; only Init resets it to zero.
        get
        {
            return m_money_get;
        }
        set
        {
            m_money_get = value;
        }
    }

    /// <summary>
    /// Experience total collected during the stage, static like the money total and zeroed in Init.
    /// Appear copies it into exp_get, but the bar counts ClearData's m_GetExp instead.
    /// </summary>
    [SerializeField]
    private static int m_exp_get = 0;
    public static int Exp_get
    {
        get
        {
            return m_exp_get;
        }
        set
        {
            m_exp_get = value;
            LHDebug.Log("exp Add : " + value);
        }
    }

    /// <summary>
    /// Adds a positive amount to the static money total and refreshes the money cut-in number on
    /// the singleton Instance. Zero or negative amounts are ignored. Example: with a total of 300,
    /// AddMoneyGet(50) shows 350 and AddMoneyGet(-20) changes nothing.
    /// </summary>
    public static void AddMoneyGet(int add)
    {
        if (add > 0)
        {
            m_money_get += add;
            Instance.numberObject_Money.SetNumber(m_money_get, true);
        }
    }

    public CutinNumberObject numberObject_Money;

    public CutinNumberObject numberObject_ItemDrop;

    public CutinNumberObject numberObject_MomongaDrop;

    //ドロップアイテムアイコンのプレハブ
    public GameObject prefab_iconDrop_enemy;

    /// <summary>
    /// Set by LvUpCount when any pass reaches or passes a level boundary. It decides whether
    /// LvUpWindow or LvUpCount itself runs the drop reveal.
    /// </summary>
    private bool m_IsLvUp = false;
    /// <summary>
    /// Experience already earned inside the current level when a bar pass starts: the level total
    /// minus the user's remaining m_NextExp. Example: total 100 with 30 remaining gives 70.
    /// </summary>
    private int m_NextLvCount = 0;
    /// <summary>
    /// Experience needed for the whole current level, taken from GetNextLvelExp; it is also the bar
    /// maximum passed to SetExp.
    /// </summary>
    private int m_NextLvCountTotal = 0;
    /// <summary>
    /// Experience added by the current pass; the bar animates from m_NextLvCount to m_NextLvCount +
    /// m_ExpCount.
    /// </summary>
    private int m_ExpCount = 0;

    /// <summary>
    /// Experience still to be counted. Appear seeds it from ClearData.m_GetExp, and each pass
    /// replaces it according to NextExpCalc's result.
    /// </summary>
    private int m_Exp = 0;
    /// <summary>
    /// Fraction of the level still missing. Example: total 100 with m_NextLvCount 70 gives 0.3. It
    /// divides by m_NextLvCountTotal, so it only has meaning after LvUpCount has set that total.
    /// </summary>
    private float m_NextLvRate
    {
        get
        {
            return ((float)(m_NextLvCountTotal - m_NextLvCount)) / (float)m_NextLvCountTotal;
        }
    }
    /// <summary>
    /// Level, stamina cap, deck cost cap and follow cap are snapshotted in Init from the master row
    /// for the starting level. LvUpWindow compares new values against them to choose which lines to
    /// print.
    /// </summary>
    private int m_NowLv = 0;
    private int m_NowStamina = 0;

    /// <summary>
    /// Gate for the end of LvUpCount. LvUpWindow sets it after its drop reveals; on the path
    /// without a level-up, LvUpCount sets it itself.
    /// </summary>
    private bool m_IsFriend = false;
    /// <summary>
    /// Yes/no window used by SetFriendWindow to ask about following the helper.
    /// </summary>
    public FriendWindow m_FriendWindow;

    //モンストを初めて倒したときのマネー
    public int moneyLastMonster = 0;

    #region ドロップ
    //ドロップした数
    [System.NonSerialized]
    public int cnt_drop_PowerUPMomonga;
    /// <summary>
    /// TestDrop advances these counters before each DropItem is built, so the first drop of a kind
    /// gets value 1. Init sets all three to zero.
    /// </summary>
    [System.NonSerialized]
    public int cnt_drop_Unit;
    [System.NonSerialized]
    public int cnt_drop_CoinBox;
    #endregion//ドロップ

    #region リザルト窓関連
    /// <summary>
    /// Placeholder templates cloned in the first pass of SetIcons and SetMomongaIcons to mark grid
    /// slots before the real icons arrive.
    /// </summary>
    public GameObject m_DropUnitBase;
    public GameObject m_DropItemBase;
    //敵ドロップウィンドウ
    public GameObject m_ResultWindow;
    /// <summary>
    /// DropUnitWindow and DropItemWindow play the in and out states of the two windows. DropEffect
    /// moves and restarts m_DropEfAnim for units or m_DropMomongaEfAnim for items.
    /// </summary>
    public Animator m_DropUnitWindowAnim;
    public Animator m_LvUpWindowAnim;
    public Animator m_DropEfAnim;
    public Animator m_DropMomongaEfAnim;
    public Animator m_DropItemWindowAnim;

    private int m_NowDeckCostMax = 0;
    private int m_NowFriendMax = 0;
    
    /// <summary>
    /// Hash of the LvUpWindowAnimFlag bool parameter, computed once in Init and set by
    /// LvUpWindow(bool) to open or close the level-up window.
    /// </summary>
    private int m_LvUpWindowAnimFlag;
    /// <summary>
    /// State captured when LvUpWindow(bool) switches the flag; IsLvUpWindowEnd waits until the
    /// animator has left this state.
    /// </summary>
    private AnimatorStateInfo m_LvUpWindowAnimPrevState;

    /// <summary>
    /// Set once the matching reveal coroutine has placed every icon, or set directly when its list
    /// is empty, so the waiting loops can move on.
    /// </summary>
    private bool m_IsDropUnitAllDisp = false;
    private bool m_IsDropItemAllDisp = false;

    //ステイタス
    public int m_Difficulty;
    /// <summary>
    /// Index into m_DispDropUnits of the first-time unit being shown, stored by SetIcons and read
    /// by SetStatusViewInAnimation.
    /// </summary>
    private int m_StatusViewId;
    #endregion//リザルト窓関連

    #region SE

    /// <summary>
    /// Loaded by resource name in Init; m_Se_ButtonDecision is assigned in the inspector instead.
    /// </summary>
    private SoundData m_Se_GaugeCount;
    private SoundData m_Se_RankUp;
    private SoundData m_Se_Drop;
    public SoundData m_Se_ButtonDecision;

    /// <summary>
    /// Keeps the BGM from fading twice. The first full bar in SetExp stores the system BGM volume
    /// in m_RankUpBgmFadeVol and fades to zero, and LvUpWindow later fades back to the stored
    /// volume.
    /// </summary>
    private bool m_IsRankUpBgmFade = false;
    private float m_RankUpBgmFadeVol = 0;


    #endregion

    #region アニメーション
    /// <summary>
    /// Returned by GetSpriteItemDrop for MONSTER, MONEY and MOMONGA drops.
    /// </summary>
    [Header("ドロップアイテム　画像")]
    [SerializeField]
    private Sprite sprite_drop_monster;
    [SerializeField]
    private Sprite sprite_drop_money;
    [SerializeField]
    private Sprite sprite_drop_momonga;
    #endregion//アニメーション

    [Header("リザルト画面　アイコン位置")]
    public Vector3 position_icon;
    /// <summary>
    /// Position the whole frame is moved to in Init.
    /// </summary>
    public Vector3 pos_first = Vector3.zero;

    /// <summary>
    /// Reused list icon that StatusView fills with a temporary card so StetasView can display it.
    /// </summary>
    [SerializeField]
    private ListIcon2 m_Icon;

    /// <summary>
    /// Popup prefab instantiated under the UIRoot by DifficultyOpen.
    /// </summary>
    [SerializeField]
    private GameObject m_CommonWinPrefs;


    // ===============================
    // ランクアップ表示用Animator
    // ===============================
    [Header("ランクアップのAnimator")]
    public Animator animator_RankUP;

    // ===============================
    // リザルト全体Animator
    // ===============================
    private Animator m_GameResultFrameAnim;
    #endregion//変数

    #region 関数

    /// <summary>
    /// Plays the rank-up sound and starts the rank-up text animation; SetExp calls it when a bar
    /// pass fills exactly to the level maximum.
    /// </summary>
    public void PlayAnimator_RankUP()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Se, m_Se_RankUp);
        animator_RankUP.Play("Text_Rankup_IN");
    }

    #region 初期化

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        // Clears the per-stage drop counters and creates a fresh drop list; TestDrop appends to
        // this list, so it needs Init to have run first.
        cnt_drop_CoinBox = 0;
        cnt_drop_PowerUPMomonga = 0;
        cnt_drop_Unit = 0;

        transform.position = pos_first;

        list_dropItem = new List<DropItem>();
        // Setting through the properties zeroes the static totals, and Exp_get also logs the
        // reset.
        Exp_get = 0;
        Money_get = 0;

        // Snapshots the starting level and looks up its master row. If no row matches, stamina,
        // deck cost and follow cap keep their earlier values, which are zero on first use.
        m_NowLv = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_LV;
        PlayerExpMaster.Param _playetExp = DataLoader.GetMasterData<PlayerExpMaster>().sheets[0].list.Find(n => n.playerLV == m_NowLv);
        if (_playetExp != null)
        {
            m_NowStamina = _playetExp.stamina;
            m_NowDeckCostMax = _playetExp.deckCost;
            m_NowFriendMax = _playetExp.friendNum;
        }

        // Sounds are looked up by resource name; Resources.Load returns null when no asset
        // matches.
        m_Se_GaugeCount = Resources.Load<SoundData>("sfx054_gousei_exp");
        m_Se_RankUp = Resources.Load<SoundData>("WIND_JINGLE_RANKUP_2mix_150525");
        m_Se_Drop = Resources.Load<SoundData>("sfx021_sys_monster_catch");

        // Hashed once so LvUpWindow(bool) can set the parameter without string lookups.
        m_LvUpWindowAnimFlag = Animator.StringToHash("LvUpWindowAnimFlag");

        // The frame's own Animator, which Appear uses to play result_IN, so Init must run before
        // Appear.
        m_GameResultFrameAnim = GetComponent<Animator>();
    }


    #endregion//初期化

    #region アイコンを設置

    /// <summary>
    /// ドロップアイテムのアイコン設置
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetIcons()
    {
        // Lays unit drops out in a grid of n_x = 5 columns spaced d = 125 apart, counting only
        // MONSTER entries. Example: the eighth unit has cnt_icon 7, so _x = 2, _y = 1 and its slot
        // is offset by (250, -125).
        int n_x = 5;
        float d = 125;
        int cnt_icon = 0;
        // Opens the unit drop window before any placeholders are added.
        DropUnitWindow(true);

        for (int i = 0; i < m_DispDropUnits.Count; i++)
        {
            GameObject obj_ = null;
            if(m_DispDropUnits[i].type == ItemDropObject.Type.MONSTER)
            {
                obj_ = Instantiate(m_DropUnitBase) as GameObject;
                int _x = cnt_icon % n_x;
                int _y = cnt_icon / n_x;
                obj_.SetActive(true);
                obj_.transform.parent = m_DropUnitWindowAnim.gameObject.transform;
                // Offsets by the window's own local x before adding the grid offset. The resulting
                // local position is stored on the entry so the second pass puts the real icon in
                // the same slot.
                Vector3 _pos = new Vector3(m_DropUnitWindowAnim.gameObject.transform.localPosition.x,0,0);
                obj_.transform.localPosition += _pos;
                obj_.transform.localPosition += new Vector3(d * _x, -d * _y, 0);
                m_DispDropUnits[i].pos = obj_.transform.localPosition;

                // When an entry is new, every entry with the same Id is marked new too, so
                // duplicate drops of a first-time unit all show the New badge.
                if(m_DispDropUnits[i].isNew == true)
                {
                    int _Id = m_DispDropUnits[i].Id;
                    for(int j = 0;j < m_DispDropUnits.Count;j++)
                    {
                        if (_Id == m_DispDropUnits[j].Id)
                        {
                            m_DispDropUnits[j].isNew = true;
                        }
                    }
                }
                
                cnt_icon++;
            }
        }

        // The placeholders stay alone for two seconds before the reveal pass.
        yield return new WaitForSeconds(2f);

        // Restarted so the second pass uses the same grid indices as the first.
        cnt_icon = 0;
        for (int i = 0; i < m_DispDropUnits.Count; i++)
        {
            GameObject obj_ = null;
            LHDebug.Log("m_DispDropUnits[i].type" + m_DispDropUnits[i].type);
            if (m_DispDropUnits[i].type == ItemDropObject.Type.MONSTER)
            {
                // A first-time unit gets the large effect and the status view. The window texts
                // and result window are parked at x = 10000, out of view. The coroutine waits for
                // the view to open and the effect to end, closes the view and clears first. The
                // texts then return to x = -280 and the window to x = 0.
                if (m_DispDropUnits[i].first)
                {
                    m_StatusViewId = i;
                    DropEffect(1, true, m_DispDropUnits[i].pos);
                    TextMesh[] textMeshs = m_DropUnitWindowAnim.gameObject.GetComponentsInChildren<TextMesh>();
                    foreach (TextMesh text in textMeshs)
                    {
                        text.gameObject.transform.localPosition = new Vector3(10000, text.gameObject.transform.localPosition.y, 0);
                    }
                    m_ResultWindow.transform.localPosition = new Vector3(10000, m_ResultWindow.transform.localPosition.y, 0);
                    // Nothing in this method opens the view; it waits until IsOpen becomes true.
                    yield return StartCoroutine(StetasViewWait(true));
                    yield return StartCoroutine(DropEffectWait());
                    yield return new WaitForSeconds(0.5f);
                    SingletonMonoBehaviour<StetasView>.Instance.BeClose = true;
                    m_DispDropUnits[i].first = false;
                    yield return StartCoroutine(StetasViewWait(false));
                    SingletonMonoBehaviour<StetasView>.Instance.BeClose = false;
                    foreach (TextMesh text in textMeshs)
                    {
                        text.gameObject.transform.localPosition = new Vector3(-280, text.gameObject.transform.localPosition.y, 0);
                    }
                    m_ResultWindow.transform.localPosition = new Vector3(0, m_ResultWindow.transform.localPosition.y, 0);
                }
                else
                {
                    // Every other unit gets the small effect and a 0.3 second pause.
                    DropEffect(1, false, m_DispDropUnits[i].pos);
                    yield return new WaitForSeconds(0.3f);
                }

                // The real icon is placed from the grid, then reparented and moved to the slot
                // recorded in the first pass; new entries also get the New child enabled.
                obj_ = Instantiate(prefab_iconDrop_enemy) as GameObject;
                int _x = cnt_icon % n_x;
                int _y = cnt_icon / n_x;
                obj_.transform.position += new Vector3(d * _x, -d * _y, 0);
                if (m_DispDropUnits[i].type == ItemDropObject.Type.MONSTER)
                {
                    obj_.GetComponent<DropEnemyObject>().SetParam(m_DispDropUnits[i].Id);
                    if (m_DispDropUnits[i].isNew)
                    {
                        obj_.transform.FindChild("New").gameObject.SetActive(true);
                    }
                }
                obj_.transform.parent = m_DropUnitWindowAnim.gameObject.transform;
                obj_.transform.localPosition = m_DispDropUnits[i].pos;
                cnt_icon++;
            }
        }
        // Releases the waiting loops in LvUpCount and LvUpWindow.
        m_IsDropUnitAllDisp = true;
        yield return null;
    }

    /// <summary>
    /// Uses the same two-pass layout as SetIcons for MOMONGA entries: placeholders in a 5-column
    /// grid spaced 125, then a two-second pause. Each item then gets the item drop effect, a 0.3
    /// second pause and a DropMomongaObject icon at its stored slot. This path has no first-time
    /// status view.
    /// </summary>
    private IEnumerator SetMomongaIcons()
    {
        int n_x = 5;
        float d = 125;
        int cnt_icon = 0;
        // When units were shown, DropItemWindow also plays the unit window's out state before this
        // window comes in.
        DropItemWindow(true);

        for (int i = 0; i < m_DispDropItems.Count; i++)
        {
            GameObject obj_ = null;
            if (m_DispDropItems[i].type == ItemDropObject.Type.MOMONGA)
            {
                obj_ = Instantiate(m_DropItemBase) as GameObject;
                int _x = cnt_icon % n_x;
                int _y = cnt_icon / n_x;
                obj_.SetActive(true);
                obj_.transform.parent = m_DropItemWindowAnim.gameObject.transform;
                Vector3 _pos = new Vector3(m_DropItemWindowAnim.gameObject.transform.localPosition.x, 0, 0);
                obj_.transform.localPosition += _pos;
                obj_.transform.localPosition += new Vector3(d * _x, -d * _y, 0);
                m_DispDropItems[i].pos = obj_.transform.localPosition;
                cnt_icon++;
            }
        }

        yield return new WaitForSeconds(2f);

        cnt_icon = 0;
        for (int i = 0; i < m_DispDropItems.Count; i++)
        {
            GameObject obj_ = null;
            LHDebug.Log("m_DispDropItems[i].type" + m_DispDropItems[i].type);
            if (m_DispDropItems[i].type == ItemDropObject.Type.MOMONGA)
            {
                DropEffect(2, false, m_DispDropItems[i].pos);
                yield return new WaitForSeconds(0.3f);
                obj_ = Instantiate(prefab_iconDrop) as GameObject;
                int _x = cnt_icon % n_x;
                int _y = cnt_icon / n_x;
                obj_.transform.position += new Vector3(d * _x, -d * _y, 0);
                if (m_DispDropItems[i].type == ItemDropObject.Type.MOMONGA)
                {
                    obj_.GetComponent<DropMomongaObject>().SetParam(m_DispDropItems[i].Id);
                }
                obj_.transform.parent = m_DropItemWindowAnim.gameObject.transform;
                obj_.transform.localPosition = m_DispDropItems[i].pos;
                cnt_icon++;
            }
        }
        // Releases the waiting loops in LvUpCount and LvUpWindow.
        m_IsDropItemAllDisp = true;
        yield return null;
    }

    /// <summary>
    /// Shows the unit picked by SetIcons. It reads m_StatusViewId, so it depends on SetIcons having
    /// stored an index into m_DispDropUnits.
    /// </summary>
    public void SetStatusViewInAnimation()
    {
        StatusView(m_DispDropUnits[m_StatusViewId].Id, m_DispDropUnits[m_StatusViewId].lv, m_DispDropUnits[m_StatusViewId].exHp, m_DispDropUnits[m_StatusViewId].exAtk, m_DispDropUnits[m_StatusViewId].exSp);
    }

    private void StatusView(int Id_, int lv_, int exHp_, int exAtk_, int exSp_)
    {
        // Builds a temporary card for display only. lv_ goes into the constructor slot labelled as
        // cumulative experience and is also converted with ExpToLv for M_LV. The skill level is
        // forced to 1, the plus counts are added through AddExtra, and NEW is flagged. The card is
        // not added to any inventory here.
        m_Icon.SetCharaParam_No_ID(0, Id_);
        CommonDataManager.cls_OneCardData _data = new CommonDataManager.cls_OneCardData(
            Id_,//キャラの種類
            lv_,//累積経験値
            0,//HPの＋個数
            0,//ATKの＋個数
            0,//SPDの＋個数
            0,	//現在スキルLv
            1,
            0	//スキル経験値
            );
        _data.M_LV = _data.ExpToLv(lv_);
        _data.M_Skill_LV = 1;

        _data.AddExtra(exHp_, exAtk_, exSp_);

        _data.m_NewCheck = true;

        m_Icon.M_charaDATA = _data;
        m_Icon.setDrawParam(CommonDataManager.E_SORT_TYPE.SORT_4_Level);
        SingletonMonoBehaviour<StetasView>.Instance.ExplanationActive(m_Icon);
        // Centers the status view and hides its favorite control for this preview.
        SingletonMonoBehaviour<StetasView>.Instance.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        SingletonMonoBehaviour<StetasView>.Instance.M_Favorite.SetActive(false);
    }

    /// <summary>
    /// Each frame it requests closing through BeClose and ends on the frame that IsOpen equals
    /// isCheck, yielding once more after the match.
    /// </summary>
    private IEnumerator StetasViewWait(bool isCheck)
    {
        bool end = false;
        while (!end)
        {
            SingletonMonoBehaviour<StetasView>.Instance.BeClose = true;
            if(SingletonMonoBehaviour<StetasView>.Instance.IsOpen == isCheck)
            {
                end = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// ドロップアイテムのアイコンのSpriteを取得
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Sprite GetSpriteItemDrop(ItemDropObject.Type type)
    {
        // Any type not listed below, COINBOX included, returns null.
        LHDebug.Log("ドロップアイテムのスプライト取得 type=" + type);
        switch (type)
        {
            case ItemDropObject.Type.MONSTER:
                return sprite_drop_monster;
            case ItemDropObject.Type.MONEY:
                return sprite_drop_money;
            case ItemDropObject.Type.MOMONGA:
                return sprite_drop_momonga;
            default:
                return null;
        }
    }
    #endregion//ドロップアイテム

    [ContextMenu("hoge")]
    void Hoge()
    {
        // Editor context-menu action that fills the five labels with the same localized strings
        // Appear sets.
        text_GetMoney.text = Localization.Get("Result_GetMoney");
        text_GetExp.text = Localization.Get("Result_GetExp");
        text_NextExp.text = Localization.Get("Result_NextExp");
        text_ResultTitle.text = Localization.Get("Result_ResultTitle");
        text_ItemDrop.text = Localization.Get("Result_MonsterDrop");
    }

    /// <summary>
    /// GameResultFrameの開始
    /// </summary>
    private IEnumerator Start()
    {
        // Start runs as a coroutine; Init completes before the first yield.
        Init();
        yield return null;
    }

    /// <summary>
    /// リザルト表示
    /// </summary>
    /// <returns></returns>
    public IEnumerator Appear(int money_get = 100, int exp_now = 1000, int exp_get = 100000, int exp_next = 1000)
    {
        // Ends only after LvUpCount, the follow prompt and any difficulty popup have finished, and
        // then clears m_IsResult. The logged count needs list_dropItem, which Init creates.
        LHDebug.Log("Appear()" + list_dropItem.Count);
        bool isMulti = false;
        if (InGameNetWorkManager.IsMulti())
        {
            isMulti = true;
        }
 
        // Hides the in-game menu button for the rest of the result.
        InGameManager.Instance.CardMan.MenuButton.gameObject.SetActive(false);

        text_GetMoney.gameObject.SetActive(false);
        text_GetExp.gameObject.SetActive(false);
        text_NextExp.gameObject.SetActive(false);
        text_ResultTitle.gameObject.SetActive(false);
        text_ItemDrop.gameObject.SetActive(false);
		m_StageName.gameObject.SetActive(false);

        // The argument values are replaced by the static stage totals; the experience bar itself
        // uses m_ClearData.m_GetExp below.
        exp_get = Exp_get;
        money_get = Money_get;

        m_Exp = this.m_ClearData.m_GetExp;
        string stageName = SingletonMonoBehaviour<StageManager>.Instance.GetStageName();
        m_StageName.text = stageName;
        text_GetMoney.text = Localization.Get("Result_GetMoney");
        text_GetExp.text = Localization.Get("Result_GetExp");
        text_NextExp.text = Localization.Get("Result_NextExp");
        text_ResultTitle.text = Localization.Get("Result_ResultTitle");
        text_ItemDrop.text = Localization.Get("Result_MonsterDrop");

        // Plays the frame intro and waits half a second before the multiplayer windows or the
        // counts appear.
        m_GameResultFrameAnim.Play("result_IN");
        yield return new WaitForSeconds(0.5f);

		// ===============================
		// ステージクリア報酬展開ウィンドウ
		// ===============================
		if(isMulti)
		{
			// In multiplayer, the stage reward window and then the first-meeting bonus window each
			// run to completion before the labels are shown again.
			yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.StageClearRewardWindow(this.m_ClearData, stageName));
		}

		// ===============================
		// 初コラボボーナス情報展開ウィンドウ
		// ===============================
		if(isMulti)
		{
			yield return StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.MultiFirstMeetBonusWindow(this.m_ClearData));
		}

        text_GetMoney.gameObject.SetActive(true);
        text_GetExp.gameObject.SetActive(true);
        text_NextExp.gameObject.SetActive(true);
        text_ResultTitle.gameObject.SetActive(true);
        text_ItemDrop.gameObject.SetActive(true);
		m_StageName.gameObject.SetActive(true);

        CommonDataManager man = SingletonMonoBehaviour<CommonDataManager>.Instance;

        // Each unit in ClearData is added to the local inventory under its unit id and queued for
        // display with its master id, level and plus counts.
        foreach (DungeonClearDATA.DropPlayerUnitDATA v in ClearData.M_DropPlayerUnitList)
        {
            CommonDataManager.cls_OneCardData data = new CommonDataManager.cls_OneCardData(
            v.m_UnitMasterId,//キャラの種類
            v.m_UnitMasterLv,
            v.m_TotalExp,//累積経験値
            v.m_HpPlusCount,//HPの＋個数
            v.m_AtkPlusCount,//ATKの＋個数
            v.m_SpPlusCount,//SPDの＋個数
            v.m_ActiveSkillLv,	//現在スキルLv
            v.m_ActiveSkillExp,	//スキル経験値
            v.m_Favorite,		//スキルお気に入りフラグ
            v.m_New,		//NEWフラグ
            v.m_GetTime	//ゲット時間
            );

            // first marks a unit whose encyclopedia flag is not set yet. It is read before
            // AddOneCardData and drives both the New badge and the status view in SetIcons.
            bool first = false;
            if (!SingletonMonoBehaviour<CommonDataManager>.Instance.GetZukanFlag(v.m_UnitMasterId))
            {
                first = true;
            }

			man.m_AllItemData.AddOneCardData(v.m_UnitId, data);

            DropItem drop_item = null;
            drop_item = new DropItem(ItemDropObject.Type.MONSTER,
                            v.m_UnitMasterId,
                            v.m_UnitMasterLv, 
                            v.m_HpPlusCount,
                            v.m_AtkPlusCount,
                            v.m_SpPlusCount,
                            first, 
                            Vector3.zero);
            m_DispDropUnits.Add(drop_item);
        }

        // Item drops are processed only in single play. Each RewardItemDATA is added once with its
        // full count, then expanded into one display entry per unit. Example: m_ItemNum 3 adds
        // three MOMONGA entries.
        if (!isMulti)
        {
            foreach (RewardItemDATA v in ClearData.M_DropMultiUnitList)
            {
                man.AddMomongaItem(v.m_ItemId, v.m_ItemNum);
                for (int i = 0; i < v.m_ItemNum; i++)
                {
                    DropItem drop_item = null;
                    drop_item = new DropItem(ItemDropObject.Type.MOMONGA,
                                               v.m_ItemId,
                                               Vector3.zero);
                    m_DispDropItems.Add(drop_item);
                }
            }
        }

        // Shows money and gained experience with commas; the next-level figure is rounded up from
        // the user's remaining m_NextExp.
        SetTextNumber(textNumber_GetMoney, money_get);
        SetTextNumber(textNumber_GetExp, m_Exp);
        SetTextNumber(textNumber_NextExp, Mathf.CeilToInt(SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_NextExp));

        // Money and experience go to MonneyCalc and ExpCalc here, before LvUpCount reads the
        // user's m_NextExp and level data through CommonDataManager.
        SingletonMonoBehaviour<CommonDataManager>.Instance.MonneyCalc(money_get);
        SingletonMonoBehaviour<CommonDataManager>.Instance.ExpCalc(m_Exp);

        // With no unit drops, the unit reveal counts as done at once.
        if (m_DispDropUnits.Count < 1)
        {
            m_IsDropUnitAllDisp = true;
        }

        // Returns only after every bar pass, any level-up window and the drop reveals have
        // finished.
        yield return StartCoroutine(LvUpCount());

        // Then waits for a touch or click before hiding the result labels and windows.
        while (!UITouchManager.GetMouseButton(0))
        {
            yield return null;
        }

        text_GetMoney.gameObject.SetActive(false);
        text_GetExp.gameObject.SetActive(false);
        text_NextExp.gameObject.SetActive(false);
        text_ResultTitle.gameObject.SetActive(false);
        text_ItemDrop.gameObject.SetActive(false);
		m_StageName.gameObject.SetActive(false);
        textNumber_NextExp.gameObject.SetActive(false);

        m_ResultWindow.gameObject.SetActive(false);
        m_DropUnitWindowAnim.gameObject.SetActive(false);
        m_DropItemWindowAnim.gameObject.SetActive(false);

        // Multiplayer returns from this at once; otherwise it may show the tutorial hint and the
        // follow prompt.
        yield return StartCoroutine(SetFriendWindow());

        // 新難易度開放チェック
        bool end = false;
        // In single play a popup appears when the stage difficulty differs from the highest open
        // difficulty. end is set by the popup's button callback, or at once by DifficultyOpen when
        // it has no label for the value.
        int sd = this.m_Difficulty;
        int cd = DungeonNetWork.OpenMaxDifID;

        if (!isMulti && sd != cd)
        {
            // 各種リザルト用ウィンドウを閉じる
            m_ResultWindow.gameObject.SetActive(false);
            m_DropUnitWindowAnim.gameObject.SetActive(false);
            m_DropItemWindowAnim.gameObject.SetActive(false);

            DifficultyOpen(sd, cd, new ShopResultPopupWindow.PushActBtnDel(delegate()
            {
                end = true;
            }));

            while (!end)
            {
                yield return null;
            }
        }

        // クリア情報送信
        if (!isMulti)
        {
            // Reads the stored clear command. The KPI is logged only when both the command and its
            // output exist; otherwise an error is logged and the sequence still finishes.
            NwCmdDungeonClear cmd = SingletonMonoBehaviour<NetworkManager>.Instance.GetCmd<NwCmdDungeonClear>();

            // NetWork結果を参照できないようならエラー
            if (cmd == null)
            {
                LHDebug.LogError("cmd is null");
            }
            else if (cmd.outParam == null)
            {
                LHDebug.LogError("cmd.outParam is null");
            }
            else
            {
                DungeonKPI.DungeonClear(cmd.outParam);
            }
        }


        // IsResult now reports false.
        m_IsResult = false;
    }

    /// <summary>
    /// ランダムドロップ
    /// </summary>
    /// <param name="type">1=コインボックス　2=モンスター　3=モモンガ</param>
    public void TestDrop(EnemyData enemyData, int type)
    {
        // Records an enemy drop during play. Type 2 is a unit, 1 a coin box valued at
        // moneyLastMonster, and 3 an item. Each counter rises before its DropItem is built, so the
        // second unit drop gets value 2. Any other type adds nothing, but EnemyDropCheck is still
        // called with it.
        DropItem item = null;
        switch (type)
        {
            case 2:
                cnt_drop_Unit++;
                item = new DropItem(ItemDropObject.Type.MONSTER, enemyData.m_EnemyMasterDATA, cnt_drop_Unit);
                break;
            case 1:
                cnt_drop_CoinBox++;
                item = new DropItem(ItemDropObject.Type.COINBOX, enemyData.m_EnemyMasterDATA, moneyLastMonster);
                break;
            case 3:
                cnt_drop_PowerUPMomonga++;
                item = new DropItem(ItemDropObject.Type.MOMONGA, enemyData.m_EnemyMasterDATA, cnt_drop_PowerUPMomonga);
                break;
        }
        if (item != null)
        {
            // The drop keeps the enemy's world position, goes into the singleton's list and flags
            // InGameManager that something dropped.
            item.pos = enemyData.obj.transform.position;
            SingletonMonoBehaviour<GameResultFrame>.Instance.list_dropItem.Add(item);
            SingletonMonoBehaviour<InGameManager>.Instance.item_dropped = true;
        }
        SingletonMonoBehaviour<EffectController>.Instance.EnemyDropCheck(type);
    }

    /// <summary>
    /// テキストに数字を入れる
    /// </summary>
    /// <param name="text"></param>
    /// <param name="num"></param>
    void SetTextNumber(TextMesh text, int num, int num_digit = 0)
    {
        // Left-pads with zeros to num_digit digits, then adds a comma after each character whose
        // count of following digits is a multiple of three. Example: 1234567 gives 1,234,567, and
        // 42 with num_digit 5 gives 00042. With num_digit 0 there is no padding.
        text.text = string.Empty;
        string str = num.ToString();
        // zero is negative when the number is already wide enough; the check below then skips
        // padding.
        int zero = num_digit - str.Length;
        if (str.Length < num_digit)
        {
            string zeroStr = string.Empty;
            for (int i = 0; i < zero; i++)
            {
                zeroStr += "0";
            }
            str = zeroStr + str;
        }

        for (int i = 0; i < str.Length; i++)
        {
            text.text += str[i];
            // str.Length - i - 1 counts the digits after position i; the i < str.Length - 1 test
            // keeps a comma from trailing the last digit.
            if ((str.Length - i - 1) % 3 == 0 && i < str.Length - 1)
            {
                text.text += ",";
            }
        }
    }


    /// <summary>
    /// Animates one bar pass over one second, from exp_before to exp_after out of maxExp. Each
    /// frame it updates the fill and the remaining-to-next-level number. Example: 70 to 100 of 100
    /// shows fill 0.85 and 15 remaining at the halfway point. m_Next is false while this runs and
    /// true once the final values are set.
    /// </summary>
    public IEnumerator SetExp(int exp_before, int exp_after, int maxExp)
    {
        float t = 0.0f;
        float time = 1.0f;
        float playSeCount = 1f;

        while (t < time)
        {
            var val = Mathf.Lerp(exp_before, exp_after, t / time) / maxExp;
            expBarObject.SetExpMaterialParam(val);

            // The remaining figure falls from maxExp - exp_before to maxExp - exp_after, floored
            // to whole points.
            int _nextInt = Mathf.FloorToInt(Mathf.Lerp((float)(maxExp - exp_before), (float)(maxExp - exp_after), t / time));
            SetTextNumber(textNumber_NextExp, _nextInt);

            t += Time.deltaTime;
            // Cleared on the first frame, before the first yield, so LvUpCount sees false by the
            // time it resumes.
            m_Next = false;

            // playSeCount starts at 1, so the gauge sound plays on the 4th, 8th, 12th frame and so
            // on.
            if (playSeCount % 4f == 0f)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Se, m_Se_GaugeCount);
            }
            playSeCount++;

            yield return null;
        }

        // Sets the exact final fill, because the last lerp step stops short of t = time.
        expBarObject.SetExpMaterialParam((float)exp_after / maxExp);

        // ===============================
        // ランクアップ出力処理
        // ===============================
        if (exp_after == maxExp)
        {
            PlayAnimator_RankUP();

            // 現在のBGMの音量を保存しフェードアウトさせる
            if (!m_IsRankUpBgmFade)
            {
                m_RankUpBgmFadeVol = SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.BgmVolume;
                SingletonMonoBehaviour<SoundManager>.Instance.VolumeFadePlayer(SoundPlayerType.Bgm, 0, 0.5f);
                m_IsRankUpBgmFade = true;
            }
        }

        SetTextNumber(textNumber_NextExp, maxExp - exp_after);
        m_Next = true;
    }

    /// <summary>
    /// 獲得経験値を加算し、レベルアップを処理する
    /// 終了後にレベルアップウィンドウまたはドロップ表示へ進む
    /// </summary>
    private IEnumerator LvUpCount()
    {
        // Counts the remaining experience in bar passes, one per level. Whenever m_Next is true,
        // it applies any pending level-up. It stops after the last pass once m_Exp is not
        // positive; otherwise it resets the bar and starts the next SetExp pass.
        bool _last = false;
        bool _stop = false;
        bool lvUp = false;
        while (!_stop)
        { 
            if (m_Next)
            {
                if (lvUp)
                {
                    // The level rises only after the previous pass's bar has finished, so
                    // GetNextLvelExp and m_NextExp below describe the new level.
                    SingletonMonoBehaviour<CommonDataManager>.Instance.LvelUp();
                    lvUp = false;
                    LHDebug.Log("CommonDataManager.Instance.m_UserData.m_LV " + SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_LV);
                }

                if (_last && 0 >= m_Exp)
                {
                    _stop = true;
                    break;
                }

                expBarObject.GageInit();

                m_NextLvCountTotal = CommonDataManager.Instance.GetNextLvelExp();
                m_NextLvCount = m_NextLvCountTotal - CommonDataManager.Instance.m_UserData.m_NextExp;
                // The sign of NextExpCalc's result picks the case: positive means experience is
                // left over after this level fills, zero means it fills exactly, and negative
                // means it does not fill. Example: with total 100 and 70 earned, if m_Exp 80
                // returned 50, this pass adds 30 and 50 carries on.
                int _tmp = CommonDataManager.Instance.NextExpCalc(m_Exp);
                if (_tmp > 0)
                {
                    m_ExpCount = m_Exp - _tmp;
                    m_IsLvUp = true;
                    m_Exp = _tmp;
                    lvUp = true;
                }
                else if (_tmp == 0)
                {
                    m_ExpCount = m_Exp;
                    m_IsLvUp = true;
                    _last = true;
                    m_Exp = 0;
                    lvUp = true;
                }
                else
                {
                    // Not enough to level: the whole remainder is counted, m_Exp takes the
                    // non-positive result, and the next check ends the loop.
                    m_ExpCount = m_Exp;
                    _last = true;
                    m_Exp = _tmp;
                }


                LHDebug.Log("m_NextLvCount " + m_NextLvCount + " m_ExpCount " + m_ExpCount + " m_NextLvCountTotal " + m_NextLvCountTotal + " m_Exp " + m_Exp + " tmp " + _tmp);

                // Not awaited; the m_Next handshake keeps the next pass from starting before this
                // bar finishes.
                StartCoroutine(SetExp(m_NextLvCount, m_ExpCount + m_NextLvCount, m_NextLvCountTotal));
            }
            yield return null;
        }

        // After a level-up, LvUpWindow runs the drop reveals and sets m_IsFriend; otherwise the
        // same reveal steps run here. Each reveal waits for its done flag and then for a touch.
        if (m_IsLvUp)
        {
            StartCoroutine(LvUpWindow());
        }
        else
        {
            if (m_DispDropUnits.Count > 0)
            {
                LHDebug.Log("SetIcons");
                yield return StartCoroutine(SetIcons());
                while (!m_IsDropUnitAllDisp)
                {
                    yield return null;
                }
                while (!UITouchManager.GetMouseButton(0))
                {
                    yield return null;
                }
            }
            else
            {
                m_IsDropUnitAllDisp = true;
            }

            if (m_DispDropItems.Count > 0)
            {
                LHDebug.Log("SetMomongaIcons");
                yield return StartCoroutine(SetMomongaIcons());
                while (!m_IsDropItemAllDisp)
                {
                    yield return null;
                }
                while (!UITouchManager.GetMouseButton(0))
                {
                    yield return null;
                }
            }
            else
            {
                m_IsDropItemAllDisp = true;
            }
            m_IsFriend = true;
        }

        // Holds until LvUpWindow or the branch above sets m_IsFriend.
        while (!m_IsFriend)
        {
            yield return null;
        }
    }

    /// <summary>
    /// レベルアップ用ウィンドウ
    /// </summary>
    /// <returns></returns>
    public IEnumerator LvUpWindow()
    {
        // Opens the level-up window and writes one line per change. The level line is always
        // written; the stamina cap line appears if it differs from the snapshot. The deck cost and
        // follow cap lines appear if the new level's master row differs (with no row they stay
        // equal and are skipped), followed by the stamina refill line.
        LHDebug.Log("Window");
        LvUpWindow(true);
        int _newLv = CommonDataManager.Instance.m_UserData.m_LV;
        int _newStamina = CommonDataManager.Instance.m_UserData.m_staminaMax;
        int _newDeckCostMax = m_NowDeckCostMax;
        int _newFriendMax = m_NowFriendMax;
        PlayerExpMaster.Param _playetExp = DataLoader.GetMasterData<PlayerExpMaster>().sheets[0].list.Find(n => n.playerLV == _newLv);
        if (_playetExp != null)
        {
            _newDeckCostMax = _playetExp.deckCost;
            _newFriendMax = _playetExp.friendNum;
        }
        TextMesh _LvText = m_LvUpWindowAnim.gameObject.GetComponentInChildren<TextMesh>();

        _LvText.text = string.Empty;
        _LvText.text = string.Format("レベルが{0}から{1}になりました\n", m_NowLv, _newLv);
        if (m_NowStamina != _newStamina)
        {
            _LvText.text += string.Format("スタミナの上限が{0}から{1}になりました\n", m_NowStamina, _newStamina);
        }
        if (_newDeckCostMax != m_NowDeckCostMax)
        {
            _LvText.text += string.Format("デッキのコスト上限が{0}から{1}になりました\n", m_NowDeckCostMax, _newDeckCostMax);
        }
        if (_newFriendMax != m_NowFriendMax)
        {
            _LvText.text += string.Format("フォロー数の上限が{0}から{1}になりました\n", m_NowFriendMax, _newFriendMax);
        }
        _LvText.text += string.Format("スタミナが全回復しました");

        // Waits for the open animation to leave the captured state and play through, then restores
        // the BGM volume if a rank-up faded it.
        while (!IsLvUpWindowEnd())
        {
            yield return null;
        }

        if (m_IsRankUpBgmFade)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.VolumeFadePlayer(SoundPlayerType.Bgm, m_RankUpBgmFadeVol, 2f);
        }

        // After a touch, the window closes and its close animation is awaited before the drop
        // reveals. These repeat LvUpCount's branch without a level-up and finally release
        // LvUpCount through m_IsFriend.
        while (!UITouchManager.GetMouseButton(0))
        {
            yield return null;
        }
        LvUpWindow(false);

        while (!IsLvUpWindowEnd())
        {
            yield return null;
        }

        if (m_DispDropUnits.Count > 0)
        {
            LHDebug.Log("SetIcons");
            yield return StartCoroutine(SetIcons());
            while (!m_IsDropUnitAllDisp)
            {
                yield return null;
            }
            while (!UITouchManager.GetMouseButton(0))
            {
                yield return null;
            }
        }
        else
        {
            m_IsDropUnitAllDisp = true;
        }

        if (m_DispDropItems.Count > 0)
        {
            LHDebug.Log("SetMomongaIcons");
            yield return StartCoroutine(SetMomongaIcons());
            while (!m_IsDropItemAllDisp)
            {
                yield return null;
            }
            while (!UITouchManager.GetMouseButton(0))
            {
                yield return null;
            }
        }
        else
        {
            m_IsDropItemAllDisp = true;
        }
        m_IsFriend = true;
    }

    /// <summary>
    /// フォロー申請
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetFriendWindow()
    {
        // マルチでは、フォローを行わない
        if( InGameNetWorkManager.IsMulti() )
        {
            yield break;
        }

        // 書で用のヘルプ文を入れる
         bool isIsTutorialText = false;
         // 処理が認するまで保留
         bool is_end = false;

         // Outside the skill tutorial, once TutorialProgress is at least 14, the helper hint is
         // shown a single time, persisted through IsTutorialHelper. The follow prompt then appears
         // if the selected helper is not followed yet.
         if (!SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsSkillTutorial)	//スキルチュートリアルが終わってない時は表示しない
         {
             if (SingletonMonoBehaviour<NetworkManager>.Instance.Auth.TutorialProgress >= 14)
             {
                 if (!SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsTutorialHelper)
                 {
                     string str = "助っ人をフォローすれば\nいいことがたくさんあるよ!";
                     SingletonMonoBehaviour<InGameTutorialManager>.Instance.ShowTutorialText(str, new Vector3(0f, -300f, 0f), 0f);
                     SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsTutorialHelper = true;
                     isIsTutorialText = true;
                 }

                 CommonDataManager.cls_oneFriendData _data = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData.M_selectFriendData;

                 //まだフォローをしていないなら
                 if (!_data.m_IsFollow)
                 {
                     m_FriendWindow.gameObject.SetActive(true);
                     // The yes/no window is polled every frame until one of its two buttons is
                     // reported.
                     m_FriendWindow.Open("フォローしますか？", true, FriendWindow.BUTTOMODE.BUTTONMODE_YESNO);
                     FriendWindow.BUTTONSTATE state = FriendWindow.BUTTONSTATE.BUTTON_NONE;

                     while (state != FriendWindow.BUTTONSTATE.BUTTON_YES
                         && state != FriendWindow.BUTTONSTATE.BUTTON_NO)
                     {
                         state = m_FriendWindow.retButtonState();
                         yield return null;
                     }

                     bool is_ok = true;

                     if (state == FriendWindow.BUTTONSTATE.BUTTON_YES)
                     {

                         m_FriendWindow.gameObject.SetActive(false);
                         FriendNetwork connect = new FriendNetwork();
                         //送信中
                         SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
                         // On Yes, the apply request runs behind a connection indicator. The
                         // callback ends the wait and marks the KPI flag on success. For the
                         // follow-limit or self-follow errors, it keeps the wait going until the
                         // error window's callback fires.
                         connect.StartNwCmdFriendApply(_data.m_UserId,
                                                        th =>
                                                        {
                                                            is_end = true;

                                                            // ===============================
                                                            // 通信終了
                                                            // ===============================
                                                            SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

                                                            // ===============================
                                                            // 正常処理
                                                            // ===============================
                                                            if (th.Error == NetworkError.NoError)
                                                            {
                                                                // KPIログ出力連携情報
                                                                DungeonKPI.isFriendRequest = true;
                                                                return;
                                                            }

                                                            // ===============================
                                                            // エラー処理
                                                            // ===============================

                                                            // フォロー上限超え, 自分をフォロー
                                                            // システムエラーウィンドウ表示,　通信を止める
                                                            switch (th.Error)
                                                            {
                                                                case NetworkError.FollowCountMax:         // フォロー上限超え
                                                                case NetworkError.OneSelfRequestApply:    // 自分を指定して申請呼び出し
                                                                    is_end = false;
                                                                    SingletonMonoBehaviour<NwErrorManager>.Instance.setExternalCommonWindow(th, false, delegate()
                                                                                                                                                        {
                                                                                                                                                            is_end = true;
                                                                                                                                                        }
                                                                                                                                           );
                                                                    break;

                                                                // その他, 通信が止まっていないかもしれないので強制終了
                                                                default:
                                                                    is_end = true;
                                                                    break;
                                                            }

                                                            is_ok = false;
                                                        }
                                                       );

                         // yield return 0 waits one frame, as yield return null does.
                         while (!is_end)
                         {
                             yield return 0;
                         }
                     }
                 }
             }

             // The hint is hidden only if this call showed it.
             if (isIsTutorialText)
             {
                 SingletonMonoBehaviour<InGameTutorialManager>.Instance.HideTutorialText();
             }
         }
         else
         {
             // During the skill tutorial the prompt is skipped and both tutorial flags are
             // cleared, so the tutorial ends with this result.
             if (SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsSkillTutorial)
             {
                 CommonTutorialManager.isGameTutorial = false;
                 SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.IsSkillTutorial = false;
             }
         }
    }

    /// <summary>
    /// リザルト表示中か
    /// </summary>
    public bool IsResult()
    {
        // True from creation until Appear completes.
        return m_IsResult;
    }

    /// <summary>
    /// Does nothing when there are no item drops. Otherwise, when units are also listed, it plays
    /// the unit window's out state first.
    /// </summary>
    private void DropItemWindow(bool flag)
    {
        if (m_DispDropItems.Count > 0)
        {
            if (m_DispDropUnits.Count > 0)
            {
                DropUnitWindow(false);
            }

            if (flag)
            {
                m_DropItemWindowAnim.Play("Window_result02_2_NoRankup");
            }
            else
            {
                m_DropItemWindowAnim.Play("Window_result02_2_NoRankup_Out");
            }
        }
    }

    /// <summary>
    /// Plays the unit window's in or out state, and only when unit drops exist.
    /// </summary>
    private void DropUnitWindow(bool flag)
    {
        if (m_DispDropUnits.Count > 0)
        {
            if (flag)
            {
                m_DropUnitWindowAnim.Play("Window_result02_1_NoRankup");
            }
            else
            {
                m_DropUnitWindowAnim.Play("Window_result02_1_NoRankup_Out");
            }
        }
    }

    /// <summary>
    /// 指定時に閉じる
    /// </summary>
    /// <param name="fade"></param>
    public void LvUpWindow(bool fade)
    {
        // Captures the current state before switching the bool, so IsLvUpWindowEnd can detect the
        // transition the switch causes.
        m_LvUpWindowAnimPrevState = m_LvUpWindowAnim.GetCurrentAnimatorStateInfo(0);

        if (fade)
        {
            m_LvUpWindowAnim.SetBool(m_LvUpWindowAnimFlag, true);
        }
        else
        {
            m_LvUpWindowAnim.SetBool(m_LvUpWindowAnimFlag, false);
        }
    }

    /// <summary>
    /// レベルアップウィンドウの表示終了チェック
    /// </summary>
    /// <returns></returns>
    private bool IsLvUpWindowEnd()
    {
        // True only once the animator is in a state other than the captured one and that state has
        // played through, with normalizedTime at least 1. Until the transition starts it keeps
        // returning false.
        AnimatorStateInfo _animInfo = m_LvUpWindowAnim.GetCurrentAnimatorStateInfo(0);

        if (_animInfo.nameHash == m_LvUpWindowAnimPrevState.nameHash)
        {
            return false;
        }

        if (_animInfo.normalizedTime < 1f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// itemType 1 uses the unit effect and 2 the item effect; a true type plays the first-time
    /// variant. Playing at normalized time 0 restarts the clip even mid-play, so each drop gets a
    /// fresh effect at its slot. The drop sound plays on every call.
    /// </summary>
    public Animator DropEffect(int itemType, bool type, Vector3 pos)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Se, m_Se_Drop);

        Animator _dropAnim = null;
        if (itemType ==1)
        {
            _dropAnim = m_DropEfAnim;
        }
        else if (itemType == 2)
        {
            _dropAnim = m_DropMomongaEfAnim;
        }

        if (type)
        {
            _dropAnim.gameObject.transform.localPosition = pos;
            _dropAnim.Play("Result_DropEF_2" , 0 , 0);
        }
        else
        {
            _dropAnim.gameObject.transform.localPosition = pos;
            _dropAnim.Play("Result_DropEF_1" , 0 , 0);
        }

        return _dropAnim;
    }

    /// <summary>
    /// Polls only the unit effect animator, as SetIcons does after a first-time unit's effect. It
    /// ends once the current state reaches normalized time 1, then yields one more frame.
    /// </summary>
    IEnumerator DropEffectWait()
    {
        bool end = false;
        AnimatorStateInfo _animInfo;
        while (!end)
        {
            _animInfo = m_DropEfAnim.GetCurrentAnimatorStateInfo(0);
            if (_animInfo.normalizedTime >= 1f)
            {
                end = true;
            }

            yield return null;
        }
    }

    #endregion//関数

    #region サブクラス
    /// <summary>
    /// Drop record shared by the in-play list and the result display lists; which fields are set
    /// depends on the constructor used.
    /// </summary>
    [System.Serializable]
    public class DropItem
    {
        public ItemDropObject.Type type;
        public Vector3 pos;
        public int value;
        public int Id;
        public int lv;
        public int exHp;
        public int exAtk;
        public int exSp;
        public bool first = false;
        public bool isNew = false;

        public DungeonDATA.EnemyMasterDATA enemyMasterDATA = new DungeonDATA.EnemyMasterDATA();

        /// <summary>
        /// Used by TestDrop: keeps the enemy master data and a count or money value; the position
        /// starts at zero and the caller sets it.
        /// </summary>
        public DropItem(ItemDropObject.Type type, DungeonDATA.EnemyMasterDATA pram, int value = 0)
        {
            this.type = type;
            this.pos = Vector3.zero;
            this.enemyMasterDATA = pram;
            this.value = value;
        }

        /// <summary>
        /// Used for unit display: isNew starts equal to first, and SetIcons may later set isNew on
        /// other entries with the same Id.
        /// </summary>
        public DropItem(ItemDropObject.Type type, int Id_, int lv_, int exHp_, int exAtk_, int exSp_, bool first_,Vector3 pos_)
        {
            this.type = type;
            this.Id = Id_;
            this.pos = pos_;
            this.value = 0;
            this.lv = lv_;
            this.exHp = exHp_;
            this.exAtk = exAtk_;
            this.exSp = exSp_;
            this.first = first_;
            this.isNew = first_;
        }

        /// <summary>
        /// Used for item display: sets only type, Id and position, and the other fields keep their
        /// defaults.
        /// </summary>
        public DropItem(ItemDropObject.Type type, int Id_, Vector3 pos_)
        {
            this.type = type;
            this.Id = Id_;
            this.pos = pos_;
        }
    }

    
    #endregion

    /// <summary>
    /// ウィンドウ開く
    /// </summary>
    public void DifficultyOpen(int startDif, int clDif, ShopResultPopupWindow.PushActBtnDel del = null)
    {
        // A clDif of 2 or 3 picks a label and shows a popup whose button invokes del. Any other
        // value shows nothing and invokes del at once, releasing a caller that waits on it.
        bool flag = false;
        string title = "難易度開放";
        string context = "初級";
        if (clDif == 2)
        {
            context = "中級";
        }
        else if (clDif == 3)
        {
            context = "上級";
        }
        else
        {
            flag = true;
            if (del != null)
            {
                del();
            }
        }

        if (!flag)
        {
            context += "ステージが開放されました";

            // The popup is parented under the first UIRoot found, drawn at depth 10010, and its
            // action button is moved to the Effect layer.
            GameObject win = NGUITools.AddChild(findWindowParent(), m_CommonWinPrefs);
            ShopResultPopupWindow _shopRslt = win.GetComponent<ShopResultPopupWindow>();
            _shopRslt.Depth = 10010;
            _shopRslt.showWindow(title, context, string.Empty, true);
            _shopRslt.setActBtnDel(del);

            // 演出用ウィンドウに変更
            _shopRslt.m_ActBtn.gameObject.layer = LayerMask.NameToLayer("Effect");
        }
    }

    /// <summary>
    /// ウィンドウの親オブジェクト検索
    /// </summary>
    /// <returns></returns>
    private GameObject findWindowParent()
    {
        // Returns the GameObject of the first UIRoot that FindObjectOfType finds in the scene.
        UIRoot uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
        return uiRoot.gameObject;
    }

    public void PlaySeButtonDecision()
    {
        // Plays the decision sound assigned in the inspector.
        SingletonMonoBehaviour<SoundManager>.Instance.Play(SoundPlayerType.Se, m_Se_ButtonDecision);
    }
}
