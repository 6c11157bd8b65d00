/*
 * Plays the result sequence after a card fusion and then commits it. PreProcess reads the outcome
 * from the server command, or computes a local experience value during the tutorial, and splits it
 * into per-stat deltas. The success tier decides how experience divides into base and bonus parts.
 * Once the menu-in ends, the monitoring animation runs; its end callback starts ResultView.
 * ResultView then runs ExpUpFunc, which plays the plus-value, base-exp, bonus-exp and skill-exp
 * steps in order on the status frame. The shared m_tach flag acts as the skip request while bars
 * animate and as the tap-to-continue signal at pauses. MenuEndFunc consumes the materials, applies
 * the server result, sends KPI and switches to the next menu.
 */
using UnityEngine;
using System.Collections;
using static Kpi;
using System.Collections.Generic;
using CybeVex;


public class SubMenu_DECK2_UnitMix1_Effect : SubMenuBase
{
    private const int MIX_MAX = 10; //進化合成ベースカード経験値テーブルの配列最大値

    /// <summary>
    /// Success tier of the fusion. PreProcess maps outParam._02 to it (1 is GOOD, 2 is SUPPER, 0 or
    /// any other value is NORMAL), and SucssesBunus_Visible uses it to pick m_BunusText[0], [1] or
    /// [2].
    /// </summary>
    public enum SUCCES
    {
        NORMAL = 0,
        GOOD,
        SUPPER,
    }
    private SUCCES m_SUCCES;

    [SerializeField]
    SubMenu_Mix_AnimMonitoring m_AnimMonitoring;

    [SerializeField]
    MaterialEquallySpacedSetting m_EquallySpaced;

    [SerializeField]
    protected UI2DSprite m_BaseUnitSprite; //　ベースカード

    [SerializeField]
    UIGrid m_Grid;

    [SerializeField]
    GameObject m_MatFrame;

    [SerializeField]
    GameObject m_MatIconPrefab; //　合成素材ライストアイコンプレハブ

    /// <summary>
    /// Awake creates one material icon for each entry, so this count caps how many materials
    /// SetUnitMat can show.
    /// </summary>
    [SerializeField]
    List<GameObject> m_MatIconPosS;

    [SerializeField]
    GameObject m_MatIconRoot;

    /// <summary>
    /// Awake appends one icon per position, so index i here pairs with m_MatIconPosS[i] when the
    /// list starts empty.
    /// </summary>
    [SerializeField]
    List<ListIcon2> m_MatIconList; //　合成素材ライストアイコン


    [SerializeField]
    SubMenu_Mix1_BaseFrame m_StetasFrame; //　ベースカード　ステータス


    //　ベースカード　ステータス
    [SerializeField]
    int M_Extra_HP; //　能力　HP + 

    [SerializeField]
    int M_Extra_ATK; //　能力　ATK + 

    [SerializeField]
    int M_Extra_SP; //　能力　SP + 

    /// <summary>
    /// Outside the tutorial, M_Exp plus M_Exp_EX always equals the server's total gain
    /// outParam._04.
    /// </summary>
    [SerializeField]
    int M_Exp; //　ベースカード　獲得経験値　通常

    [SerializeField]
    int M_Exp_EX; //　ベースカード　獲得経験値　加算分

    /// <summary>
    /// Skill experience still to animate; SkillUpFunc's callback rewrites it with the remainder
    /// after each level step.
    /// </summary>
    [SerializeField]
    int m_skillExp;

    [SerializeField]
    bool isTutorial = false;
    /// <summary>
    /// Set in PostProcess; IsPostProcessing returns its inverse, so the menu system's wait ends
    /// once PostProcess has run.
    /// </summary>
    bool m_NwTutorialCorect = false;
    public bool IsTutorial { get { return isTutorial; } set { isTutorial = value; } }


    [SerializeField]
    GameObject m_BaseUnit; //　ベースカード
    [SerializeField]
    ListIcon2 m_BaseUnitIcon; //　ベースカード

    [SerializeField]
    List<string> m_MatIconS; //　合成素材カード

    [SerializeField]
    GameObject m_PlusText; //　能力プラス文字列
    [SerializeField]
    GameObject m_LvUpText; //　LVアップ文字列
    [SerializeField]
    GameObject m_SkillUpText; //　Sスキル　アップ文字列
    [SerializeField]
    GameObject[] m_BunusText; //　ボーナス文字列

    [SerializeField]
    SoundData m_LvUpSE; //　アタック


    [SerializeField]
    UILabel m_S_SkillText; //　Sスキル　変化文字列
    [SerializeField]
    GameObject m_S_SkillObj; //　Sスキル　変化文字列
    /// <summary>
    /// Reset to false in OnEnable and set by OnClickSkip. While bars animate it means "jump to the
    /// final state"; at pauses the coroutine clears it first and then waits for it to become true
    /// again.
    /// </summary>
    [SerializeField]
    bool m_tach; //　演出スキップフラグ

    private SubMenu_DECK2_UnitMix1_Menu m_SubMenu_DECK2_UnitMix1_Menu;
    public SubMenu_DECK2_UnitMix1_Menu M_SubMenu_DECK2_UnitMix1_Menu
    {
        // Looked up on m_NextSubMenu on first access and cached afterwards.
        get { return m_SubMenu_DECK2_UnitMix1_Menu ?? (m_SubMenu_DECK2_UnitMix1_Menu = m_NextSubMenu.GetComponent<SubMenu_DECK2_UnitMix1_Menu>()); }
    }

    public bool M_tach { get { return m_tach; } set { m_tach = value; } }


    CardPowerup kpiobj; //　進化KPI用データ

    protected override void Awake()
    {
        base.Awake();

        MenuLink<SubMenu_DECK2_UnitMix1_Menu>();

        // Each icon is parented under m_MatIconRoot and told to follow its position object, so the
        // layout is driven by the position objects.
        foreach (var _pos in m_MatIconPosS)
        {
            GameObject _object = NGUITools.AddChild(m_MatIconRoot, m_MatIconPrefab);
            _object.SetActive(true);
            m_MatIconList.Add(_object.GetComponent<ListIcon2>());
            _object.GetComponent<ListIconUnitMix1_Effect>().SetTarget(_pos);
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_tach = false;
    }

    public override void InitButtons(int stageNo)
    {
        //ボタン全体の初期化
        LHDebug.Log("InitButtons : " + this.gameObject);
    }

    // メニューの初期化
    public override void PreProcess()
    {
        base.PreProcess();

        // Back is disabled for the whole effect and re-enabled in PostProcess.
        M_MainMenu.M_BackEneable = false;
        m_Grid.Reposition();

        //フッター
        FooterScroolText.Instance.Reset(FooterScroolText.TEXT_TAG._12_MIX_TOP);

        // Tutorial step UNIT_MIX_8 moves to UNIT_MIX_9 here; ExpUpFunc later moves 9 to 10, and
        // PostProcess reacts to 10.
        if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_MIX_8")
        {
            IsTutorial = true;
            ScrollView_OFF();
            MenuTutorialControl.Instance.SetTutorial("UNIT_MIX_9");
        }
        if (IsTutorial)
        {
            //チュートリアルの場合
            m_SUCCES = SUCCES.NORMAL;
            m_AnimMonitoring.SetAnimSucses(SUCCES.NORMAL);
            // The tutorial has no server result, so experience is computed locally from the base
            // icon and the materials, and all other gains are zero.
            M_Exp = CommonDataManager.Instance.Calc_Mix1_Exp(m_BaseUnitIcon, m_MatIconS);
            M_Exp_EX = 0;
            m_skillExp = 0;
            M_Extra_HP = 0;
            M_Extra_ATK = 0;
            M_Extra_SP = 0;
        }
        else
        {
            //通常合成
            //合成素材でベースカードを強化して進化　送信データ
            NwCmdUnitMix _data = NetworkManager.Instance.GetCmd<NwCmdUnitMix>();

            //KPI初期化
            KpiInitProcess(_data);

            //所持ゲーム内通貨更新
            CommonDataManager.Instance.m_UserData.m_GameMonney = _data.outParam._01;
            //演出に必要なデータ取得
            switch (_data.outParam._02)
            {
                // The base part is total divided by 1, 2 or 3 by tier, using integer division. For
                // a total of 300: NORMAL gives 300 base and 0 bonus, GOOD gives 150 and 150,
                // SUPPER gives 100 and 200. For 301 under SUPPER, base is 100 and bonus 201.
                // Because default shares case 0, unknown codes play as NORMAL.
                default:
                case 0:
                    m_SUCCES = SUCCES.NORMAL;
                    m_AnimMonitoring.SetAnimSucses(SUCCES.NORMAL);
                    M_Exp = _data.outParam._04 / 1;
                    break;
                case 1:
                    m_SUCCES = SUCCES.GOOD;
                    m_AnimMonitoring.SetAnimSucses(SUCCES.GOOD);
                    M_Exp = _data.outParam._04 / 2;
                    break;
                case 2:
                    m_SUCCES = SUCCES.SUPPER;
                    m_AnimMonitoring.SetAnimSucses(SUCCES.SUPPER);
                    M_Exp = _data.outParam._04 / 3;
                    break;
            }
            // The bonus is whatever the base part did not take, so rounding loss from the division
            // goes to the bonus.
            M_Exp_EX = _data.outParam._04 - M_Exp;
            // The server returns post-fusion totals, so each gain is that total minus the base
            // card's current value; the animations then advance the local card data by these
            // deltas.
            m_skillExp = _data.outParam._07 - m_BaseUnitIcon.M_charaDATA.M_Skill_Exp;
            M_Extra_HP = _data.outParam._08 - m_BaseUnitIcon.M_charaDATA.M_ext_HP_cnt;
            M_Extra_ATK = _data.outParam._09 - m_BaseUnitIcon.M_charaDATA.M_ext_ATK_cnt;
            M_Extra_SP = _data.outParam._10 - m_BaseUnitIcon.M_charaDATA.M_ext_SP_cnt;
        }


        // ResultView starts only when the monitoring animation reports its end; AnimationEnd is
        // another public way to start the same coroutine.
        m_AnimMonitoring.SetAnimEndFunction(() =>
        {
            StartCoroutine(ResultView());
        });

        // Hides every result text and bonus banner and parks the status frame off-screen at x=1000
        // until ResultView shows it.
        FrameNegative();

    }

    // 演出メインの再生開始
    public override void MenuInEnd()
    {
        // The main animation starts only after the menu-in transition has finished.
        m_AnimMonitoring.AnimStart();
        base.MenuInEnd();
    }

    // 終了前処理
    public override void PostProcess()
    {
        base.PostProcess();
        M_MainMenu.M_BackEneable = true;
        m_NwTutorialCorect = false;

        // At tutorial step UNIT_MIX_10 the tutorial unit data is decremented before the wait flag
        // is released.
        if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_MIX_10")
        {
            CommonDataManager.Instance.m_AllItemData.TutorialUnitDec();
            m_NwTutorialCorect = true;
        }
        else
        {
            m_NwTutorialCorect = true;
        }

        Destroy(this.gameObject);
    }

    // 終了前処理の待機必要状態
    public override bool IsPostProcessing()
    {
        return !m_NwTutorialCorect;
    }

    public void AnimationEnd()
    {
        StartCoroutine(ResultView());
    }

    /// <summary>
    /// PreProcess reads m_BaseUnitIcon and m_MatIconS, so they must be assigned here before the
    /// menu is entered.
    /// </summary>
    public void SetUnit(ListIcon2 baseIcon, List<string> selectIcon)
    {
        m_BaseUnitIcon = baseIcon;
        m_MatIconS = selectIcon;
        Sprite _sprite = null;

        // Loads the illustration from an asset bundle when bundles are available; otherwise it
        // loads from local resources.
        if (SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB)
        {
            _sprite = SingletonMonoBehaviour<AssetBundleHelper>.Instance.LoadCommonUnitIllust<Sprite>(baseIcon.M_charaDATA.M_EnemyTexName);
        }
        else
        {
            _sprite = ResourceManager.LoadSprite(baseIcon.M_charaDATA.M_EnemyTexName);
        }
        
        m_BaseUnitSprite.nextSprite = _sprite;
        m_BaseUnitSprite.SetDimensions(_sprite.texture.width, _sprite.texture.height);
        SetUnitMat(selectIcon);
        m_EquallySpaced.EquallySpaced(selectIcon.Count);
        m_StetasFrame.SetUnit(baseIcon);
        List<string> _noUse = new List<string>();
        // Passing an empty material list makes the frame's prediction show the base card with no
        // added materials.
        m_StetasFrame.PredictionUpdate(baseIcon, _noUse);
    }

    public void SetUnitMat(List<string> selectIcon)
    {
        // Iterates positions rather than selections, so selections beyond the slot count are
        // ignored and unused slots are hidden.
        for(int i = 0; i < m_MatIconPosS.Count; i++)
        {
            if (i < selectIcon.Count)
            {
                CommonDataManager.cls_OneCardData _data;
                string _uniqueID = selectIcon[i];
                _data = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(_uniqueID);
                m_MatIconList[i].SetCharaParam_Card(i, _data, _uniqueID);
                m_MatIconList[i].Info_OFF();
                m_MatIconList[i].Frame_Off();
                m_MatIconList[i].NEW_Off();
                m_MatIconList[i].Rare_Off();
                m_MatIconList[i].setDrawParam(CommonDataManager.E_SORT_TYPE.MAX);
                m_MatIconList[i].gameObject.SetActive(true);
                m_MatIconPosS[i].gameObject.SetActive(true);
            }
            else
            {
                m_MatIconList[i].gameObject.SetActive(false);
                m_MatIconPosS[i].gameObject.SetActive(false);
            }
        }
        m_Grid.Reposition();
    }

    public void OnClickSkip()
    {
        // While the monitoring animation is not yet in its looping phase, a tap skips it. After
        // that, a tap only sets m_tach, and only when this object's own animation is not playing.
        if (!m_AnimMonitoring.IsAnimLooping())
        {
            m_AnimMonitoring.AnimSkip(null);
        }
        else
        {
            if (!animation.isPlaying)
            {
                m_tach = true;
            }
        }
    }

    private void FrameNegative()
    {
        TextReset();
        SucssesBunus_Invisible();
        // The frame is moved, not hidden, so it keeps its layout while off-screen.
        m_StetasFrame.gameObject.transform.SetLocalPosX(1000f);
    }
    
    private void TextReset()
    {
        m_PlusText.gameObject.SetActive(false);
        m_LvUpText.gameObject.SetActive(false);
        m_SkillUpText.gameObject.SetActive(false);
        foreach (var _text in m_BunusText)
        {
            _text.gameObject.SetActive(false);
        }
        m_S_SkillObj.SetActive(false);
    }

    /// <summary>
    /// Initialises the frame with the base card's pre-animation data, waits 1s and 0.1s before
    /// showing it, and then runs the whole step sequence.
    /// </summary>
    private IEnumerator ResultView()
    {
        m_StetasFrame.Init(m_BaseUnitIcon);
        m_StetasFrame.SetUnit(m_BaseUnitIcon);
        yield return new WaitForSeconds(1f);
        m_StetasFrame.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(ExpUpFunc());
        yield return null;
    }

    private void SucssesBunus_Visible()
    {
        switch (m_SUCCES)
        {
            case SUCCES.NORMAL:
                m_BunusText[0].gameObject.SetActive(true);
                break;
            case SUCCES.GOOD:
                m_BunusText[1].gameObject.SetActive(true);
                break;
            case SUCCES.SUPPER:
                m_BunusText[2].gameObject.SetActive(true);
                break;
        }
    }
    private void SucssesBunus_Invisible()
    {
        foreach (var _text in m_BunusText)
        {
            _text.gameObject.SetActive(false);
        }
    }

    private IEnumerator ExpUpFunc()
    {
        yield return null;
        //----------プラス経験値発生----------

        if (M_Extra_HP > 0 || M_Extra_ATK > 0 || M_Extra_SP > 0)
        {
            Debug.Log("--------プラス値 加算--------");
            m_PlusText.gameObject.SetActive(true);
            // Plus values are applied once to both the card data and the frame, shown for 1s, and
            // then the text is hidden.
            ExtraUpFunc(M_Extra_HP, M_Extra_ATK, M_Extra_SP);
            yield return new WaitForSeconds(1f);
            m_PlusText.gameObject.SetActive(false);
            yield return null;
        }
        //----------基本経験値発生----------
        if (M_Exp > 0)
        {
            Debug.Log("--------通常 経験値--------");
            // Base and bonus experience animate as separate passes, so the tier banner appears
            // only for the bonus part.
            yield return StartCoroutine(ExpUpFunc(M_Exp));
            yield return new WaitForSeconds(0.5f);
            m_LvUpText.gameObject.SetActive(false);
        }
        //----------追加経験値発生----------
        if (M_Exp_EX > 0)
        {
            Debug.Log("--------ボーナス 経験値--------");
            SucssesBunus_Visible();
            yield return StartCoroutine(ExpUpFunc(M_Exp_EX));
            yield return new WaitForSeconds(0.5f);
            m_LvUpText.gameObject.SetActive(false);
        }


        // Skill animation is skipped entirely when the skill is already at maximum level.
        if (m_skillExp > 0 && !m_BaseUnitIcon.M_charaDATA.Is_Max_SKIL_LV())
        {
            Debug.Log("--------スキル アップ--------");
            TextReset();
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(SkillUpFunc(m_skillExp, (n) =>
            {
                m_skillExp = n;
            }));
            yield return new WaitForSeconds(0.5f);
            m_SkillUpText.gameObject.SetActive(false);

        }
        yield return null;

        // Advances the tutorial from UNIT_MIX_9 to UNIT_MIX_10 and keeps its message up for 2s.
        if (MenuTutorialControl.Instance.M_RevMasterTag == "UNIT_MIX_9")
        {
            IsTutorial = true;
            ScrollView_OFF();
            MenuTutorialControl.Instance.SetTutorial("UNIT_MIX_10");
            yield return new WaitForSeconds(2f);
            MenuTutorialControl.Instance.ViewOff();
        }
        //----------終了----------
        m_tach = false;
        // m_tach is cleared first so that an earlier skip tap does not count; the menu ends only
        // on a fresh tap.
        while (!m_tach)
        {
            yield return null;
        }
        Debug.Log("--------MenuEndFunc--------");
        MenuEndFunc();
        yield return null;
    }

    /// <summary>
    /// Plays one level span per iteration. The remainder comes back through LevelUpFunc's callback,
    /// or as the return value of LevelUpFunc_LastUpdate after a skip. The loop ends when the
    /// remainder goes negative, which LevelUpFunc_LastUpdate also forces with -1 at max level or
    /// zero input.
    /// </summary>
    private IEnumerator ExpUpFunc(int _Exp)
    {
        if (_Exp == 0)
        {
            yield break;
        }
        //----------経験値アニメ再生開始----------
        m_tach = false;
        while (_Exp >= 0)
        {
            //進化するスキルのidを替えた場合は、演出を挟む
            int _skillBefor = m_BaseUnitIcon.M_charaDATA.M_StanbySkillId_1;

            //スキップ押下で 最終状態まで 一気に引き上げる
            if (m_tach)
            {
                // Once skipped, each remaining level is applied instantly; the loop still runs
                // once per level so that skill changes are still caught.
                _Exp = LevelUpFunc_LastUpdate(_Exp);
            }
            else
            {
                //スキルが変わったら　スキルが変わる旨の演出を挟む
                yield return StartCoroutine(LevelUpFunc(_Exp, (n) =>
                {
                    _Exp = n;
                }));
            }

            // The standby skill id is captured before each step, so a skill that evolves or
            // appears during any level-up pauses for SSkillChangeFunc.
            if (_skillBefor != m_BaseUnitIcon.M_charaDATA.M_StanbySkillId_1)
            {
                yield return StartCoroutine(SSkillChangeFunc(_skillBefor));
            }
        }
        yield return null;
    }

    private void ExtraUpFunc(int _Extra_HP, int _Extra_ATK, int _Extra_SP)
    {
        //プラス値を加算
        m_BaseUnitIcon.M_charaDATA.AddExtra(_Extra_HP, _Extra_ATK, _Extra_SP);
        //フレームにベースユニット・プラス値・経験値を適用
        m_StetasFrame.AddExtra(_Extra_HP, _Extra_ATK, _Extra_SP);
        //SE再生
        SoundManager.Instance.Play(SoundPlayerType.Se, m_LvUpSE);
    }

    /// <summary>
    /// Bar values are taken before Exp_AddCalc is called. The start value is progress within the
    /// current level, and the end is the size of the level span. For example, with NowLV_Exp 200,
    /// NextLV_Exp 300, M_exp 250 and a gain of 30, the start is 50 and the end is 100. A negative
    /// remainder means no level-up, so the bar fills to 80; otherwise it fills to 100. At max
    /// level, the gain is forced to 0 and the bar is drawn full.
    /// </summary>
    private IEnumerator LevelUpFunc(int _exp, System.Action<int> _LoopFunc)
    {
        int _exp_before = m_BaseUnitIcon.M_charaDATA.M_exp - m_BaseUnitIcon.M_charaDATA.NowLV_Exp();

        int _NextLv_Exp = m_BaseUnitIcon.M_charaDATA.NextLV_Exp();
        int _NowLv_Exp = m_BaseUnitIcon.M_charaDATA.NowLV_Exp();
        if(m_BaseUnitIcon.M_charaDATA.Is_Max_LV())
        {
            _exp = 0;
        }

        //レベルアップ、現在経験の計算 残り経験値
        int _rimain = m_BaseUnitIcon.M_charaDATA.Exp_AddCalc(_exp);

        //次のレベルまでに必要な経験値
        int _next_exp = _NextLv_Exp - _NowLv_Exp;
        //現在の経験値
        int _exp_after = (_rimain < 0 ? _exp_before + _exp : (_next_exp));

        int _endExp = _NextLv_Exp - _NowLv_Exp;
        if (m_BaseUnitIcon.M_charaDATA.Is_Max_LV())
        {
            _exp_before = _endExp;
            _exp_after = _endExp;
        }

        // The remainder is handed back before the bar animates, so the caller's loop already holds
        // the next value.
        _exp = _rimain;
        _LoopFunc(_exp);

        //LvUPまで経験値を加算
        bool loop = false;

        // Runs the frame's bar coroutine and waits for its completion callback. If m_tach turns
        // true, it stops that coroutine and jumps the bar to its end value.
        var _Enumerator = m_StetasFrame.SetExp(_exp_before, _exp_after, _endExp, () =>
        {
            loop = true;
        });
        StartCoroutine(_Enumerator);
        while (!loop)
        {
            yield return null;
            if (m_tach == true)
            {

                StopCoroutine(_Enumerator);
                m_StetasFrame.SetExp_LastUpdate(_exp_after, _endExp);
                break;
            }
        }

        //レベルアップ演出
        if (_exp >= 0)
        {
            // Level-up feedback plays only when the remainder is zero or more, meaning a level
            // boundary was crossed.
            m_LvUpText.gameObject.SetActive(true);
            m_StetasFrame.LvUpEffect();
            SoundManager.Instance.Play(SoundPlayerType.Se, m_LvUpSE);
        }
    }

    /// <summary>
    /// An old id of 0 means the card had no standby skill, so the "appeared" message is used;
    /// otherwise, the old skill's name is looked up in the master sheet by id.
    /// </summary>
    private IEnumerator SSkillChangeFunc(int _skillBefor)
    {
        m_S_SkillObj.SetActive(true);

        //演出中にSスキルが発現した場合
        if (_skillBefor == 0)
        {
            m_S_SkillText.text = string.Format(Localization.Get("Mix_SKILL_UP_2"), m_BaseUnitIcon.M_charaDATA.M_StanbySkillId_1_Name);
        }
        //通常 進化
        else
        {
            m_S_SkillText.text = string.Format(Localization.Get("Mix_SKILL_UP_1"), DataLoader.GetMasterData<StandBySkillMaster>().sheets[0].list[_skillBefor].name, m_BaseUnitIcon.M_charaDATA.M_StanbySkillId_1_Name);
        }
        yield return new WaitForSeconds(0.5f);

        // While the tutorial overlay is open, its touch layer is turned off so the tap reaches
        // OnClickSkip, and it is restored after the tap.
        if (MenuTutorialControl.Instance.IsOpen)
        {
            MenuTutorialControl.Instance.IsTouchScrenActive = false;
        }


        // Clears any earlier tap so that the message stays up until a new tap.
        m_tach = false;
        while (!m_tach)
        {
            yield return null;
        }

        m_tach = false;

        if (MenuTutorialControl.Instance.IsOpen)
        {
            MenuTutorialControl.Instance.IsTouchScrenActive = true;
        }

        m_S_SkillObj.SetActive(false);
    }

    /// <summary>
    /// Mirrors LevelUpFunc for skill experience, but computes the bar values inside the loop for
    /// each skill level.
    /// </summary>
    private IEnumerator SkillUpFunc(int _skillExp, System.Action<int> _LoopFunc)
    {
        if (_skillExp == 0)
        {
            yield break;
        }

        while (_skillExp >= 0)
        {
            int _exp_before = m_BaseUnitIcon.M_charaDATA.M_Skill_Exp - m_BaseUnitIcon.M_charaDATA.NowSkillLV_Exp();
            int _endExp = m_BaseUnitIcon.M_charaDATA.NextSkillLV_Exp() - m_BaseUnitIcon.M_charaDATA.NowSkillLV_Exp();

            //レベルアップ、現在経験の計算
            int _rimain = m_BaseUnitIcon.M_charaDATA.SkillExp_AddCalc(_skillExp);

            int _next_Lv_Exp = m_BaseUnitIcon.M_charaDATA.NowSkillLV_Exp();
            //次のレベルまでに必要な経験値
            int _next_exp = m_BaseUnitIcon.M_charaDATA.NextSkillLV_Exp() - m_BaseUnitIcon.M_charaDATA.NowSkillLV_Exp();
            //現在の経験値
            int _exp_after = (_rimain < 0 ? _exp_before + _skillExp : (_next_exp));

            _skillExp = _rimain;
            _LoopFunc(_skillExp);


            //LvUPまで経験値を加算
            bool loop = false;
            StartCoroutine(m_StetasFrame.SetSkillExp(_exp_before, _exp_after, _endExp, () =>
            {
                loop = true;
            }));
            // Waits only for the frame's completion callback; m_tach is not checked here, so a
            // skip tap does not shorten skill bars.
            while (!loop)
            {
                yield return null;
            }

            //レベルアップ演出
            if (_skillExp >= 0)
            {
                m_SkillUpText.gameObject.SetActive(true);
                m_StetasFrame.SkillLvUpEffect(0);


                m_StetasFrame.setExpExpUpUpdate(_next_exp);

                SoundManager.Instance.Play(SoundPlayerType.Se, m_LvUpSE);
            }
            // Stops after the last span when no experience is left or the skill has reached its
            // maximum level; a negative remainder ends it through the loop condition.
            if (_skillExp == 0 || m_BaseUnitIcon.M_charaDATA.Is_Max_SKIL_LV())
            {
                yield break;
            }
        }
    }



    // 合成実行
    private void MenuEndFunc()
    {
        //合成賛成先処理
        KpiPreProcess(m_BaseUnitIcon.M_charaDATA);

        //合成元データを削除
        foreach (var _icon in m_MatIconList)
        {
            CommonDataManager.Instance.DecOneCardData(_icon.M_charaDATA);
        }
        
        //ベースユニットを更新
        M_SubMenu_DECK2_UnitMix1_Menu.SetBaseUnit(m_BaseUnitIcon);

        //ベースユニットを合成結果データに更新
        if (!IsTutorial)
        {
            // The locally animated card data is overwritten with the server's result, so the KPI
            // "after" values come from server data.
            var _data = NetworkManager.Instance.GetCmd<NwCmdUnitMix>();
            m_BaseUnitIcon.M_charaDATA.SetNetData(_data);

            //合成後KPI送信
            KpiPostProcess(m_BaseUnitIcon.M_charaDATA);
            CommonDataManager.Instance.m_UserData.m_GameMonney = _data.outParam._01;
        }
        //次のメニューへ
        M_MainMenu.MenuChange(m_NextSubMenu.gameObject);
    }

    /// <summary>
    /// Applies the plus values, both experience parts and the skill effect at once, with no waits
    /// between them.
    /// </summary>
    private IEnumerator StetasLastUpdate()
    {
        Debug.Log("StetasLastUpdate");
        m_StetasFrame.gameObject.SetActive(true);
        yield return null;
        Debug.Log("--------プラス値 加算--------");
        ExtraUpFunc_LastUpdate();

        Debug.Log("--------通常 経験値--------");
        LevelUpFunc_LastUpdate(M_Exp);


        Debug.Log("--------ボーナス 経験値--------");
        LevelUpFunc_LastUpdate(M_Exp_EX);
        
        Debug.Log("--------スキル アップ--------");
        SkillUpFunc_LastUpdate(m_skillExp);
    }


    // 途中スキップ用　// 最終状態に更新


    private void ExtraUpFunc_LastUpdate()
    {
        ExtraUpFunc(M_Extra_HP, M_Extra_ATK, M_Extra_SP);
    }

    /// <summary>
    /// Returns -1 to end ExpUpFunc's loop when nothing more can be applied; otherwise it behaves
    /// like LevelUpFunc, with the bar set directly to its end value.
    /// </summary>
    private int LevelUpFunc_LastUpdate(int _exp)
    {
        if (m_BaseUnitIcon.M_charaDATA.Is_Max_LV() || _exp == 0)
        {
            return -1; //強制終了
        }

        int _rimain = m_BaseUnitIcon.M_charaDATA.Exp_AddCalc(_exp);
        //次のレベルまでに必要な経験値
        int _next_exp = m_BaseUnitIcon.M_charaDATA.NextLV_Exp() - m_BaseUnitIcon.M_charaDATA.NowLV_Exp();
        //現在の経験値

        int _exp_after = (_rimain < 0 ? _exp : (_next_exp));
        int _endExp = m_BaseUnitIcon.M_charaDATA.NextLV_Exp() - m_BaseUnitIcon.M_charaDATA.NowLV_Exp();

        //LvUPまで経験値を加算
        m_StetasFrame.SetExp_LastUpdate(_exp_after, _endExp);

        _exp = _rimain;

        //レベルアップ演出
        if (_exp >= 0)
        {
            m_LvUpText.gameObject.SetActive(true);
            m_StetasFrame.LvUpEffect();
            SoundManager.Instance.Play(SoundPlayerType.Se, m_LvUpSE);
        }
        return _exp;
    }

    /// <summary>
    /// Only plays the frame's skill level-up effect with the given value; the card's skill
    /// experience is not changed here.
    /// </summary>
    private void SkillUpFunc_LastUpdate(int _skill)
    {
        //Sスキルレベルアップ演出　再生
        m_StetasFrame.SkillLvUpEffect(_skill);
    }




    #region KPI

    void KpiInitProcess(NwCmdUnitMix cmd)
    {
        //チュートリアルの場合は送信しない
        if (IsTutorial == true)
            return;

        // Cost is the difference between held currency and the server's new balance, so this must
        // run before PreProcess overwrites m_GameMonney with outParam._01.
        kpiobj = new CardPowerup();
        kpiobj.powerup_cost = CommonDataManager.Instance.m_UserData.m_GameMonney - cmd.outParam._01;
    }

    void KpiPreProcess(CommonDataManager.cls_OneCardData card)
    {
        //チュートリアルの場合は送信しない
        if (IsTutorial == true)
            return;

        // "Before" values are captured in MenuEndFunc ahead of SetNetData, so they still reflect
        // the locally animated card.
        kpiobj.base_card_id = card.m_CardMaster_ID;
        List<int> _used = new List<int>();
        foreach (var _icon in m_MatIconList)
        {
            _used.Add(_icon.M_CharaMasterID);
        }
        kpiobj.card_ids_used = new KpiVarchar(_used.ToArray());
        kpiobj.card_num_used = _used.Count;
        kpiobj.hp_bef = card.M_HP;
        kpiobj.atk_bef = card.M_ATK;
        kpiobj.mgi_bef = card.M_SP;
        kpiobj.card_xp_bef = card.NowLV_Exp();
        kpiobj.card_lv_bef = card.M_LV;
        kpiobj.skill_lv_bef = card.M_Skill_LV;
    }

    void KpiPostProcess(CommonDataManager.cls_OneCardData card)
    {
        //チュートリアルの場合は送信しない
        if (IsTutorial == true)
            return;

        // Read after SetNetData has applied the server's result; the event is sent only here,
        // outside the tutorial.
        kpiobj.hp_aft = card.M_HP;
        kpiobj.atk_aft = card.M_ATK;
        kpiobj.mgi_aft = card.M_SP;
        kpiobj.card_xp_aft = card.NowLV_Exp();
        kpiobj.card_lv_aft = card.M_LV;
        kpiobj.skill_lv_aft = card.M_Skill_LV;

        KpiSendWrapper.SendEvent(kpiobj);
    }
    #endregion
}
