/*
 * Two singleton detail panels fill labels and sprites from master data and then show themselves.
 * StetasMomonga does this for a momonga, reading its master row and its CommonDataManager data by
 * ID. StetasView does it for a character card, covering stats, level and experience bars, skills,
 * leader skill and a favorite toggle. Each panel opens through ExplanationActive, which is guarded
 * by IsOpen, and fills its fields in _ExplanationActive. Each closes through a coroutine that
 * hides the object, raises CloseEvent with the icon that opened it and clears IsOpen. StetasView
 * can first fetch a friend's card over the network, and on close it sends any favorite change to
 * the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public delegate void CloseEventFuncHandler( ListIcon2 icon );

public class StetasMomonga : SingletonMonoBehaviour<StetasMomonga> {

    public event CloseEventFuncHandler CloseEvent;

    public bool IsOpen{ get; set; }

    public bool IsFriend{ get; set; }

    public string m_UsedCarsID;

    [SerializeField] GameObject m_SkillDescription_SS;
    [SerializeField] GameObject m_SkillDescription_AS;

    [SerializeField] ListIconMomo m_ListIconMomo;
    [SerializeField] UILabel m_IDLabel;
    [SerializeField] UILabel m_TridLabel;
    [SerializeField] UILabel m_NameLabel;
    [SerializeField] UILabel m_TypeText;

    [SerializeField] UI2DSprite m_charaSprite;

    [SerializeField] DeckMomoList m_DeckMomoList;

    [SerializeField] UISprite m_SS_Type;
    [SerializeField] UILabel m_SS_Label;
    [SerializeField] UILabel m_SS_nextLvNum;
    [SerializeField] UILabel m_SS_nextName;
    [SerializeField] UILabel m_SS_Text;

    [SerializeField]
    private GameObject[] m_SS_Remain;
    [SerializeField] UIGrid m_SS_Grid;

    [SerializeField] UILabel m_P_SkillLabel;
    [SerializeField] UILabel m_P_SkillDescriptionLabel;
    [SerializeField] UILabel m_P_SkillLevelLabel;
    [SerializeField] UILabel m_P_SkillCntLabel;

    [SerializeField] UILabel m_L_SkillLabel;
    [SerializeField] UILabel m_L_SkillexpLabel;

    ListIcon2 M_BaseIcon;

    private void Awake()
    {
        // An empty handler is subscribed here, so CloseEvent always has at least one subscriber
        // and the plain CloseEvent(...) call on close does not hit a null delegate.
        CloseEvent += new CloseEventFuncHandler(
            delegate(ListIcon2 icon) { });
    }

    void Start()
    {
        // The panel starts hidden and closed, so the first ExplanationActive call passes the
        // IsOpen guard.
        SingletonMonoBehaviour<StetasMomonga>.Instance.IsOpen = false;
        this.gameObject.SetActive(false);
    }


    public void ExplanationActive(ListIconMomo icon, string userId = null)
    {
        // The panel ignores a second open request while one is already shown; IsOpen is cleared
        // only by the close coroutine.
        if( IsOpen ) return;

        _ExplanationActive(icon);
        // The deck list is loaded after _ExplanationActive and then has all its info overlays
        // switched off. These two calls run even if _ExplanationActive returned early.
        m_DeckMomoList.SetMomoData(icon.M_MomongaID);

        m_DeckMomoList.InfoOff_ALL();
    }

    private void _ExplanationActive(ListIconMomo icon)
    {
        M_BaseIcon    = icon;

        m_UsedCarsID  = icon.M_UsedNo;


        MomongaMaster Mon_master = DataLoader.GetMasterData<MomongaMaster>();
        MomongaMaster.Param e_param = 
            Mon_master.sheets[0].list.Find( n => n.MomongaId == icon.M_MomongaID );
        CommonDataManager.cls_Data_Momonga m_Data_Momonga =
            SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(icon.M_MomongaID);
        // If either the master row or the runtime data is missing, the method returns before
        // activating the panel, so IsOpen stays false.
        if (e_param == null || m_Data_Momonga == null) return;

        LHDebug.Log("m_Data_Momonga.M_MomongaId : " + m_Data_Momonga.M_MomongaId + " e_param.unitTexName : " + e_param.unitTexName);
        Sprite Mon_Sprite = ResourceManager.LoadSprite(e_param.UnitFullPath);
        Debug.Log("M_charaDATA.M_EnemyTexName " + e_param.UnitFullPath);
        m_charaSprite.nextSprite = Mon_Sprite;
        // Sizes the sprite widget to the loaded texture's own pixel size.
        m_charaSprite.SetDimensions(Mon_Sprite.texture.width, Mon_Sprite.texture.height);
        m_ListIconMomo.SetMomongaId(m_Data_Momonga);

        m_IDLabel  .text = string.Format(Localization.Get("Detail_ID"), e_param.MomongaId.ToString());
        m_NameLabel.text = e_param.name;
        m_TridLabel.text = e_param.GetDetailTrideName();
        m_TypeText .text = e_param.GetDetailTypeName();

        m_SS_Type .spriteName = m_Data_Momonga.M_SSkill_TypeDetileSpriteName;
        m_SS_Label.text = m_Data_Momonga.M_S_Skill_Data.name;


        int nextID = m_Data_Momonga.M_S_SKILL_NEXT_ID;

        // A next-skill ID of 0 means there is no further standby skill level, so localized
        // placeholder texts replace the percent and name.
        if (nextID == 0)
        {
            m_SS_nextLvNum.text = string.Format(Localization.Get("Detail_S_S_NextNon1"));
            m_SS_nextName .text = string.Format(Localization.Get("Detail_S_S_NextNon2"));
        }
        else
        {
            m_SS_nextLvNum.text = m_Data_Momonga.M_S_SKILL_NEXT_Parcent.ToString();
            m_SS_nextName .text = m_Data_Momonga.M_S_Skill_Data_NEXT.name;
        }
        m_SS_Text.text = m_Data_Momonga.M_S_Skill_Data.effectDescription;

        // All remain markers are hidden first, then the first min(remain, marker count) are shown.
        // For example, a remain of 2 with 5 markers shows markers 0 and 1, and a remain of 9 with
        // 5 markers shows all five.
        foreach (GameObject retv in m_SS_Remain)
        {
            retv.SetActive(false);
        }
        for (int i = 0, ie = Mathf.Min(m_Data_Momonga.M_S_SKILL_Remain, m_SS_Remain.Length); i < ie; i++)
        {
            m_SS_Remain[i].SetActive(true);
        }

        // The grid is repositioned after the visibility changes so its children are laid out
        // again.
        m_SS_Grid.Reposition();
        m_P_SkillLabel.text = m_Data_Momonga.M_A_Skill_Data.name;

        // An active-skill ID of 0 shows the localized maximum texts instead of a level and count.
        if (m_Data_Momonga.M_A_Skill_Data.id == 0)
        {
            m_P_SkillLevelLabel.text = string.Format(Localization.Get("Detail_Skill_LV_Max"));
            m_P_SkillCntLabel.text = string.Format(Localization.Get("Detail_Skill_cnt_Max"));
        }
        else if (icon.M_charaDATA.M_Skill_LV >= icon.M_charaDATA.M_skill_MaxLV)
        {
            m_P_SkillLevelLabel.text = string.Format(Localization.Get("Detail_Skill_LV"), m_Data_Momonga.M_A_SKILL_Lv);
            m_P_SkillCntLabel.text = string.Format(Localization.Get("Detail_Skill_cnt"), m_Data_Momonga.M_A_Skill_Count);
        }
        else
        {
            m_P_SkillLevelLabel.text = string.Format(Localization.Get("Detail_Skill_LV"), m_Data_Momonga.M_A_SKILL_Lv);
            m_P_SkillCntLabel.text = string.Format(Localization.Get("Detail_Skill_cnt"), m_Data_Momonga.M_A_Skill_Count);
        }
        m_P_SkillDescriptionLabel.text = m_Data_Momonga.M_A_Skill_Data.explanation;

        // The panel is moved to the world origin before it is shown. Both description popups start
        // closed, and IsOpen is set only on this fully filled path.
        this.gameObject.transform.position = new Vector3();
        this.gameObject.SetActive(true);
        Skill_A_DescriptionOff();
        Skill_S_DescriptionOff();
        IsOpen = true;
    }

    public void ExplanationNegative()
    {
        // Closing runs as a coroutine to match StetasView's close path; here it finishes within
        // the same call up to its single yield.
        StartCoroutine(ExplanationNegativeWait());
    }
	private IEnumerator ExplanationNegativeWait()
    {
        this.gameObject.SetActive(false);

        // Subscribers receive the icon that opened the panel, stored in M_BaseIcon.
        CloseEvent(M_BaseIcon);
        IsOpen = false;

        yield return null;
    }

    //以下詳細説明処理
    public void Skill_S_DescriptionOn()
    {
        m_SkillDescription_SS.SetActive(true);
    }
    public void Skill_S_DescriptionOff()
    {
        m_SkillDescription_SS.SetActive(false);
    }
    public void Skill_A_DescriptionOn()
    {
        m_SkillDescription_AS.SetActive(true);
    }
    public void Skill_A_DescriptionOff()
    {
        m_SkillDescription_AS.SetActive(false);
    }

    private void connectUnitDetail( ListIconMomo icon, string userId )
    {
        UnitNetWork connect = new UnitNetWork();
        // A loading effect covers the request. It is ended in the callback whether the request
        // succeeds or fails.
        SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
        if (icon.M_UsedNo == null)
        {
            LHDebug.LogWarning("aaaaaaaaaaaaaaaaaaaa");
        }
        // On success, the fetched detail card replaces the icon's character data before the panel
        // is filled from it. On error, only the loading effect is ended and the panel stays
        // closed.
        connect.StartNwCmd_CmdUnitDetail( icon.M_UsedNo, userId, ( NetworkManager.Result result ) => {

            SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
            if (result.Error == NetworkError.NoError) {
                icon.M_charaDATA = connect.GetDetailCard;

                _ExplanationActive(icon);
            } else {
            }
        });
    }
}

public class StetasView : SingletonMonoBehaviour<StetasView> {

    public event CloseEventFuncHandler CloseEvent;

    /// <summary>
    /// Read-only access to the favorite button object that FavoriteCheckOn/Off and the not-owned
    /// case show or hide.
    /// </summary>
    public GameObject M_Favorite{
        get{ return m_Favorite; }
    }

    public bool IsOpen{ get; set; }

    public bool IsFriend{ get; set; }

    /// <summary>
    /// The used-card ID of the shown icon, used as the key for every favorite read and write in
    /// CommonDataManager.
    /// </summary>
    public string m_UsedCarsID;

    [SerializeField] GameObject m_SkillDescription_SS;
    [SerializeField] GameObject m_SkillDescription_AS;
    [SerializeField] ListIcon2 m_ListIcon;
    [SerializeField] UILabel m_IDLabel;
    [SerializeField] UILabel m_TridLabel;
    [SerializeField] UILabel m_NameLabel;
    [SerializeField] UILabel m_CostLabel;
    [SerializeField] UILabel m_TypeText;
    [SerializeField] GameObject m_Favorite;
    [SerializeField] UISprite m_FavoriteCheck;
    /// <summary>
    /// The favorite state recorded when the panel opened; ExplanationNegativeWait compares it with
    /// the current state to decide whether to send an update.
    /// </summary>
    [SerializeField] bool m_FavoriteMem;

    [SerializeField] UI2DSprite m_charaSprite;

    [SerializeField] UILabel m_LevelNum;
    [SerializeField] UILabel m_LevelMax;
    [SerializeField] UILabel m_ExpLabel;
    [SerializeField] UISprite m_ExpBar;

    [SerializeField] UILabel m_HP_Label;
    [SerializeField] GameObject m_HPu_Label;
    [SerializeField] UILabel m_HPex_Label;
    [SerializeField] UILabel m_ATK_Label;
    [SerializeField] GameObject m_ATKu_Label;
    [SerializeField] UILabel m_ATKex_Label;
    [SerializeField] UILabel m_SP_Label;
    [SerializeField] GameObject m_SPu_Label;
    [SerializeField] UILabel m_SPex_Label;
    [SerializeField] UILabel m_EX_Label;

    [SerializeField] UISprite m_SS_Type;
    [SerializeField] UISprite m_SS_Multi;
    [SerializeField] UILabel m_SS_Label;
    [SerializeField] UILabel m_SS_NextLv;
    [SerializeField] UILabel m_SS_NextText;
    [SerializeField] UILabel m_SS_Text;
    [SerializeField] UILabel m_SS_Text_multi;

    [SerializeField] GameObject[] m_SS_Remain;
    [SerializeField] UIGrid m_SS_Grid;
    [SerializeField] UISprite m_PS_Multi;
    [SerializeField] UILabel m_P_SkillLabel;
    [SerializeField] UILabel m_P_SkillDescriptionLabel;
    [SerializeField] UILabel m_P_SkillDescriptionLabel_multi;
    [SerializeField] UILabel m_P_SkillLevelLabel;
    [SerializeField] UILabel m_P_SkillBarLabel;
    [SerializeField] UISprite m_P_SkillBar;
    [SerializeField] UILabel m_P_SkillCntLabel;
    [SerializeField] UISprite m_LS_Multi;
    [SerializeField] UILabel m_L_SkillLabel;
    [SerializeField] UILabel m_L_SkillexpLabel;

    [SerializeField] GameObject m_BG;

    /// <summary>
    /// The icon that opened the panel. It is passed to CloseEvent, updated by the favorite setters
    /// and read repeatedly by ExLabelChange.
    /// </summary>
    ListIcon2 M_BaseIcon;

    private void Awake()
    {
        CloseEvent += new CloseEventFuncHandler(
            delegate(ListIcon2 icon) { });
    }

    void Start()
    {
        this.IsOpen = false;
        this.gameObject.SetActive(false);
    }


    public void ExplanationActive( ListIcon2 icon, string userId = null )
    {

        // BeClose is reset on every open request that gets past the IsOpen guard, including one
        // the tutorial check then rejects.
        if( IsOpen ) return;

        BeClose = false;

        // While a MenuTutorialControl instance exists and its object is active, the panel does not
        // open.
        if ( (SingletonMonoBehaviour<MenuTutorialControl>.Instance != null) &&
            (SingletonMonoBehaviour<MenuTutorialControl>.Instance.gameObject.GetActive() == true ) ) {
            return;
        }

        // For a friend's card the panel opens only later, in the network callback. Until then
        // IsOpen stays false.
        if( IsFriend ){
            connectUnitDetail( icon, userId );
        }else{
            _ExplanationActive(icon);
        }
    }

    private void _ExplanationActive(ListIcon2 icon)
    {
        M_BaseIcon = icon;

        m_UsedCarsID = icon.M_UsedNo;

        // The background is switched on before the master-data check below.
        IsBGEnable = true;

        //　キャラボタンのデータから、キャラ詳細用のキャラマスターデータを取得
		CharaMaster charaMaster = DataLoader.GetMasterData<CharaMaster>();
        // The method stops when the master ID is not positive or is not below the sheet's row
        // count. With 10 rows, IDs 1 through 9 pass.
        if ( icon.M_CharaMasterID <= 0 || charaMaster.sheets[0].list.Count <= icon.M_CharaMasterID ) return;
        CharaMaster.Param e_param
			= charaMaster.sheets[0].list.Find( n => n.id == icon.M_CharaMasterID );
		
        Sprite sprite = null;
        // The portrait comes from an asset bundle when the network config allows bundles, and from
        // Resources otherwise.
        if( SingletonMonoBehaviour<NetworkManager>.Instance.Config.IsAvailableAB )
        {
            sprite = AssetBundleHelper.Instance.LoadCommonUnitIllust<Sprite>( icon.M_charaDATA.M_EnemyTexName );
        }
        else
        {
            sprite = ResourceManager.LoadSprite( icon.M_charaDATA.M_EnemyTexName );
        }
        Debug.Log("M_charaDATA.M_EnemyTexName " + icon.M_charaDATA.M_EnemyTexName);
        m_charaSprite.nextSprite = sprite;
        m_charaSprite.SetDimensions(sprite.texture.width, sprite.texture.height);

        // 右上パネル群を初期化

        m_ListIcon.SetCharaParam_Card( 0, icon.M_charaDATA, icon.M_UsedNo );
        m_ListIcon.Info_OFF();
        m_ListIcon.NEW_Off();

        m_IDLabel  .text = string.Format(Localization.Get("Detail_ID"), e_param.id.ToString());
        m_NameLabel.text = e_param.name;
        m_CostLabel.text = string.Format(Localization.Get("Detail_COST"), e_param.cost.ToString());
        m_TridLabel.text = e_param.GetDetailTrideName();
        m_TypeText .text = e_param.GetDetailTypeName();

        // オキニ入り
        if( SingletonMonoBehaviour<CommonDataManager>.Instance.IsUsedCardData( m_UsedCarsID ) )
        {
            m_FavoriteMem = SingletonMonoBehaviour<CommonDataManager>.Instance.GetFavoriteCheck( m_UsedCarsID );
            if( m_FavoriteMem )
            {
                    // FavoriteCheckOn and FavoriteCheckOff also write the state back to
                    // CommonDataManager and the base icon; here they write the value just read.
                    FavoriteCheckOn();

            }else
            {
                    FavoriteCheckOff();
            }
        }else{
            m_Favorite.SetActive( false );
            m_FavoriteMem = false;
        }

        //　キャラレベリング
        m_HP_Label.text = string.Format(Localization.Get("Detail_NUM"), icon.M_charaDATA.M_HP);

        m_HPu_Label.gameObject.SetActive(true);
        // When the extension count is 0, the zero format is used with 0; otherwise the extension
        // value is shown. ExLabelChange later keeps rewriting these labels.
        m_HPex_Label.text = icon.M_charaDATA.M_ext_HP_cnt == 0 ?
                            string.Format(Localization.Get("Detail_EX_Zero"), 0) :
                            string.Format(Localization.Get("Detail_EX_Num"), icon.M_charaDATA.M_HP_EXT);

        m_ATK_Label.text = string.Format(Localization.Get("Detail_NUM"), icon.M_charaDATA.M_ATK);

        m_ATKu_Label.gameObject.SetActive(true);
        m_ATKex_Label.text = icon.M_charaDATA.M_ext_HP_cnt == 0 ?
                            string.Format(Localization.Get("Detail_EX_Zero"), 0) :
                            string.Format(Localization.Get("Detail_EX_Num"), icon.M_charaDATA.M_ATK_EXT);

        m_SP_Label.text = string.Format(Localization.Get("Detail_NUM"), icon.M_charaDATA.M_SP);

        m_SPu_Label.gameObject.SetActive(true);
        

        m_SPex_Label.text = icon.M_charaDATA.M_ext_HP_cnt == 0 ?
                            string.Format(Localization.Get("Detail_EX_Zero"), 0) :
                            string.Format(Localization.Get("Detail_EX_Num"), icon.M_charaDATA.M_SP_EXT);

        // Formats the total extension count with 100 as the second argument.
        m_EX_Label.text = string.Format(Localization.Get("Detail_EXT_NUM"), icon.M_charaDATA.M_extTotalCnt, 100);

        // The MAX level format is chosen once the level reaches the card's max level.
        string lv_local = Localization.Get(
            icon.M_charaDATA.M_LV >= icon.M_charaDATA.M_MaxLV ? "Detail_LV_MAX" : "Detail_LV"
        );

        m_LevelNum.text = string.Format(lv_local, icon.M_charaDATA.M_LV);
        m_LevelMax.text = string.Format(Localization.Get("Detail_LV"), icon.M_charaDATA.M_MaxLV);

		// Experience needed for the next level, looked up by card master ID and current level; a
		// result of 0 is treated like max level.
		int next = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterNextEXp( icon.M_charaDATA.m_CardMaster_ID, icon.M_charaDATA.M_LV );

        // At max level, or when no next-level experience exists, the label shows the max text and
        // the bar is empty.
        if (icon.M_charaDATA.M_LV >= icon.M_CHARA_maxLv || next == 0)
        {
            m_ExpLabel.text = string.Format(Localization.Get("Detail_LV_UP_MAX"));
            m_ExpBar.fillAmount = 0.0f;
        }
        else
        {
            m_ExpLabel.text = string.Format(Localization.Get("Detail_LV_UP"), icon.M_charaDATA.NextLV_Remaining());

			// The bar shows progress inside the current level. For example, if the level starts at
			// 100 exp, the next starts at 250 and the card has 160, the fill is 60 / 150 = 0.4.
			int exp_now = ( icon.M_charaDATA.M_exp - icon.M_charaDATA.NowLV_Exp() );
			int exp_next = ( icon.M_charaDATA.NextLV_Exp() - icon.M_charaDATA.NowLV_Exp() );

            m_ExpBar.fillAmount = (float)exp_now/ (float)exp_next;
        }
        // スタンバイスキル
        m_SS_Type.spriteName = icon.M_charaDATA.M_SSkill_TypeDetileSpriteName;
        m_SS_Multi.gameObject.SetActive(true);


        m_SS_Label.text = icon.M_charaDATA.M_StanbySkillId_1_Name;

        // A next level of 0 means no further standby skill level, so the localized placeholder
        // texts are shown.
        if (icon.M_charaDATA.M_StanbySkillId_1_NextLV == 0)
        {
            m_SS_NextLv.text    = string.Format(Localization.Get("Detail_S_S_NextNon1"));
            m_SS_NextText.text  = string.Format(Localization.Get("Detail_S_S_NextNon2"));
        }
        else
        {
            m_SS_NextLv.text = string.Format(Localization.Get("Detail_S_S_Next1"), icon.M_charaDATA.M_StanbySkillId_1_NextLV.ToString());
            m_SS_NextText.text = string.Format(Localization.Get("Detail_S_S_Next1"), icon.M_charaDATA.M_StanbySkillId_1_NextName);
        }

        m_SS_Text.text = icon.M_charaDATA.M_StanbySkillId_1_Description;
        m_SS_Text_multi.text = icon.M_charaDATA.M_StanbySkillId_1_Description;

        // The markers are reset, then the first NotGetCnt of them are shown before the grid
        // re-lays them out.
        foreach (GameObject o in m_SS_Remain)
        {
            o.SetActive(false);
        }
        for (int i = 0; i < icon.M_charaDATA.M_StanbySkillId_1_NotGetCnt; i++)
        {
            m_SS_Remain[i].SetActive(true);
        }
        m_SS_Grid.Reposition();


        // アクティブスキル
        SkillMaster skillMaster = DataLoader.GetMasterData<SkillMaster>();
        // The active skill is found by matching the character master's id_activeSkill against
        // skill IDs.
        SkillMaster.Param a_param = skillMaster.sheets[0].list.Find(n => n.id == e_param.id_activeSkill);

        m_PS_Multi.gameObject.SetActive(true);

		m_P_SkillLabel.text = a_param.name;
        // There are three cases. Skill ID 0 shows the max texts with no level. At max skill level,
        // the level and count are shown with the max bar text. Otherwise the bar shows progress
        // toward the next skill level.
        if ( a_param.id == 0 ) {
            m_P_SkillLevelLabel.text        = string.Format(Localization.Get("Detail_Skill_LV_Max"));
            m_P_SkillCntLabel  .text        = string.Format(Localization.Get("Detail_Skill_cnt_Max"));
			m_P_SkillBarLabel.text          = string.Format(Localization.Get("Detail_Skill_LV_UP_Max"));
			m_P_SkillBar.fillAmount         = 0.0f;
        } else if ( icon.M_charaDATA.M_Skill_LV >= icon.M_charaDATA.M_skill_MaxLV ) {
            m_P_SkillLevelLabel.text        = string.Format(Localization.Get("Detail_Skill_LV"),  icon.M_charaDATA.M_Skill_LV);
            m_P_SkillCntLabel  .text        = string.Format(Localization.Get("Detail_Skill_cnt"), icon.M_charaDATA.M_Skill_Cnt);
			m_P_SkillBarLabel.text          = string.Format(Localization.Get("Detail_Skill_LV_UP_Max"));
			m_P_SkillBar.fillAmount         = 0.0f;
        } else { 
            m_P_SkillLevelLabel.text        = string.Format(Localization.Get("Detail_Skill_LV"),  icon.M_charaDATA.M_Skill_LV);
            m_P_SkillCntLabel.text  = string.Format(Localization.Get("Detail_Skill_cnt"), icon.M_charaDATA.M_Skill_Cnt);
			m_P_SkillBarLabel.text          = string.Format(Localization.Get("Detail_Skill_LV_UP"), icon.M_charaDATA.NextSkillLV_Remaining());

			// Same arithmetic as the level bar. For example, 30 exp into a level span of 120 gives
			// a fill of 0.25.
			int skill_exp_now	= ( icon.M_charaDATA.M_Skill_Exp - icon.M_charaDATA.NowSkillLV_Exp() );
			int skill_exp_next	= ( icon.M_charaDATA.NextSkillLV_Exp() - icon.M_charaDATA.NowSkillLV_Exp() );

			m_P_SkillBar.fillAmount         = (float)skill_exp_now/ (float)skill_exp_next;
        }
        m_P_SkillDescriptionLabel.text = a_param.explanation;

        m_P_SkillDescriptionLabel_multi.text = Localization.Get("Detail_P_Skill_Description_multi");

		// リーダースキル
		LeaderSkillMaster leaderMaster = DataLoader.GetMasterData<LeaderSkillMaster>();
		// The leader skill row is taken by list index id_leaderSkill, not found by matching an ID
		// field.
		LeaderSkillMaster.Param l_param = leaderMaster.sheets[0].list[e_param.id_leaderSkill];

        m_LS_Multi.gameObject.SetActive( true );

        m_L_SkillLabel.text = l_param.name;
        m_L_SkillexpLabel.text = l_param.explanation;

        this.gameObject.transform.position = new Vector3();
        this.gameObject.SetActive(true);
        // ExLabelChange starts only after the object is active, because Unity cannot start a
        // coroutine on an inactive GameObject. Deactivating the object on close stops it again.
        StartCoroutine( ExLabelChange() );
        Skill_A_DescriptionOff();
        Skill_S_DescriptionOff();
        IsOpen = true;

    }

    public void ExplanationNegative()
    {
        StartCoroutine(ExplanationNegativeWait());
    }
    public void ExplanationNegative_Result()
    {
        // This close path works only after something outside has set BeClose to true since the
        // last open.
        if( BeClose == false ) return;
        StartCoroutine(ExplanationNegativeWait());
    }
	private IEnumerator ExplanationNegativeWait()
    {
        // If the favorite state changed while the panel was open, the new state is sent to the
        // server. A loading effect and a 0.5 s wait come first. Closing then continues without
        // waiting for the response.
        bool _favoriteNow = SingletonMonoBehaviour<CommonDataManager>.Instance.GetFavoriteCheck( m_UsedCarsID );
        if( m_FavoriteMem != _favoriteNow )
        {
            UnitNetWork _UnitNetconnect = new UnitNetWork();
            SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
            yield return new WaitForSeconds(0.5f);
            _UnitNetconnect.StartNwCmd_UnitFavorite( M_BaseIcon.M_UsedNo, _favoriteNow, ( NetworkManager.Result result ) => {

                SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();

                if (result.Error == NetworkError.NoError) {
                    return;
                } else {
                }
            });
        }

        // Hiding the object stops this component's coroutines, including the ExLabelChange loop.
        this.gameObject.SetActive(false);

        CloseEvent(M_BaseIcon);
        IsOpen = false;

        yield return null;
    }

    public void FavoriteCheckToggle(){
        // The toggle flips the state stored in CommonDataManager, not m_FavoriteMem, so repeated
        // taps alternate. The server is contacted only on close.
        if( SingletonMonoBehaviour<CommonDataManager>.Instance.GetFavoriteCheck( m_UsedCarsID ) )
        {
                FavoriteCheckOff();

        }else{
                FavoriteCheckOn();

        }
    }

    /// <summary>
    /// Marks the card as favorite in three places: CommonDataManager, the base icon and the fully
    /// opaque check sprite.
    /// </summary>
    private void FavoriteCheckOn()
    {
        m_Favorite.SetActive( true );
        SingletonMonoBehaviour<CommonDataManager>.Instance.SetFavoriteCheck( m_UsedCarsID, true );
        M_BaseIcon.FavoriteCheck = true;
        m_FavoriteCheck.alpha = 1.0f;
                                
    }
    /// <summary>
    /// Clears the favorite in CommonDataManager and on the base icon. The button stays visible and
    /// the check sprite drops to alpha 0.01.
    /// </summary>
    public void FavoriteCheckOff()
    {
        m_Favorite.SetActive( true );
        SingletonMonoBehaviour<CommonDataManager>.Instance.SetFavoriteCheck( m_UsedCarsID, false );
        M_BaseIcon.FavoriteCheck = false;
        m_FavoriteCheck.alpha = 0.01f;

    }

    //以下詳細説明処理
    public void Skill_S_DescriptionOn()
    {
        m_SkillDescription_SS.SetActive( true );
    }
    public void Skill_S_DescriptionOff()
    {
        m_SkillDescription_SS.SetActive( false );
    }
    public void Skill_A_DescriptionOn()
    {
        m_SkillDescription_AS.SetActive( true );
    }
    public void Skill_A_DescriptionOff()
    {
        m_SkillDescription_AS.SetActive( false );
    }

    public bool IsBGEnable{
        // Write-only; setting it shows or hides the background object.
        set{ m_BG.SetActive( value ); }
    }

    /// <summary>
    /// Gate for ExplanationNegative_Result. It is cleared on each open and set from outside.
    /// </summary>
    public bool BeClose{ get; set; }

    

    /// <summary>
    /// An endless loop that waits until a base icon exists, then repeats a two-phase cycle. For 2 s
    /// it shows the up markers with extension values, or the zero text for a zero count. For the
    /// next 2 s it hides the markers and shows each extension count through the zero format. It
    /// ends only when the coroutine is stopped.
    /// </summary>
    private IEnumerator ExLabelChange()
    {
        while( true ){
            while( M_BaseIcon == null ){
                yield return null;
            }
            m_HPu_Label.gameObject.SetActive(true);
            m_HPex_Label.text = M_BaseIcon.M_charaDATA.M_ext_HP_cnt == 0 ?
                    string.Format(Localization.Get("Detail_EX_Zero"), 0) : 
                    string.Format(Localization.Get("Detail_EX_Num"), M_BaseIcon.M_charaDATA.M_HP_EXT);

            m_ATKu_Label.gameObject.SetActive(true);
            m_ATKex_Label.text = M_BaseIcon.M_charaDATA.M_ext_ATK_cnt == 0 ?
                    string.Format(Localization.Get("Detail_EX_Zero"), 0) : 
                    string.Format(Localization.Get("Detail_EX_Num"), M_BaseIcon.M_charaDATA.M_ATK_EXT);

            m_SPu_Label.gameObject.SetActive(true);
            m_SPex_Label.text = M_BaseIcon.M_charaDATA.M_ext_SP_cnt == 0 ?
                    string.Format(Localization.Get("Detail_EX_Zero"), 0) : 
                    string.Format(Localization.Get("Detail_EX_Num"), M_BaseIcon.M_charaDATA.M_SP_EXT);

            yield return new WaitForSeconds(2.0f);
            m_HPu_Label.gameObject.SetActive(false);
            m_ATKu_Label.gameObject.SetActive(false);
            m_SPu_Label.gameObject.SetActive(false);

            
            m_HPex_Label.text = string.Format(Localization.Get("Detail_EX_Zero"), M_BaseIcon.M_charaDATA.M_ext_HP_cnt);
            m_ATKex_Label.text = string.Format(Localization.Get("Detail_EX_Zero"), M_BaseIcon.M_charaDATA.M_ext_ATK_cnt);
            m_SPex_Label.text = string.Format(Localization.Get("Detail_EX_Zero"), M_BaseIcon.M_charaDATA.M_ext_SP_cnt);


            yield return new WaitForSeconds(2.0f);
        }
    }
    private void connectUnitDetail( ListIcon2 icon, string userId )
    {
        UnitNetWork connect = new UnitNetWork();
        // Same flow as StetasMomonga.connectUnitDetail. On success the fetched card replaces the
        // icon's data and the panel is filled and opened; on error only the loading effect ends.
        SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect();
        if (icon.M_UsedNo == null)
        {
            LHDebug.LogWarning("aaaaaaaaaaaaaaaaaaaa");
        }
        connect.StartNwCmd_CmdUnitDetail( icon.M_UsedNo, userId, ( NetworkManager.Result result ) => {

            SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect();
            if (result.Error == NetworkError.NoError) {
                icon.M_charaDATA = connect.GetDetailCard;

                _ExplanationActive(icon);
            } else {
            }
        });
    }
}
