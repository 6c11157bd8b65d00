/*
 * Keeps the player's client-side game state in one singleton component: profile and stamina,
 * rental friends, owned units, five decks, stage data from the server, sort and menu settings, and
 * the Momonga records. Awake prepares system data, the stage selection and the Momonga list from
 * master data. SetData_NetWorkUpdate then copies the startup payload into these objects, and it
 * adds owned units before it builds the decks, because deck totals look those units up again.
 * Decks refer to units by unique-number strings: a seven-entry slot array holds five own units
 * plus two friend markers, and a thirteen-entry field array holds slot indices into it. Most
 * lookups end in m_AllItemData.GetOneCardData, which returns a placeholder card for "0" and the
 * selected friend's card for any unknown number, so callers rarely get null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text.RegularExpressions;
using CybeVex;


/// <summary>
/// The data classes further down are nested inside this class, so they use its constants, such as
/// EXT_MAX_CNT, MAX_MONEY and the PlayerPrefs keys, without qualification, and they reach the live
/// object through SingletonMonoBehaviour&lt;CommonDataManager&gt;.Instance.
/// </summary>
[Serializable]
public class CommonDataManager : SingletonMonoBehaviour<CommonDataManager>
{
	/// <summary>
	/// Exposed to cards through cls_OneCardData.GET_POW_MAX.
	/// </summary>
	public const int POW_MAX = 99999; 
    /// <summary>
    /// Used in three ways: the cap on a unit's summed HP, ATK and SP extension counts
    /// (M_extTotalMargin is 100 minus that sum), the multiplier in GetCharacterNextEXp, and the
    /// percent scale in the Momonga level percentages.
    /// </summary>
    public const int EXT_MAX_CNT = 100;
    /// <summary>
    /// Marks a slot that is not set; GetUseNo_5cards turns it into "0", and Get5CardsPos returns it
    /// when a unique number is not in the deck.
    /// </summary>
    public const int NO_SET = -1;
    public const int PartnerID_R = 41;
    public const int PartnerID_G = 127;
    public const int PartnerID_B = 84;
	/// <summary>
	/// Number of own-unit slots in a deck; index 5 is where the friend entry starts.
	/// SetData_NetWorkUpdate also passes it to cls_AllItemData.Init as the number of decks to
	/// create, so five decks exist afterwards.
	/// </summary>
	public	const	int		M_OWNED_5CARD		= 5 ;
	/// <summary>
	/// Reads a static that stays 0 until Awake sets it to 5, so GetUseNo_5cards_AllDeck visits no
	/// deck if it runs before Awake.
	/// </summary>
	public static int M_OWNED_5DECK_MAX
    {
        get { return m_OWNED_5DECK_MAX; }
    }
    /// <summary>
    /// Reads the unit-ownership cap that SetData_NetWorkUpdate copies from the server payload; it
    /// is 0 before that call.
    /// </summary>
    public static int M_OWNED_CARD_USE_MAX
    {
        get { return m_OWNED_CARD_USE_MAX; }
    }
    private static int M_OWNED_6CARD_MAX
    {
        get { return 6; }
    }
    /// <summary>
    /// Length of each deck's field array. GetMultiOpenClearStage also uses this value as the stage
    /// number to look for.
    /// </summary>
    public		const	int		M_OWNED_13CARD_MAX	= 13;



    public const int M_SKILL_CHARGE_NO_MIN = 1;
    public const int M_SKILL_CHARGE_NO_MAX = 12;

    /// <summary>
    /// Also the player level at which IsOpenBtn_Deck0Btn_Mix2_1 returns true.
    /// </summary>
    public const int MIX_SELECT_MAX = 10;
    public const int EVOL_SELECT_MAX = 5;

    //利き手
    public	const	string	Key_PlayerPrefsHandSetting	= "Setting_Hand_LeftRight" ;

    /// <summary>
    /// PlayerPrefs keys read and written by the cls_SysmteData properties for BGM volume, SE
    /// volume, fast-forward mode and the tutorial helper.
    /// </summary>
    const string KEY_PLPFS_BGM_VOLUME = "PlayerPrefsSoundBGMVolumeSettingKey";
    const string KEY_PLPFS_SE_VOLUME = "PlayerPrefsSoundSEVolumeSettingKey";
    const string KEY_PLPFS_FASTFORWARD_MODE= "PlayerPrefsFastForwardModeKey";
    const string KEY_PLPFS_TUTORIAL_HELPER= "jp.co.belvotia.kazetora.TutorialHelper";

	/// <summary>
	/// Set by SetData_NetWorkUpdate from the network manager's display id with the "ID:" prefix
	/// removed.
	/// </summary>
	public string m_UserID;
	public	cls_UserData			m_UserData;
	public	cls_FriendData			m_FriendData;
    /// <summary>
    /// Created here; SetData_NetWorkUpdate calls its Init, which replaces its unit list and deck
    /// list with fresh ones.
    /// </summary>
    public cls_AllItemData m_AllItemData = new cls_AllItemData();
    public cls_StageData m_StageData;


    public static  string[]					test_regist_date_str = {
                                                                    "2014/12/08 19:10:20"
                                                                    , "2014/11/05 20:30:00"
                                                                    , "2014/11/20 09:10:25"
                                                                    , "2014/12/20 12:30:52"
                                                                    };

    /// <summary>
    /// Its Init runs in Awake. Besides the sound and menu settings it holds the per-point extension
    /// rates used by EXT_RATE_HP, EXT_RATE_ATK and EXT_RATE_SP.
    /// </summary>
    public cls_SysmteData m_SystemData;

    /// <summary>
    /// Private; other code reaches it through GetMomongaData and the Momonga properties.
    /// MomongaInit fills it in Awake, and SetData_NetWorkUpdate then writes server values into the
    /// records it created.
    /// </summary>
    [SerializeField]
	cls_Data_MomongaAll m_DataMomonga = new cls_Data_MomongaAll();

	[SerializeField]
	public int m_STAMINA_REPAIR_VARUE = 30;

    /// <summary>
    /// Static shortcuts to the singleton's system-data rates. A unit's stat bonus is its extension
    /// count times the matching rate, so 4 HP points at a rate of 10 add 40 HP.
    /// </summary>
    public static int EXT_RATE_HP { get { return Instance.m_SystemData.M_EXT_RATE_HP; } }
    public static int EXT_RATE_ATK { get { return Instance.m_SystemData.M_EXT_RATE_ATK; } }
    public static int EXT_RATE_SP { get { return Instance.m_SystemData.M_EXT_RATE_SP; } }


    /// <summary>
    /// Proxy to m_AllItemData.M_SelectDeck. That index selects the deck used by GetDeckData(),
    /// GetMomongaCard and the parameterless total getters.
    /// </summary>
    public int M_SelectDeck { get { return Instance.m_AllItemData.M_SelectDeck; } set { Instance.m_AllItemData.M_SelectDeck = value; } }

    /// <summary>
    /// Flattens every deck's slot array in deck order. Each deck has seven entries, so five decks
    /// give 35 strings, including "0" for empty slots, the "-2" friend markers and repeats of any
    /// unit placed in more than one deck.
    /// </summary>
    public List<string> GetAllDeckSetUnitNoList()
    {
        var ret = new List<string>();
        foreach( var deck in m_AllItemData.M_DeckList )
        {
            foreach( var no in deck.M_5Card_to_userCards )
            {
                ret.Add( no );
            }
        }

        return ret;
    }

    // ﾕﾆｯﾄの所持ﾘｽﾄ　ｲﾝﾃﾞｯｸｽ(unitNo)から検索（ﾕﾆｯﾄのｲﾝﾃﾞｯｸｽ(usedNo)ではない）
    public bool IsUsedCardData(string No)
    {
        // Does the same lookup by unique number as IsUsedNoAlive: true when a stored card has that
        // M_UsedNo.
        return m_AllItemData.IsUsedCardData(No);
    }

    //ﾕﾆｯﾄがあるか調べる(使用中のﾕﾆｯﾄのIDから)
    public bool IsUsedNoAlive(string no)
    {
        return m_AllItemData.IsUsedNoAlive(no);
    }

    //使用中のﾕﾆｯﾄを取得する
    public CommonDataManager.cls_OneCardData GetCardData_Use(string no)
    {
        // Never yields null: "0" returns a new all-zero card, an unknown number returns a new card
        // built from the selected friend, and a known number returns the stored card itself, so
        // changes to it persist.
        return m_AllItemData.GetOneCardData(no);

    }

    //使用中のﾕﾆｯﾄを加える
    public void AddOneCardData(string UniqNo, CommonDataManager.cls_OneCardData card)
    {
        // Stores the card under UniqNo, raises the total-get counter and sets the card's zukan
        // flag; there is no duplicate check.
        m_AllItemData.AddOneCardData(UniqNo,card);
    }

    //使用中のﾕﾆｯﾄを削除する
    public void DecOneCardData(CommonDataManager.cls_OneCardData card)
    {
        m_AllItemData.DecOneCardData(card);
    }

    //チュートリアルカードを削除
    public void TutorialUnitDec()
    {
        // Removes every owned card whose unique number parses to a negative integer.
        m_AllItemData.TutorialUnitDec();
    }

    //ﾌﾚﾝﾄﾞの最初のﾃﾞｰﾀを取得する
    public CommonDataManager.cls_OneCardData GetCardData_FRIEND()
    {
        // Builds a new card from the selected entry of the friend list on every call, so changes
        // to the returned card are not kept. The friend list must hold an entry at the selected
        // index.
        var friId = Instance.m_FriendData.FriendUnitMasterID();
        var friLv = Instance.m_FriendData.FriendUnitLV();
        // Exp 0 makes the constructor fill exp with the total needed for the given level; all
        // extension counts start at 0 and the skill level at 1.
        var card = new cls_OneCardData(friId, friLv,0,0,0,0,1);
        return card;
    }

    //ﾓﾝﾓﾝｶﾞの最初のﾃﾞｰﾀを取得する
    public CommonDataManager.cls_Data_Momonga GetMomongaCard()
    {
        // Uses the Momonga id stored on the current deck; if no record has that id, GetMomongaData
        // returns null.
        var selectDeck= Instance.M_SelectDeck;
        var momonNo = Instance.m_AllItemData.M_DeckList[selectDeck].m_selectMomongaID;

        var card = Instance.GetMomongaData(momonNo);
        return card;
    }

    /// <summary>
    /// Starts from the locally selected friend, then in online multiplayer replaces id and level
    /// with the special card the network manager holds for userId. Offline, with no network
    /// manager, or with no info for userId, the local friend's values stay.
    /// </summary>
    public CommonDataManager.cls_OneCardData GetCardDataMulti_FRIEND(string userId)
    {
        var friId = Instance.m_FriendData.FriendUnitMasterID();
        var friLv = Instance.m_FriendData.FriendUnitLV();

        if(InGameNetWorkManager.Instance != null && !InGameNetWorkManager.Instance.IsOfflineMode())
        {
            if(InGameNetWorkManager.Instance.GetMyPlyaerInfo(userId) != null)
            {
                friId = InGameNetWorkManager.Instance.GetMyPlyaerInfo(userId).m_NetWorkSpecialeCardData.m_Id;   //マルチの場合　同じ部屋にいるフレンドデータ
                friLv = InGameNetWorkManager.Instance.GetMyPlyaerInfo(userId).m_NetWorkSpecialeCardData.m_Lv;    //マルチの場合　同じ部屋にいるフレンドデータ
                LHDebug.Log("############## GetCardDataMulti_FRIEND   unitId " + friId + " unitlv " + friLv);
            }
        }

        var card = new cls_OneCardData(friId, friLv, 0, 0, 0, 0, 1);

        return card;
    }
    //ASSIST 要請
    public CommonDataManager.cls_OneCardData GetCardData_NON()
    {
        // All-zero card that stands in for empty slots; GetOneCardData returns it for the unique
        // number "0".
        var card = new cls_OneCardData(0, 0, 0, 0, 0, 0, 1);

        return card;
    }

    //ﾕﾆｯﾄのﾕﾆｰｸIDを取得
    public string GetUsedNo(int no)
    {
        // no is a position in the owned-card list, not a unique number; the result is the unique
        // number of the card at that position.
        return m_AllItemData.GetCounter(no);
        
    }

    //Favoriteチェック フラグ取得
    public bool GetFavoriteCheck( string no) 
	{
        // For "0" or an unknown number the flag comes from a new placeholder card, so it reflects
        // that card's default rather than a stored one.
        var unit = GetCardData_Use(no);
        
        return unit.m_FavoriteCheck;
    }

	//Favoriteチェック フラグ設定
	public void SetFavoriteCheck(string no , bool check ) 
	{
        // Writes to the stored card only when the number is owned; for "0" or an unknown number
        // the write lands on a new placeholder card that is not kept.
        var unit = GetCardData_Use(no);
        unit.m_FavoriteCheck = check;
    }


	//１つ言葉 合成で入るポイント
	public int Calc_Mix1_Exp ( ListIcon2 m_BaseUnit , List<string> m_SelectNo  ) 
	{
		// Each material's GetMaterialEXP is rounded up on its own before summing, and the sum is
		// capped at the base card's M_MAX_EXP. Example: a material with materialBase 10 at level 3
		// and the base's element gives 45; one with base 7 at level 1 and another element gives 7;
		// total 52, and with M_MAX_EXP 50 the result is 50.
		int ret = 0 ;
	    foreach(var selectNo in m_SelectNo)
		{
            float retDef = GetCardData_Use(selectNo).GetMaterialEXP(m_BaseUnit.M_charaDATA);
            ret += Mathf.CeilToInt( retDef );
        }
		return Mathf.Min( m_BaseUnit.M_charaDATA.M_MAX_EXP , ret ) ;
    }

    //１つ言葉 合成で入るポイント
    public int Calc_Mix1_Exp(ListIcon2 m_BaseUnit, List<ListIcon2> m_SelectIcon)
    {
        // Collects each icon's unique number and passes the list to the string overload, so both
        // overloads give the same result.
        int ret = 0;
        List<string> NoList = new List<string>();

        foreach (var icon in m_SelectIcon)
        {
            NoList.Add(icon.M_UsedNo);
        }

        ret = Calc_Mix1_Exp(m_BaseUnit, NoList);
        return ret;
    }

    public int Calc_Mix1_SkillExp(ListIcon2 m_BaseUnitIcon, List<string> m_MatIconS)
    {
        // Adds one point per material that shares the base's active skill id or is of type
        // SkillStrengthening. A base with skill id 0 always gets 0, whatever the materials.
        int ret = 0;
        int skillid_BASE = m_BaseUnitIcon.M_charaDATA.M_skillId;
        if (skillid_BASE == 0) return 0;
        
        foreach (var m_matIcon in m_MatIconS ) 
        {
            var erementMat = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(m_matIcon);

            var skillid_mat = erementMat.M_skillId;
            if (skillid_BASE == skillid_mat || erementMat.M_Type == CharaMaster.Type.SkillStrengthening)
            {
                ret++;
            }
        }

        


        return ret;
    }

	//１つ素材で使うお金
	public int Calc_Mix1_Money< T >  ( ListIcon2 m_BaseUnit , T m_SelectIcon ) where T : System.Collections.IList
	{   
        // Cost is the base's per-level power-up value times its level times the number of
        // materials; with no base the cost is 0. Example: powerUpValue 100, level 5 and 3
        // materials give 1500. T only needs Count, so both string lists and icon lists work.
        if (m_BaseUnit == null) return 0;
		int ret = 0 ;

		ret = m_BaseUnit.M_charaDATA.GetMixCost( ) * m_SelectIcon.Count; 

		return ret ;
	}

	//１つ素材で足される追加値w
    public void Calc_Mix1_Extra(ListIcon2 m_BaseUnit, List<string> m_SelectIcon, out int ret_hp, out int ret_atk, out int ret_sp)
	{

		// The margin is how many extension points the base can still take, 100 minus its current
		// HP+ATK+SP counts and never below 0.
		var _maegin = m_BaseUnit.M_charaDATA.M_extTotalMargin ;

        var _ret_hp = 0;
        var _ret_atk = 0;
        var _ret_sp = 0;
        foreach( var iconNo in m_SelectIcon )
        {
            var unit = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(iconNo);
            _ret_hp += unit.M_ext_HP_cnt;
            _ret_atk += unit.M_ext_ATK_cnt;
            _ret_sp += unit.M_ext_SP_cnt;
        }

        // If the materials' summed counts fit in the margin they pass through unchanged. A total
        // of zero always takes this path because the margin is never negative, so the division
        // below never sees a zero denominator.
        if(_maegin >= _ret_hp+ _ret_atk + _ret_sp)
        {
            ret_hp = _ret_hp;
            ret_atk = _ret_atk;
            ret_sp = _ret_sp;
            return;
        }

        // Otherwise each stat gets its share of the margin, rounded down. Example: margin 10 with
        // sums HP 6, ATK 4, SP 5 (total 15) gives 60/15 = 4, 40/15 = 2 and 50/15 = 3, which leaves
        // 1 point over.
        ret_hp = _maegin * _ret_hp / (_ret_hp + _ret_atk + _ret_sp);
        ret_atk = _maegin * _ret_atk / (_ret_hp + _ret_atk + _ret_sp);
        ret_sp = _maegin * _ret_sp / (_ret_hp + _ret_atk + _ret_sp);


        LHDebug.Log("_maegin:" + _maegin + " ret_hp:" + ret_hp + " ret_atk:" + ret_atk + " ret_sp:" + ret_sp);

        // The points lost to rounding are handed out in turn to HP, ATK and SP. Each share loses
        // less than one point, so at most 2 are left, and the example ends as HP 5, ATK 2, SP 3.
        // HP gets the first leftover point even when no material carried HP.
        _maegin -= (ret_hp + ret_atk + ret_sp);
        while (_maegin > 0)
        {

            ret_hp++;
            _maegin--;
            if (_maegin <= 0) break;

            ret_atk++;
            _maegin--;

            if (_maegin <= 0) break;

            ret_sp++;
            _maegin--;
            if (_maegin <= 0) break;



        }
    }

    //使用ﾕﾆｯﾄのCharacterIDを取得
    public int GetCharacterID_UseCards(string _UsedNo)
    {
		LHDebug.Log("GetCharacterID_UseCards " + _UsedNo);
        // Goes through GetOneCardData, so "0" gives master id 0 and an unknown number gives the
        // selected friend's unit id.
        return m_AllItemData.GetOneCardData( _UsedNo ).m_CardMaster_ID;
    }

    //5ｶｰﾄﾞのCharacterIDを取得
    public int GetCharacterID_5Cards(int DeckNo , int UnitNo)
    {
        // Slot number 5 is the friend position. In multiplayer it returns the current deck's
        // Momonga id, and otherwise the selected friend's unit id.
        if (UnitNo == 5)
        {
            if (InGameNetWorkManager.IsMulti())
            {
                return GetMomongaCard().M_MomongaId;
            }
            return Instance.GetCardData_FRIEND().m_CardMaster_ID;
        }
        // A NO_SET slot number comes back as "0", and an empty slot holds "0"; both give 0 without
        // a card lookup.
        var unitid = GetUseNo_5cards(DeckNo, UnitNo);
        if(unitid == "0")
        {
            return 0;
        }
        return m_AllItemData.GetOneCardData(unitid).m_CardMaster_ID;
    }

    //13ｶｰﾄﾞのCharacterIDを取得
    public int GetCharacterID_13Cards(int DeckNo, int cardNo)
    {
        // A negative field index returns 0; any other index is first turned into a slot number
        // through the deck's field array.
        if(cardNo < 0)
        {
            LHDebug.Log("cardNo is" + cardNo + " ERROR ?");
            return 0;
        }

        var unitNum = GetDeckData(DeckNo).M_FieldNo_13[cardNo];
        return GetCharacterID_5Cards( DeckNo, unitNum );
    }

    //ﾕﾆｰｸID取得(5枚)
    public string GetUseNo_5cards( int DeckNo, int card5_No)
    {
        // Returns the string stored in the slot. Slots 5 and 6 hold the friend marker "-2", which
        // is returned as it is and only logged.
        if (card5_No == CommonDataManager.NO_SET) return "0";

        var unitNo = GetDeckData(DeckNo).M_5Card_to_userCards[card5_No];

        if( unitNo == cls_DeckData_Menu.USER_CARD_FRIEND)
        {
            LHDebug.Log("card is RECVER or FRIEND");
        }

        return unitNo;
    }

    //ﾕﾆｰｸID取得(13枚)
    public string GetUseNo_13cards(int DeckNo, int card13_No)
    {
        // Unlike GetCharacterID_13Cards there is no check for a negative index here. An empty
        // field entry (-1) becomes "0", and the default last entry (5) becomes the friend marker.
        var unitNum = GetDeckData(DeckNo).M_FieldNo_13[card13_No];
        var unitNo = GetUseNo_5cards( DeckNo , unitNum );
        return unitNo;
    }
    //5枚の解除アイコンNoを含めたﾘｽﾄを取得
    public List<string> GetUseNo_5cards(int DeckNo)
    {
        // Copies all seven slot entries, the two friend markers included, into a new list, so
        // changes to the result leave the deck untouched.
        List<string> ret = new List<string>();

        var unitNo= GetDeckData(DeckNo).M_5Card_to_userCards;

        foreach( var id in unitNo)
        {
            ret.Add(id);
        }

        

        return ret;
    }

    //5枚の解除アイコンNoを含めたﾘｽﾄを取得
    public List<string> GetUseNo_5cards_NowDeck()
    {
        return GetUseNo_5cards(M_SelectDeck);
    }

    //5枚の解除アイコンNoを含めたﾘｽﾄを取得  重複を除く
    public List<string> GetUseNo_5cards_AllDeck()
    {
        // Joins all decks' slot lists and removes repeats through a HashSet. The order of the
        // result follows the set's enumeration, not deck order, and "0" and "-2" each appear at
        // most once.
        List<string> ret = new List<string>();

        for (int i = 0; i < M_OWNED_5DECK_MAX; i++)
        {
            ret.AddRange(GetUseNo_5cards(i));
        }
        //distinct
        var h = new HashSet<string>(ret);//重複を除く
        List<string> ret2 = new List<string>(h);
        return ret2;
    }

    //現在のﾃﾞｯｷ情報取得
    cls_DeckData_Menu GetDeckData()
	{
		// Indexes the list directly, so a selected deck number outside the list throws.
		return m_AllItemData.M_DeckList[m_AllItemData.M_SelectDeck] ;
	}

    cls_DeckData_Menu GetDeckData(int DeckNo)
    {
        return m_AllItemData.M_DeckList[DeckNo];
    }

    //ﾕﾆｯﾄのﾚﾍﾞﾙをUSEDから取得
    public int GetUseCards_LV(string useCardNo)
    {
        // The level of "0" is 0 (placeholder card); for an unknown number it is the selected
        // friend's unit level.
        return m_AllItemData.GetOneCardData( useCardNo ).M_LV;
    }

    //ﾕﾆｯﾄのﾚﾍﾞﾙをUSEDから取得
    public int GetUseCards_Exp(string useCardNo)
    {
        return m_AllItemData.GetOneCardData( useCardNo).M_exp;
    }

    //ﾕﾆｯﾄのHP増加値をUSEDから取得
    public int GetUseCards_Ext_HP(string useCardNo)
    {
        // Bonus only, without the level-based HP; for example, 4 HP points at a rate of 10 give
        // 40.
        return m_AllItemData.GetOneCardData(useCardNo).M_ext_HP_cnt * EXT_RATE_HP;
    }

    //ﾕﾆｯﾄのATK増加値をUSEDから取得
    public int GetUseCards_Ext_ATK(string useCardNo)
    {
        return m_AllItemData.GetOneCardData(useCardNo).M_ext_ATK_cnt * EXT_RATE_ATK;
    }

    /// <summary>
    /// Combines the master growth value at the given level with the card's extension bonus for HP,
    /// ATK or SP. Cost gets no bonus, so it is the master cost alone. Example: HP growth 800 at
    /// level 10 plus 3 HP points at rate 10 gives 830.
    /// </summary>
    private int GetUseUnitPow(string useNo , int lv,  em_Prams param )
    {
        int ret = GetCharacterPow(m_AllItemData.GetOneCardData(useNo).m_CardMaster_ID , lv, param );

        switch (param)
            {
            case em_Prams.COST:
                break;
            case em_Prams.HP:
            ret += m_AllItemData.GetOneCardData(useNo).M_ext_HP_cnt * EXT_RATE_HP;
            break;
            case em_Prams.ATK:
            ret += m_AllItemData.GetOneCardData(useNo).M_ext_ATK_cnt * EXT_RATE_ATK;
            break;
            case em_Prams.SP:
            ret += m_AllItemData.GetOneCardData(useNo).M_ext_SP_cnt * EXT_RATE_SP;
            break;
            default:
                break;
            }

        return ret;
    }

    public int GetUseUnitCOST(string useNo)
    {
        // The level passed here does not matter, because the cost branch of GetCharacterPow reads
        // the flat master cost.
        return GetUseUnitPow(useNo , 1, em_Prams.COST);
    }
    public int GetUseUnitHP(string useNo, int lv)
    {
        return GetUseUnitPow(useNo, lv, em_Prams.HP);
    }
    public int GetUseUnitATK(string useNo , int lv)
    {
        return GetUseUnitPow(useNo, lv, em_Prams.ATK);
    }

    public int GetUseUnit_SP(string useNo, int lv)
    {
        return GetUseUnitPow(useNo, lv, em_Prams.SP);
    }

    public int GetUseUnitNextEXp(string useNo, int lv)
    {
        // Resolves the card's master id, but GetCharacterNextEXp ignores it, so the result is
        // level × 100.
        return GetCharacterNextEXp(m_AllItemData.GetOneCardData(useNo).m_CardMaster_ID, lv);
    }

   




    /// <summary>
    /// Looks up the character in the first CharaMaster sheet by id. The id must exist there,
    /// because the Find result is used without a null check.
    /// </summary>
    private int GetCharacterPow(int charaID,int lv, em_Prams param )
    {
        CharaMaster		master	= DataLoader.GetMasterData<CharaMaster>();
        int ret = 0;

        switch (param)
        {
            case em_Prams.COST:
                ret =        master.sheets[0].list.Find( n=>n.id == charaID).cost ;

                break;
            case em_Prams.HP:
                ret = master.sheets[0].list.Find(n => n.id == charaID).HP_Growth(lv);

                break;
            case em_Prams.ATK:
        ret =        master.sheets[0].list.Find( n=>n.id == charaID).ATK_Growth( lv ) ;
                break;
            case em_Prams.SP:
                ret = master.sheets[0].list.Find(n => n.id == charaID).SKILLPOWER_Growth(lv);
                break;
            default:
                break;
        }

        return ret;
    }

    //ｷｬﾗHP
    public int GetCharacterHP(int charaID, int lv)
    {
        return GetCharacterPow( charaID, lv, em_Prams.HP );
    }

    //ｷｬﾗCOST
    public int GetCharacterCOST(int charaID, int lv)
    {
        return GetCharacterPow( charaID, lv, em_Prams.COST );
    }

    //ｷｬﾗATK
    public int GetCharacterATK(int charaID, int lv)
    {
        return GetCharacterPow( charaID , lv, em_Prams.ATK );
    }

    public int GetCharacterSP(int charaID, int lv)
    {
        return GetCharacterPow(charaID, lv, em_Prams.SP );
    }

    //ｷｬﾗNextEXP
    public int GetCharacterNextEXp(int charaID, int lv)
    {
        // Depends only on the level: level 7 needs 700, whatever the character.
        return lv * EXT_MAX_CNT; 
    }



    //ﾁｬｰｼﾞ　Noﾘｽﾄ
    public List<int> GetChargNumList(int DeckNo)
    {
        List<int> ret = new List<int>( M_OWNED_13CARD_MAX ) { -1, -1, -1, -1, -1 , -1 , -1, -1, -1 , -1 , -1, -1 , -1 } ;
        var deck = GetDeckData( DeckNo );

        foreach( var str in deck.M_5Card_to_userCards)
        {

            if (str == cls_DeckData_Menu.USER_CARD_FRIEND)
            {
                continue;
            }
        }

        return ret;
    }

	//現在のﾃﾞｯｷのｺｽﾄ合計ﾘﾀｰﾝ
	public int GetDeckTotal_Cost( ) 
	{
        return GetDeckTotal_Cost(M_SelectDeck);
	}

    //現在のﾃﾞｯｷのATK合計ﾘﾀｰﾝ
    public int GetDeckTotal_Atk()
    {
        return GetDeckTotal_Atk(M_SelectDeck);
    }

    //現在のﾃﾞｯｷのHP合計ﾘﾀｰﾝ
    public int GetDeckTotal_HP()
    {
        return GetDeckTotal_HP(M_SelectDeck);
    }

    public int GetDeckTotal_SP()
    {
        return GetDeckTotal_SP( M_SelectDeck );
    }

    /// <summary>
    /// Deck totals are values cached on the deck and are refreshed only by TotalStateReset, so they
    /// are current only if every slot change was followed by a reset.
    /// </summary>
    public int GetDeckTotal_Cost(int deckNum)
    {
        return m_AllItemData.M_DeckList[deckNum].M_TotalCost;
    }

    //ﾃﾞｯｷのHP合計ﾘﾀｰﾝ
    public int GetDeckTotal_HP(int deckNum)
    {
        return m_AllItemData.M_DeckList[deckNum].M_TotalHP;
    }

    //ﾃﾞｯｷのATK合計ﾘﾀｰﾝ
    public int GetDeckTotal_Atk(int deckNum)
    {
        return m_AllItemData.M_DeckList[deckNum].M_TotalATK;
    }

    public int GetDeckTotal_SP(int deckNum)
    {
        return m_AllItemData.M_DeckList[deckNum].M_Total_SP;
    }

    public void ChangeDeckAllCard(List<string> _usedNoList )
    {
        ChangeDeckAllCard(M_SelectDeck, _usedNoList);
    }

    /// <summary>
    /// Copies the first five entries into slots 0–4 and leaves friend slots 5 and 6 alone. A list
    /// with fewer than five entries is logged as an error and then throws when the loop reaches the
    /// missing index.
    /// </summary>
    public void ChangeDeckAllCard(int _deckNo1, List<string> _usedNoList )
    {
        if ( _usedNoList.Count < 5)
        { 
            Debug.LogError("ChangeDeckAllCard");
        } 

        var deck = m_AllItemData.M_DeckList[_deckNo1];

        for (int i = 0; i < 5 ; i++)
        {
            deck.M_5Card_to_userCards[i] = _usedNoList[i];
        }

        // The cached totals must be rebuilt after any slot change. The rebuild looks each unique
        // number up in the owned list, so the cards must be added before the deck is set.
        deck.TotalStateReset();

        return ;
    }

    //5ｶｰﾄﾞのカードを交換
	public	void	Card5SetingChange	( int deckNo1,  ListIcon2 Icon_1 , ListIcon2 Icon_2  )
	{
        // p_no is Icon_1's slot and n_no is where Icon_2's unit already sits in this deck. If both
        // are known the two units swap places: slots a,b,c with a and c picked become c,b,a.
        var deck = m_AllItemData.M_DeckList[deckNo1];

        var p_no = Icon_1.M_IconNo;
        var n_no = Get5CardsPos(deckNo1, Icon_2.M_UsedNo );

        if (p_no != NO_SET && n_no != NO_SET)
        {
            deck.M_5Card_to_userCards[p_no] = Icon_2.M_UsedNo;
            deck.M_5Card_to_userCards[n_no] = Icon_1.M_UsedNo;

            deck.TotalStateReset( );
            return;
        }

        // If Icon_2's unit is not in the deck it simply replaces Icon_1's unit, which leaves the
        // deck: a,b,c with a and an outside x become x,b,c.
        deck.M_5Card_to_userCards[p_no] = Icon_2.M_UsedNo;

        deck.TotalStateReset( );
        return;
    }

    int Get5CardsPos(int deckNo1, string userCardNo )
    {
        var deck = m_AllItemData.M_DeckList[deckNo1];
        var n_no = NO_SET;
       // Scans all seven entries and returns the first match, so searching for "-2" finds friend
       // slot 5.
       for (int i = 0; i < deck.M_5Card_to_userCards.Length; i++)
        {
            if (deck.M_5Card_to_userCards[i] == userCardNo)
            {
                n_no = i;
                break;
            }

        }

        return n_no;
    }

    /// <summary>
    /// Swaps two entries of the field array. Deck totals are not reset because they are computed
    /// from the slot array alone.
    /// </summary>
    public void Card13SetingChange(int DeckNo , int IconNo1,  int IconNo2 )
    {
        cls_DeckData_Menu deck = m_AllItemData.M_DeckList[DeckNo];


        var p_no = deck.M_FieldNo_13[IconNo1];
        var n_no = deck.M_FieldNo_13[IconNo2];

        deck.M_FieldNo_13[IconNo1] = n_no;

        deck.M_FieldNo_13[IconNo2] = p_no;

        return ;
    }

    //ｶｰﾄﾞのﾃﾞｯｷ装備解除
    public void Card5SeingRemove(int deckNo1 , ListIcon2 icon )
    {
        var deck = m_AllItemData.M_DeckList[deckNo1];

        // "0" marks the slot empty; the reset that follows still counts that slot through the
        // placeholder card returned for "0".
        deck.M_5Card_to_userCards[icon.M_IconNo] = "0";
        deck.TotalStateReset();
    }

    //所持　13枚ｶｰﾄﾞのCharacterIDを取得
    public int GetCharacterID_Card(int DeckNo, int cardNo)
    {
		// Same mapping as GetCharacterID_13Cards, but it goes through GetCharacterID_Unit, which
		// never swaps in the Momonga id in multiplayer.
		if(cardNo < 0)
        {
			LHDebug.Log("cardNo is" + cardNo + " ERROR ?");
            return 0;
        }

        var Num = GetDeckData( DeckNo ).M_FieldNo_13[cardNo];
        return GetCharacterID_Unit(DeckNo, Num);
    }

    //所持　ｶｰﾄﾞのCharacterIDを取得
    public int GetCharacterID_Unit(int DeckNo, int UnitNo)
    {

        // 5 gives the selected friend's unit id, -1 (empty field) gives 0, and "0" in the slot
        // gives 0.
        if (UnitNo == 5)
        {
            return Instance.GetCardData_FRIEND().m_CardMaster_ID;
        }
        else if( UnitNo == -1)
        {
            return 0;
        }

        var useno = GetDeckData( DeckNo ).M_5Card_to_userCards[UnitNo];

        if(useno == "0")
        {
            return 0;
        }
        return m_AllItemData.GetOneCardData( useno ).m_CardMaster_ID;
    }

    //13ｶｰﾄﾞのﾚﾍﾞﾙを取得
    public int GetCharacterLV_Card(int DeckNo, int cardNo)
    {
        
        // No check for a negative index; the field entry decides between the friend, an empty slot
        // and an owned unit.
        var Num = GetDeckData( DeckNo ).M_FieldNo_13[cardNo];

        LHDebug.Log("GetCharacterLV_Card  " + Num);

        return GetCharacterLV_Unit( DeckNo, Num );
    }

	//13ｶｰﾄﾞのﾚﾍﾞﾙを取得
	public int GetCharacterLV_Unit(int DeckNo, int UnitNo)
	{
        // The friend's level for 5, 0 for -1. An empty "0" slot gives 0 through the placeholder
        // card's level.
        if (UnitNo == 5)
        {
            return Instance.GetCardData_FRIEND().M_LV;
        }
        else if (UnitNo == -1)
        {
            return 0;
        }


        var id = GetDeckData( DeckNo ).M_5Card_to_userCards[UnitNo];
        return m_AllItemData.GetOneCardData(id).M_LV;
    }

    //13ｶｰﾄﾞのｱｸｼｮﾝﾘｽﾄを取得
    public List<int> GetActionIDList_13cards(int DeckNo, int cardNo)
    {
        var Num = GetDeckData(DeckNo).M_FieldNo_13[cardNo];
        return GetActionIDList_5cards( DeckNo , Num );
    }

    public List<int> GetActionIDList_SkillIcon(int DeckNo, int IconNo)
    {
        // Icon numbers 5 and above refer to the friend. Its card is built fresh and its action
        // list starts empty, so this branch gives an empty list.
        if (IconNo >= M_OWNED_5CARD)
        {
            return Instance.GetCardData_FRIEND().M_ActionNum_List;
        }
        return GetActionIDList_5cards( DeckNo,IconNo);
    }

    //5ｶｰﾄﾞのｱｸｼｮﾝﾘｽﾄを取得
    public List<int> GetActionIDList_5cards(int DeckNo , int UnitNo)
    {
        // Returns null for an empty field entry, so callers must check for null before they use
        // the list.
        if (UnitNo == 5)
        {
            return Instance.GetCardData_FRIEND().M_ActionNum_List;
        }
        else if (UnitNo == -1)
        {
            return null;
        }

        var id = GetDeckData( DeckNo ).M_5Card_to_userCards[UnitNo];

        return m_AllItemData.GetOneCardData(id).M_actionIDList;
    }

    //ｶｰﾄﾞ進化
    public void EvolutionCardData(string _UsedNo , NwCmdUnitEvo cmd)
    {
        // Takes the player's money from the evolution response before replacing the card and
        // re-pointing deck slots to the new unique number.
        m_UserData.m_GameMonney = cmd.outParam._01;
        m_AllItemData.ChangeCardData(_UsedNo,  cmd);
    }

    public void EvolutionCardData(string _UsedNo, NwCmdTutorialEndevo cmd)
    {
        // Tutorial evolution leaves money unchanged and only swaps the card data.
        m_AllItemData.ChangeCardData(_UsedNo, cmd);
    }

    //マスターデータ取得（CharaMaster型）
    public CharaMaster.Param GetCharaMaster(int CharaMasterID)
    {
        // Null when no row in the first sheet has that id.
        return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => CharaMasterID == n.id);
    }

    //進化先のﾏｽﾀﾃﾞｰﾀidを取得
    public EvolutionMaster.Param GetEvolutionMaster(int CharaMasterID)
    {
        // First evolution row whose base id matches, or null when the character has no evolution
        // row.
        return DataLoader.GetMasterData<EvolutionMaster>().param.Find(n => CharaMasterID == n.baseId);
    }


    //Friends
    void FriendInit()
    {
    }



    public void SetData_NetWorkUpdate()
    {
        // The display id carries an "ID:" prefix, which is removed before it is stored.
        m_UserID = SingletonMonoBehaviour<NetworkManager>.Instance.DisplayUserId;
        m_UserID = m_UserID.Replace("ID:", string.Empty);

        //受け取った　プレイヤーデータに書き換え
        var test = new AppStartNetWork();
        // The startup payload is read through a new AppStartNetWork object's M_AppStartDATA; its
        // numbered fields are copied into the data objects below.
        var outPam = test.M_AppStartDATA;


        m_UserData.m_UserName = outPam._00._00;
        m_UserData.m_LV = outPam._00._01;
        // The experience row for the player's level gives the deck cost cap. If the level has no
        // row, the cap keeps its previous value.
        var lv_cs = DataLoader.GetMasterData<PlayerExpMaster>().sheets[0].list.Find(n=>n.playerLV == m_UserData.m_LV);
        if (lv_cs != null)
        {
            m_UserData.m_MaxCost = lv_cs.deckCost;
        }
        m_UserData.m_ExpTotal = outPam._00._02;
        int fromEXP = 0;
        int difEXP = 0;
        if( lv_cs != null)
        {
            fromEXP = lv_cs.totalEXP;
            difEXP = lv_cs.differenceEXP;
        }


        // Past the level's starting total, the remainder is start + gap − total: start 1000, gap
        // 200 and total 1150 leave 50. At or below the start, the full gap is still needed.
        if (m_UserData.m_ExpTotal > fromEXP)
        {
            m_UserData.m_NextExp = fromEXP + difEXP - m_UserData.m_ExpTotal;

            Debug.Log("################# m_NextExp " + m_UserData.m_NextExp + " m_ExpTotal " + m_UserData.m_ExpTotal + " exp " + fromEXP);
        }
        else
        {
            m_UserData.m_NextExp = difEXP;
            Debug.Log("$$$$$$$$$$$$$$$$$ m_NextExp " + m_UserData.m_NextExp + " m_ExpTotal " + m_UserData.m_ExpTotal + " dif " + difEXP);

        }

        // Argument order is the target (maximum) stamina, the current stamina, then the time at
        // which the target is reached.
        m_UserData.SetStamina(outPam._00._03, outPam._00._04 , outPam._00._05);
        // The unit cap is kept both in the static behind M_OWNED_CARD_USE_MAX and on the user
        // data.
        m_OWNED_CARD_USE_MAX = outPam._00._06;
        m_UserData.m_UnitCntMax = outPam._00._06;
        // Total premium currency is the sum of the two amounts that are also kept apart as
        // m_WebMonneyToll and m_WebMonneyFree.
        m_UserData.m_WebMonney = 0;

        m_UserData.m_WebMonney += outPam._00._07;
        m_UserData.m_WebMonney += outPam._00._08;

        m_UserData.m_WebMonneyToll = outPam._00._07;
        m_UserData.m_WebMonneyFree = outPam._00._08;

        m_UserData.m_FriendPoint = outPam._00._09;
        m_UserData.m_GameMonney = 0;
        m_UserData.m_GameMonney += outPam._00._10;
        // Each entry marks one zukan index. The flag list is sized from the CharaMaster row count
        // in SystemInit, so Awake must have run and every index must be below that count.
        foreach (var flag in outPam._00._11)
        {
			m_SystemData.SetZukanFlag (flag._00);
		}
        // Compares the follower count with the one stored at the previous start to get the number
        // of new followers.
        m_UserData.setFollwerNewCount(outPam._01);
        m_StageData.m_NormalArea_MasterVer = outPam._04;
        m_StageData.m_NormalArea_DATA = outPam._05;
        m_StageData.m_NormalStage_MasterVer = outPam._06;
        m_StageData.m_NormalStage_DATA = outPam._07;
		
		KpiCommon.SetClearStageId(outPam._07);
		
        m_StageData.m_EventArea_MasterVer = outPam._08;
        m_StageData.m_EventArea_DATA = outPam._09;
        m_StageData.m_EventStage_MasterVer = outPam._10;
        m_StageData.m_EventStage_DATA = outPam._11;
        m_SystemData.m_MixEventID = outPam._12;
        // Init must come first: it replaces the owned-card list and creates five decks of empty
        // slots, which the card and deck loops below then fill. The selected deck is set after
        // Init so it keeps the server's value.
        m_AllItemData.Init(m_OWNED_CARD_USE_MAX, M_OWNED_5CARD);
        m_AllItemData.M_SelectDeck = outPam._13;

        //送られたﾕﾆｯﾄﾃﾞｰﾀをCommonDataManager.m_UseCards　リストに加える
        foreach (var data in outPam._15)
        {
            // The network record's fields are passed in the order the 11-argument constructor
            // expects, which differs from their numbering.
            var card = new CommonDataManager.cls_OneCardData(
                                                                                data._01,
                                                                                data._02,
                                                                                data._03,
                                                                                data._09,
                                                                                data._10,
                                                                                data._11,
                                                                                data._07,
                                                                                data._08,
                                                                                data._04,
                                                                                data._05,
                                                                                data._06
                                                                                );

            // Cards are added before decks are set, because ChangeDeckAllCard recalculates totals
            // from these cards.
            AddOneCardData(data._00, card);
        }

        //送られたﾃﾞｯｷﾃﾞｰﾀをCommonDataManager.m_AllItemData.M_DeckList　構造体に加える
        foreach (var data in outPam._14)
        {
            // Each record names its deck number and the unique numbers for slots 0–4; the friend
            // slots keep their markers.
            int deckNo = data._00;

            List<string> deckss = new List<string>();

            deckss.Add(data._01);
            deckss.Add(data._02);
            deckss.Add(data._03);
            deckss.Add(data._04);
            deckss.Add(data._05);

            ChangeDeckAllCard(deckNo, deckss);
        }

        //送られたﾓﾝﾓﾝｶﾞﾃﾞｯｷﾃﾞｰﾀをCommonDataManager.m_AllItemData.M_DeckList　構造体に加える
        m_AllItemData.M_DeckList[0].m_selectMomongaID = outPam._25._01._00;
        m_AllItemData.M_DeckList[1].m_selectMomongaID = outPam._25._01._01;
        m_AllItemData.M_DeckList[2].m_selectMomongaID = outPam._25._01._02;
        m_AllItemData.M_DeckList[3].m_selectMomongaID = outPam._25._01._03;
        m_AllItemData.M_DeckList[4].m_selectMomongaID = outPam._25._01._04;

        //送られたﾓﾝﾓﾝｶﾞﾃﾞｰﾀを格納する
        foreach ( var data in  outPam._25._00 )
        {
            // Each record finds its Momonga by id. A nonzero acquired field counts as acquired,
            // four fields give the HP, ATK, SP and skill item counts, and four give the levels.
            // The id must match a record made by MomongaInit during Awake.
            m_DataMomonga.SetData(0, data._00,data._09==0?false :true, data._01, data._03, data._05, data._07
                , data._02, data._04, data._06, data._08);
            
        }

        // Asset bundles named in the payload are queued with the Install load timing.
        SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle(outPam._16, AssetBundleManager.LoadTiming.Install);
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiArea_MasterVer   = outPam._17;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiArea_DATA         = outPam._18;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiStage_MasterVer   = outPam._19;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiStage_DATA        = outPam._20;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventArea_MasterVer = outPam._21;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventArea_DATA   = outPam._22;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_MasterVer = outPam._23;
        SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA  = outPam._24;

    }

    //ﾚﾝﾀﾙ情報をﾈｯﾄﾜｰｸからとってくる
    public void SetRental_NetWorkUpdate()
    {
        // Reads the rental list through a new RentalNetWork object and replaces the whole friend
        // list with it.
        var test = new RentalNetWork();

        m_FriendData.SetFriendDATA( test.M_RentalListDATA._00 );
    }


    // 起動時処理
    void Awake()
    {

        // Set before the init calls so the deck maximum is available to code that runs after
        // Awake.
        m_OWNED_5DECK_MAX = 5;

        // SystemInit needs the CharaMaster data and the sound manager, and MomongaInit needs the
        // Momonga master data, so both must be loaded before this object wakes.
        SystemInit();
        UserInit();
        FriendInit();
        StageInit();

		MomongaInit ();
    }

    void Start()
    {

    }


    /// <summary>
    /// Null when no Momonga record has that id.
    /// </summary>
    public cls_Data_Momonga GetMomongaData(int No)
    {
        return m_DataMomonga.GetMomongaData(No);
    }

	public bool IsMomongaAttention
	{
		get{return m_DataMomonga.IsMomongaAttention;}
	}

	public bool IsMomongaAcquired
	{
		get{return m_DataMomonga.IsMomongaAcquired;}
	}

	public int MomongaGetCnt
	{
		get{return m_DataMomonga.MomongaGetCnt;}
	}


	public int MomongaAllCnt
	{
		get
		{
			// Counts master rows with a nonzero MomongaId, the same rows MomongaInit turns into
			// records.
			return  DataLoader.GetMasterData<MomongaMaster>().sheets[0].list.FindAll(n => n.MomongaId != 0).Count;
		}
	}

	void MomongaInit()
	{
		m_DataMomonga.MomongaInit ();
	}

	public void AddMomongaItem(int _ItemID , int _cnt)
	{
		// The item id must exist in the item master; the item row names both the Momonga and the
		// stat it powers.
		var item = DataLoader.GetMasterData<MomongaItemMaster> ().sheets [0].list.Find (n => n.Id == _ItemID);
		var momonga = GetMomongaData (item.MomongaID);
		switch (item.ItemPower) 
		{
		case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_HP:
			{
				// Each stat's item count is capped at the current level's cumulative requirement
				// plus 99. If the level row needs 20 items, the cap is 119, so 110 plus 15 stops
				// at 119.
				momonga.M_ItemCnt_HP += _cnt;
				if (momonga.M_ItemCnt_HP > momonga.M_ItemTotalCntMax_HP) 
				{
					momonga.M_ItemCnt_HP = momonga.M_ItemTotalCntMax_HP;
				}

			}
			break;

		case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_ATK:
			{
				momonga.M_ItemCnt_ATK += _cnt;
				if (momonga.M_ItemCnt_ATK > momonga.M_ItemTotalCntMax_ATK) 
				{
					momonga.M_ItemCnt_ATK = momonga.M_ItemTotalCntMax_ATK;
				}

			}
			break;

		case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SP:
			{
				momonga.M_ItemCnt_SP += _cnt;
				if (momonga.M_ItemCnt_SP > momonga.M_ItemTotalCntMax_SP) 
				{
					momonga.M_ItemCnt_SP = momonga.M_ItemTotalCntMax_SP;
				}

			}
			break;

		case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SKILL:
			{
				momonga.M_ItemCnt_A_Skill += _cnt;
				if (momonga.M_ItemCnt_A_Skill > momonga.M_ItemTotalCntMax_A_Skill) 
				{
					momonga.M_ItemCnt_A_Skill = momonga.M_ItemTotalCntMax_A_Skill;
				}

			}
			break;

		// Item kinds other than these four leave every count unchanged.
		default:
			return;
		}

	}


    //シーンの開始　エリア、ダンジョン、ステージを初期化
    void StageInit()
    {
        // Resets the area to Normal and the dungeon type to 0; other stage fields keep their
        // serialized values.
        m_StageData.m_AreaType      = AreaType.Normal;
        m_StageData.m_DungeonType   = 0;
    }

    //バトルタイマーの設定
    public void SetBattleTimer(string text)
    {
        // Every character except digits and dots is removed before parsing, so "120 sec" gives
        // 120.
        Regex regex = new Regex(@"[^0-9.]");
        var battletime = CommonDataManager.Instance.m_StageData.m_BattleTimer;
        var isNum = float.TryParse(regex.Replace(text, String.Empty) , out battletime);

        // If parsing fails, for example "abc" becomes empty or "1.2.3" stays invalid, the previous
        // timer value is kept.
        if( isNum)
        {
            CommonDataManager.Instance.m_StageData.m_BattleTimer = battletime;
        }
        LHDebug.Log("BattleTimer : " + (CommonDataManager.Instance.m_StageData.m_BattleTimer) + "sec");
    }

    //システムデータの初期化
    void SystemInit()
    {
        m_SystemData.Init();
    }

    public void SetBgmEnable(bool enable)
    {
        m_SystemData.m_BgmEnable = enable;
    }

    public void SetSeEnable(bool enable)
    {
        m_SystemData.m_SeEnable = enable;
    }


    //ソートの条件数取得
    public int GetSortCount()
    {
        return m_SystemData.GetSortCount();
    }
    //システム上保存されているソートの優先順リストを返す
    public List<E_SORT_TYPE> GetSortConditionList() { return m_SystemData.GetSortConditionList(); }

    public bool GetMultiOpenClearStage()
    {
        // Copying into a List allows Find; the normal stage array must have been set by
        // SetData_NetWorkUpdate, or the constructor throws on null.
        var n_lis = new List<NwDataDungeonNormalStage>( SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_NormalStage_DATA);

        // Looks for the stage record whose first field equals 13; with no such record the result
        // is false.
        var data = n_lis.Find(n => n._00 == M_OWNED_13CARD_MAX);

        if (data == null) return false;

        return data._05 == 1;
    }

    //ずかんフラグ取得
    public bool GetZukanFlag(int No)
    {
        // No is a character master id and must be below the flag list's length.
        return m_SystemData.m_ZukanFlag[No];
    }

    //ずかんフラグ設定
    public void SetZukanFlag(int No)
    {
        m_SystemData.m_ZukanFlag[No] = true;
    }

	//ボタンを開けるかどうか
	public bool IsOpenBtn_Deck0Btn_Edit_1 ()
	{
        // Level gates: edit, list, sale and zukan open at level 1, mix at 2, and evolution at 10.
        // The two Momonga buttons instead depend on GetMultiOpenClearStage.
        return m_UserData.m_LV >= 1;
	}
	
	public bool IsOpenBtn_Deck0Btn_Mix1_1 ()
	{
        return m_UserData.m_LV >= 2;
	}

	public bool IsOpenBtn_Deck0Btn_Mix2_1 ()
	{
        return m_UserData.m_LV >= MIX_SELECT_MAX;
	}
	
	public bool IsOpenBtn_Deck0Btn_List_1 ()
	{
        return m_UserData.m_LV >= 1;
    }
	
	public bool IsOpenBtn_Deck0Btn_Sall_1 ()
	{
        return m_UserData.m_LV >= 1;
    }
	
	public bool IsOpenBtn_Deck0Btn_Momo1_1 ()
	{
        return GetMultiOpenClearStage();
	}
	
	public bool IsOpenBtn_Deck0Btn_Momo2_1 ()
	{
        return GetMultiOpenClearStage();
	}
	
	public bool IsOpenBtn_Deck0Btn_Zukan_1 ()
	{
        return m_UserData.m_LV >= 1;
	}

    public bool IsOpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList _btnList)
    {
        // Reads the stored flag for the button's position in BtnList; the list is built with eight
        // entries in cls_SysmteData.Init.
        return m_SystemData.m_Menu_DeckBtnFlag[(int)_btnList];
    }

	//ボタンを開けるかどうか
	public bool IsOpenBtn_Deck0Btn_Edit_2 ()
	{
        return IsOpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._0_DECK_EDIT);
    }
	
	public bool IsOpenBtn_Deck0Btn_Mix1_2 ()
	{
        return IsOpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._1_UNIT_MIX);
    }
	
	public bool IsOpenBtn_Deck0Btn_Mix2_2 ()
	{
        return IsOpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._2_UNIT_EVOL);
    }
	
	public bool IsOpenBtn_Deck0Btn_List_2 ()
	{
        return IsOpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._3_UNIT_LIST);
    }
	
	public bool IsOpenBtn_Deck0Btn_Sall_2 ()
	{
        return IsOpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._4_UNITR_SALL);
    }
	
	public bool IsOpenBtn_Deck0Btn_Momo1_2 ()
	{
        return IsOpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._5_MOMONGA_1);
    }
	
	public bool IsOpenBtn_Deck0Btn_Momo2_2 ()
	{
        return IsOpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._6_MOMONGA_2);
    }
	
	public bool IsOpenBtn_Deck0Btn_Zukan_2 ()
	{
        return IsOpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._7_UNIT_ZUKAN);
    }

    void OpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList _btnList)
    {
        // Stores the open state in PlayerPrefs under the enum member's name, which
        // cls_SysmteData.Init reads back on the next start, and sets the in-memory flag.
        PlayerPrefs.SetInt(_btnList.ToString(), 1);
        m_SystemData.m_Menu_DeckBtnFlag[(int)_btnList] = true;
    }

	//ボタンを開く
    public void OpenBtn_Deck0Btn_Edit()
	{
        OpenBtn_Deck0Btn( SubMenu_DECK0_Menu.BtnList._0_DECK_EDIT );
    }
	
	public void OpenBtn_Deck0Btn_Mix1()
	{
        OpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._1_UNIT_MIX);
    }
	
	public void OpenBtn_Deck0Btn_Mix2()
	{
        OpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._2_UNIT_EVOL);
    }
	
	public void OpenBtn_Deck0Btn_List()
	{
        OpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._3_UNIT_LIST);
    }
	
	public void OpenBtn_Deck0Btn_Sall()
	{
        OpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._4_UNITR_SALL);
    }
	
	public void OpenBtn_Deck0Btn_Momo1()
	{
        OpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._5_MOMONGA_1);
    }
	
	public void OpenBtn_Deck0Btn_Momo2()
	{
        OpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._6_MOMONGA_2);
    }
	
	public void OpenBtn_Deck0Btn_Zukan()
	{
        OpenBtn_Deck0Btn(SubMenu_DECK0_Menu.BtnList._7_UNIT_ZUKAN);
    }

    /// <summary>
    /// Deck cost cap, set from the player experience row for the current level.
    /// </summary>
    public int M_MaxCost { get { return m_UserData.m_MaxCost; } }

    //UserDataの初期化
    void UserInit()
    {
    }

    void NextLvelExpCalc()
    {
        m_UserData.m_NextExp = GetNextLvelExp();
    }
    public int GetNextLvelExp()
    {
        int ret = 0;
        // Gap to the next level for the current level; 0 when the level has no row.
        PlayerExpMaster.Param		param	= DataLoader.GetMasterData< PlayerExpMaster >().sheets[ 0 ].list.Find( n=>n.playerLV == m_UserData.m_LV );
        if(param != null)
        {
            ret = param.differenceEXP;
        }

        return ret;

    }

    //レベルアップ
    public void LvelUp()
    {
        // The level is raised first so that both the next-experience value and the deck cost cap
        // are read from the new level's row. Experience left over from the previous level is not
        // carried into m_NextExp here.
        m_UserData.m_LV++;
        NextLvelExpCalc();
        var lv_cs = DataLoader.GetMasterData<PlayerExpMaster>().sheets[0].list.Find(n => n.playerLV == m_UserData.m_LV);
        if (lv_cs != null)
        {
            m_UserData.m_MaxCost = lv_cs.deckCost;
        }
    }

    //次のレベルまでのEXP　からEXPを減算し、オーバーフローを超えたCalも返す
    public int NextExpCalc(int exp)
    {
        int ret = 0;
        // Subtracts the gain from the remainder. Overshooting clamps the remainder at 0 and
        // returns the excess: 50 left with 80 gained returns 30.
        m_UserData.m_NextExp -= exp;
        if (m_UserData.m_NextExp < 0)
        {
            ret = m_UserData.m_NextExp * -1;
            m_UserData.m_NextExp = 0;
        }
        else
        {
            // Without an overshoot the remainder is returned negated: 50 left with 20 gained
            // leaves 30 and returns −30, so a positive result means the level was reached.
            ret = m_UserData.m_NextExp * -1;
        }
        return ret;
    }

    //お金を足す
    public void MonneyCalc(int monney)
    {
        // No cap is applied here; IsMonneyOver is the separate check.
        m_UserData.m_GameMonney += monney;
    }


    //お金を足すと上限オーバーか
    public bool IsMonneyOver(int _monney = 0)
    {
        // Uses ≥, so reaching MAX_MONEY exactly counts as over.
        return m_UserData.m_GameMonney + _monney >= MAX_MONEY;
    }

    //ＥＸＰを足す
    public void ExpCalc(int exp)
    {
        m_UserData.m_ExpTotal += exp;
    }

	public void UpdateStaminaTimeer()
	{
	    m_UserData.UpdateStamina();
	}

	public float GetStaminaTimeerParcent( )
	{
		return m_UserData.GetStaminaTimerPercent( );
	}

	public float GetStaminaTimeerParcent_Over( )
	{
		return m_UserData.GetStaminaTimeerParcent_Over( );
	}



	//ｽﾀﾐﾅが	stamina以上あるかどうか
	public bool IsStaminaReduce( int stamina )
	{
		bool ret = false;
		// True when current stamina covers the cost, equality included.
		if ( m_UserData.m_stamina >= stamina ) ret = true;
		return ret;
		
	}

	//ｽﾀﾐﾅがstamina決められたｽﾀﾐﾅ上限値以上あるかどうか
	public bool IsMaxStaminaReduce( int stamina )
	{
		bool ret = false;
		// Compares against the maximum stamina, not the current amount.
		if ( m_UserData.m_staminaMax >= stamina ) ret = true;
		return ret;
	}


	public void StaminaRecover_WMony( ShopNetwork.ShopMoneyInfo getMoneyInfo )
	{
        LHDebug.Log("StaminaRecover_WMony");

		// Adds a full maximum to the current stamina, so it can go above the maximum, and clears
		// the recovery countdown.
		m_UserData.SetStaminaMax();

        // Premium currency is replaced by the shop response's total, not adjusted.
        m_UserData.m_WebMonney = getMoneyInfo.getTotal;
	}

	//ｼｬﾓﾝﾈｷｰ足す/引く
	public void WebMonneyCalc	( int webMonney )
	{
		// Negative values subtract; nothing stops the balance going below zero.
		m_UserData.m_WebMonney += webMonney ;
	}

	//ｼｬﾓﾝﾈｷｰがWebMonney以上あるかどうか
	public bool IsWebMonneyReduce( int webMonney )
	{
		bool ret = false ;
		if ( m_UserData.m_WebMonney >= webMonney ) ret = true ;

		return ret ;
	}

	/// <summary>
	/// Positions in m_TutorialFlags.
	/// </summary>
	enum TUTORIAL_ENUM
	{
		//進化前チュートリアル進行中
		UP_GRADE =  0 , 

		//進化チュートリアル進行中
		EVOLUTION = 1 , 
	}

    /// <summary>
    /// Chooses which stat GetCharacterPow and GetUseUnitPow compute.
    /// </summary>
    enum em_Prams
    {
        COST = 0,
        HP,
        ATK,
        SP,
    }

    public bool IsTutrialProgres_Evolution()
    {
        // A flag of 1 means this tutorial is in progress; m_TutorialFlags needs at least two
        // entries.
        return m_UserData.m_TutorialFlags[(int)TUTORIAL_ENUM.EVOLUTION] == 1;
    }

    public bool IsTutrialProgres_UpGrade()
    {
        return m_UserData.m_TutorialFlags[(int)TUTORIAL_ENUM.UP_GRADE] == 1;
    }

/// <summary>
/// Player profile, currencies and the stamina timer. SetStamina converts server times to client
/// time, and UpdateStamina is then called repeatedly to count stamina up.
/// </summary>
[Serializable]
public class cls_UserData
{
	//プレイヤ名
	public string m_UserName;
	//レベル
	public int m_LV;
	//トータル経験値 レート計算用として使う
	public int m_ExpTotal;
    //次のレベルまで必要な経験値
    public int m_NextExp;

    //スタミナ数値
    [SerializeField] int currStamina;

    public int m_stamina { get { return currStamina; } }

    //スタミナ時限式の最大値
    [SerializeField] int toStamina;

    public int m_staminaMax { get { return toStamina; } }

    /// <summary>
    /// Seconds until full recovery, truncated from the float value.
    /// </summary>
    private int remainSeconds;

    /// <summary>
    /// With isStaminaTimeOne true this holds the seconds until the next single point, the remainder
    /// modulo 300.
    /// </summary>
    public int m_stamina_time { get; private set; }
    /// <summary>
    /// Seconds needed to recover one point.
    /// </summary>
    private int STAMINA_RECOVER_ONE_TIME = 300;
    private bool isStaminaTimeOne = true;
    public int StaminaRemainSeconds { get { return remainSeconds; } }

    /// <summary>
    /// Seconds from the SetStamina call until full recovery; it is also the upper bound
    /// UpdateStamina clamps to.
    /// </summary>
    private float recoverSeconds;
    private float recoverProgress;
    private float recoverProgressOver;


    /// <summary>
    /// Client clock minus server clock; it shifts server times into client time.
    /// </summary>
    private System.TimeSpan dltSpan;
    /// <summary>
    /// Client-clock time at which stamina is full.
    /// </summary>
    private System.DateTime tgtDate;


    //ゲーム内のお金
    public int m_GameMonney;
	public int M_GameMonney   { get { return m_GameMonney   ; } set { m_GameMonney = value; } } 

	//個人アカウントに紐付いたお金（購入即反映）
	public int m_WebMonney;
    //web上で参照できるお金
	public int m_WebMonneyFree;
    //個人アカウントに紐付いたお金（購入時にデータ格納）
    public int m_WebMonneyToll;

	//ﾌﾚﾝﾄﾞﾎﾟｲﾝﾄ（購入ポイント）
	public int m_FriendPoint;

	//所持キャラ数
	public int m_UnitCntMax;
   
	//無課金で伸ばせる値
	public int m_UnitExCntMax;

	//コスト上限
	public int m_MaxCost ;

    //フォロワー数
    public int m_FollowerCount;
    public int m_NewFollowerCnt;
    public int m_GuerrillaID;
    /// <summary>
    /// Indexed by TUTORIAL_ENUM.
    /// </summary>
    public int[] m_TutorialFlags;

    public void setFollwerNewCount(int followerCnt)
    {
        // The previous count must be read before the new one is saved. The difference is the
        // number of new followers: 12 stored and 15 now gives 3, and a drop gives a negative
        // value.
        int oldFollowerCnt = PlayerPrefs.GetInt(KEY_PLPFS_FOLLOWER_CNT, 0);
        m_FollowerCount = followerCnt;
        PlayerPrefs.SetInt(KEY_PLPFS_FOLLOWER_CNT, m_FollowerCount);
        m_NewFollowerCnt = m_FollowerCount - oldFollowerCnt;
    }

    public void InitStamina()
    {
        // Resets the displayed countdown to the full recovery time.
        SetRemainSeconds(recoverSeconds);
    }

    public void UpdateStamina()
    {
        // The remaining time is clamped between 0 and the initial recovery time, so a clock moved
        // backwards cannot make it grow.
        SetRemainSeconds(Mathf.Clamp((float)(tgtDate - System.DateTime.Now).TotalSeconds, 0, recoverSeconds));

		// One point is added when the remaining time falls below what the points still missing
		// after the next one would need. With maximum 10 and current 7 that is 600 seconds, then
		// 300 for the next point, so each call adds at most one point.
		if (toStamina > currStamina && remainSeconds <= (toStamina - currStamina - 1) * STAMINA_RECOVER_ONE_TIME)
        {
            currStamina++;
        }
    }

    public void SetServerTime(System.DateTime clientDate, string serverTime)
    {
        System.DateTime serverDate;
        // The offset changes only if the server time parses; otherwise the earlier offset, or
        // zero, stays.
        if (NwAtimeBase.TryParseDateTime(serverTime, out serverDate))
        {
            dltSpan = clientDate - serverDate;
            LHDebug.Log("dltSpan: " + dltSpan.ToString());
        }
    }
    /// <summary>
    /// fromTime is the server's current time, which sets the clock offset; toTime is the server
    /// time at which stamina is full.
    /// </summary>
    public void SetStamina(int toStamina, int fromStamina, string toTime, string fromTime = null)
    {
        LHDebug.Log("*********** stamina");
        LHDebug.Log("from: " + fromStamina);
        LHDebug.Log("to: " + toStamina);
        LHDebug.Log("fromTime: " + fromTime);
        LHDebug.Log("toTime: " + toTime);

        this.currStamina = fromStamina;
        this.toStamina = toStamina;
        recoverSeconds = 0f;

        System.DateTime clientDate = System.DateTime.Now;
        if (!string.IsNullOrEmpty(fromTime))
        {
            SetServerTime(clientDate, fromTime);
        }
        System.DateTime serverDate;
        // A countdown exists only when stamina is below the maximum and the time parses; otherwise
        // recoverSeconds stays 0, which means already full.
        if (fromStamina < toStamina && NwAtimeBase.TryParseDateTime(toTime, out serverDate))
        {
            tgtDate = serverDate + dltSpan;
			
			
            // Example: the server says full in 30 minutes and the client clock is 5 minutes ahead,
            // so the target moves 5 minutes later on the client and the countdown is 1800 seconds,
            // six points at 300 each.
            recoverSeconds = (float)(tgtDate - clientDate).TotalSeconds;
        }
        SetRemainSeconds(recoverSeconds);
    }

    void SetRemainSeconds(float second)
    {
        remainSeconds = (int)second;
		// Example: 1000 seconds remaining shows 100 seconds until the next point.
		m_stamina_time = isStaminaTimeOne ? remainSeconds % STAMINA_RECOVER_ONE_TIME : remainSeconds;
        if (toStamina > 0)
        {
            // Progress is measured against a recovery from zero to the maximum: maximum 10 (3000
            // seconds) with 1000 remaining gives 0.667.
            recoverProgress = Mathf.Clamp(1f - (float)remainSeconds / (toStamina * STAMINA_RECOVER_ONE_TIME), 0f, 1f);
        }
        else
        {
            recoverProgress = 0f;
        }
        // Share of stamina above the maximum, relative to the maximum: 15 current with a maximum
        // of 10 gives 0.5, clamped to 0..1.
        recoverProgressOver = Mathf.Clamp((float)(currStamina - toStamina) / toStamina, 0f, 1f);
    }

    public void SetStaminaMax()
    {
        currStamina += toStamina;
        recoverSeconds = 0f;
        SetRemainSeconds(recoverSeconds);
    }

    public float GetStaminaTimerPercent()
    {
        return recoverProgress;
    }

    public float GetStaminaTimeerParcent_Over()
    {
        return recoverProgressOver;
    }
}



/// <summary>
/// Rental friend list with one selected entry; the parameterless accessors read whichever entry
/// m_selectFriendNo points at.
/// </summary>
[Serializable]
public class cls_FriendData
{
	private int m_selectFriendNo;
    cls_oneFriendData m_selectFriendData;

	public cls_FriendData()
	{
	}

	public int M_selectFriendNo
    {
        get { return m_selectFriendNo; }
        set {
            // A value at or above the list count is replaced by 0.
            if (m_FriendDataS.Count <= value)
            {
                LHDebug.Log("Buff over is " + value + "the  m_FriendDataS");
                LHDebug.Log("value = 0");
                value = 0;
            }
            m_selectFriendNo = value;  
        }
    }

	public cls_oneFriendData M_selectFriendData
    { 
        get { return m_selectFriendData; }
        set { m_selectFriendData = value; }
    }

    /// <summary>
    /// Serialized entry exposed by M_TutorialFriend; it is not part of the rental list.
    /// </summary>
    [SerializeField] cls_oneFriendData m_TutorialFriend;
    //フレンド一覧
    [SerializeField] List<cls_oneFriendData> m_FriendDataS = new List<cls_oneFriendData>();
    public List<cls_oneFriendData> M_FriendDataS
    { 
        get { return m_FriendDataS; } 
    }

    //ネットワークから受け取ったフレンド情報をリストへ格納
    public void SetFriendDATA( NwCmdRentalList.Data00[] _data )
    {
        // Replaces the whole list; the selected index is not changed, so it may point at a
        // different friend afterwards.
        m_FriendDataS.Clear();
        foreach (var data in _data)
        {
            m_FriendDataS.Add(new cls_oneFriendData(data));

            Debug.Log( "@@@@@@@@@@@ v: " + data._00 + " " + data._01);
        }
    }

    /// <summary>
    /// The numbered accessors read position num directly and throw if it is out of range.
    /// </summary>
    public string FriendUserId(int num)
    {   
        return m_FriendDataS[num].m_UserId;
    }

    public string FriendName(int num)
    {   
        return m_FriendDataS[num].m_Name;
    }

    public int FriendLV(int num)
    {   
        return m_FriendDataS[num].m_LV;
    }


    public int FriendUnitMasterID(int num)
    {   
        return m_FriendDataS[num].m_UnitMastarID;
    }

    public int FriendUnitLV(int num)
    {   
        return m_FriendDataS[num].m_UnitLV;
    }
    #region Modify


    /// <summary>
    /// The parameterless accessors use the current selection; GetCardData_FRIEND builds the friend
    /// card from these.
    /// </summary>
    public string FriendUserId()
    {   
        return m_FriendDataS[ m_selectFriendNo ].m_UserId;
    }

    public string FriendName()
    {   
        return m_FriendDataS[ m_selectFriendNo ].m_Name;
    }

    public int FriendLV()
    {   
        return m_FriendDataS[ m_selectFriendNo ].m_LV;
    }


    public int FriendUnitMasterID(  )
    {   
        return m_FriendDataS[ m_selectFriendNo ].m_UnitMastarID;
    }

    public int FriendUnitLV()
    {   
        return m_FriendDataS[ m_selectFriendNo ].m_UnitLV;
    }

    #endregion

    public cls_oneFriendData M_TutorialFriend { get { return m_TutorialFriend; } }

}

/// <summary>
/// One friend or rental entry, together with a card built from its unit id and level for sorting
/// and display.
/// </summary>
[Serializable]
public class cls_oneFriendData
{

    public string m_UserId; //userId
    public string m_Name;   //ﾕｰｻﾞｰﾈｰﾑ
    public int m_LV;        //レベル

    public string m_UnitDataID; //検　ﾌﾚﾝﾄﾞへ渡す
    public int m_UnitMastarID;
    public int m_UnitLV;

    public System.DateTime	m_LastLogin;
    public bool m_IsFollow; //ﾌﾚﾝﾄﾞど基本が入る
    public int m_HelperPoint; //助っ人貸し出し回数
    [SerializeField]public cls_OneCardData  m_Card;

    public cls_oneFriendData           (NwDataFriendFollow data) 
    {
        // Maps the follow record's fields in the order setData expects, with the follow state
        // taken from field _03.
        setData(data._00 , data._01 , data._02 , data._04 , data._05 , data._06 , data._07 , data._03);
    }
    public cls_oneFriendData           (NwCmdRentalList.Data00 _data) 
    {
        // The rental record carries experience instead of a level, so a temporary card with that
        // unit id turns the experience into a level via ExpToLv.
        var carddataTeumps = new cls_OneCardData(_data._05, 0, _data._07, 0, 0,0,1 );
        var unitLv = carddataTeumps.ExpToLv(_data._07);
        m_HelperPoint = _data._02;
        // The rental record has no last-login time, so a fixed timestamp in the parsed format is
        // used.
        setData(_data._00, _data._01, _data._03, _data._06, _data._05, unitLv, "2000-01-01 00:00:00", _data._04);
    }

    public cls_oneFriendData           (string userId, string name,int LV , string unitDataID ,int unitMastarID , int unitLV , string lastLogin , int followState) 
    {
        setData( userId, name,LV, unitDataID, unitMastarID, unitLV, lastLogin, followState);
    }


    void setData(string userId, string name,int LV , string unitDataID ,int unitMastarID , int unitLV , string lastLogin , int followState)
    {
        m_UserId = userId;
        m_Name = name;
        m_LV = LV;
        m_UnitDataID = unitDataID;
        m_UnitMastarID = unitMastarID;
        m_UnitLV = unitLV;
        // The string must match "yyyy-MM-dd HH:mm:ss" exactly or ParseExact throws.
        m_LastLogin = DateTime.ParseExact(lastLogin, "yyyy-MM-dd HH:mm:ss",null);
        // Follow states 1 and 3 count as following; every other value counts as not following.
        m_IsFollow = followState == 1 || followState == 3;
        // The card carries the friend unit's id and level and takes the unit data id as its unique
        // number.
        m_Card = new cls_OneCardData(m_UnitMastarID, m_UnitLV, 0,0,0,0,1);
        m_Card.M_UsedNo = m_UnitDataID;
    }

    public void setCardData()
    {
        // Rebuilds the card from the stored id and level; the new card's unique number is not set.
        m_Card = new cls_OneCardData(m_UnitMastarID, m_UnitLV, 0, 0, 0, 0, 1);
    }

    #region Modify

    static public int CompareBy_LastLogin(cls_oneFriendData a, cls_oneFriendData b)
    {
		// Newer logins sort first. The difference is cut to whole minutes, so logins within the
		// same minute compare equal: b 90 seconds after a gives 1.
		return (int)((b.m_LastLogin - a.m_LastLogin).TotalMinutes);
    }

    static public int CompareBy_Rarity(cls_oneFriendData a , cls_oneFriendData b)
    {
        if (b.m_Card.M_Rera == a.m_Card.M_Rera)
        {
            return	CompareBy_MasterID(a, b);
        }
        // Higher rarity first; ties fall back to master id in ascending order.
        return	(int)b.m_Card.M_Rera - (int)a.m_Card.M_Rera;
    }

    static public	int		CompareBy_Cost		( cls_oneFriendData a , cls_oneFriendData b )
    {
        if ( b.m_Card.M_cost == a.m_Card.M_cost )
        {
            return	CompareBy_MasterID(a, b);
        }
        return	b.m_Card.M_cost - a.m_Card.M_cost ;
    }

    static public	int		CompareBy_LV		( cls_oneFriendData a , cls_oneFriendData b )
    {
        if ( b.m_Card.M_LV == a.m_Card.M_LV )
        {
            return	CompareBy_MasterID(a, b);
        }
        return	b.m_Card.M_LV - a.m_Card.M_LV ;
    }

    static public int CompareBy_Element(cls_oneFriendData a, cls_oneFriendData b)
    {
        if (a.m_Card.M_element == b.m_Card.M_element)
        {
            return CompareBy_MasterID(a, b);
        }
        // Element and tribe sort in ascending enum order, with ties by master id.
        return (int)a.m_Card.M_element - (int)b.m_Card.M_element;
    }

    static public int CompareBy_Tribe(cls_oneFriendData a, cls_oneFriendData b)
    {
        if (a.m_Card.M_Tribe == b.m_Card.M_Tribe)
        {
            return CompareBy_MasterID(a, b);
        }
        return (int)a.m_Card.M_Tribe - (int)b.m_Card.M_Tribe;
    }



    static public	int		CompareBy_HP		( cls_oneFriendData a , cls_oneFriendData b )
    {
        if ( b.m_Card.M_HP == a.m_Card.M_HP )
        {
            return	CompareBy_MasterID(a, b);
        }
        return	b.m_Card.M_HP - a.m_Card.M_HP ;
    }

    static public	int		CompareBy_ATK		( cls_oneFriendData a , cls_oneFriendData b )
    {
        if ( b.m_Card.M_ATK == a.m_Card.M_ATK )
        {
            return	CompareBy_MasterID(a, b);
        }
        return	b.m_Card.M_ATK - a.m_Card.M_ATK ;
    }

    static public	int		CompareBy_REC		( cls_oneFriendData a , cls_oneFriendData b )
    {
        // Treats every pair as equal.
        return	0 ;
    }

    static public int CompareBy_MasterID(cls_oneFriendData a, cls_oneFriendData b)
    {
        return a.m_Card.m_CardMaster_ID - b.m_Card.m_CardMaster_ID;
    }

    static public int CompareBy_FOLLOW(cls_oneFriendData a, cls_oneFriendData b)
    {

        // Followed friends sort before the others; two entries with the same follow state compare
        // equal.
        int ret = 1;
        if (a.m_IsFollow == b.m_IsFollow)
        {
            ret = 0;
        }
        else if (a.m_IsFollow)
        {
            ret = -1;
        }
        return ret;
    }


    //ﾌﾚﾝﾄﾞ優先 レア度優先 キャラ名優先 キャラレベル優先
    static public	int		CompareBy_ADV_FRIEND		( cls_oneFriendData a , cls_oneFriendData b )
    {
        // Priority: followed first, then higher rarity, then lower master id, then higher unit
        // level.
        int ret = 0;

        ret = CompareBy_FOLLOW(a, b);
        if (ret != 0)   return ret;

        ret = (int)b.m_Card.M_Rera - (int)a.m_Card.M_Rera;
        if (ret != 0)   return ret;

        ret = CompareBy_MasterID(a, b);
        if (ret != 0)   return ret;

        ret = b.m_Card.M_LV - a.m_Card.M_LV;
        if (ret != 0) return ret;



        return ret;
    }


    #endregion

}

//使用可能な最大のユニットの情報を持っておくリスト
//5の倍数を基礎とするとして
//ﾕﾆｯﾄを増やすのもこっち
//(今もってるﾕﾆｯﾄの「ユニークID」だけじゃなく、他に持っておきたい情報があったらここで)
[Serializable]
public class cls_AllItemData
{
    /// <summary>
    /// Raised by AddOneCardData and never lowered by removals, so it counts every card ever added.
    /// </summary>
    [SerializeField] int m_CardTotalGetCount;
    [SerializeField] int m_SelectDeck;
    [SerializeField]List<cls_DeckData_Menu> m_DeckList;

    public cls_AllItemData()
    {
    }

    public int GetDeckMomongaNo(int deck_cnt ) 
    { 
        // The Momonga id stored on one deck; the deck index must exist.
        return M_DeckList[ deck_cnt ].m_selectMomongaID; 
    } 
    public List<int> GetDeckMomongaNoList( ) 
    { 
        List< int > ret = new List< int >(); 
        foreach( var deck in M_DeckList ) 
        { 
            ret.Add( deck.m_selectMomongaID ); 
        } 

        return ret; 
    } 
    public void SetDeckMomongaNo(int _DeckNo , int  _MomoId) 
    { 
        M_DeckList[ _DeckNo ].m_selectMomongaID = _MomoId ; 
    } 

    public int M_SelectDeck { get { return m_SelectDeck ; } set { m_SelectDeck = value; } }

    /// <summary>
    /// Creates an empty list if serialization left the field null.
    /// </summary>
    public List<cls_DeckData_Menu> M_DeckList
    {
        get
        {
            if (m_DeckList == null)
            {
                m_DeckList = new List<cls_DeckData_Menu>();
            }
            return m_DeckList;
        }
    }

    [SerializeField] List<cls_OneCardData> m_UseCards = new List<cls_OneCardData>();

    public int GetUsedCardCount()
    {
        return m_UseCards.Count;
    }

    #region 初期
    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(int CARD_USE_MAX, int _5CARD_MAX)
    {
        Init_Normal(CARD_USE_MAX, _5CARD_MAX);
    }



    /// <summary>
    /// 初期化
    /// </summary>
    public void Init_Normal(int CARD_USE_MAX, int _5CARD_MAX)
    {
    
        //仲間にしたユニットを格納している
        m_UseCards = new List<cls_OneCardData>();

        //色々で使う
        m_DeckList = new List<cls_DeckData_Menu>();


        #region 初期値入力
        // Each deck starts with five empty "0" slots, the friend markers and an all-empty field
        // array.
        for (int i = 0; i < _5CARD_MAX; i++)
        {
            m_DeckList.Add(new cls_DeckData_Menu("0", "0", "0", "0", "0"));
        }
        #endregion
    }
    #endregion

    //ユニットがあるか調べる(使用中のユニットのIDから)
    public bool IsUsedNoAlive(string UniqueNo)
    {
        // True when any stored card has that unique number.
        return !(m_UseCards.Find(x => x.M_UsedNo == UniqueNo) == null);
    }

    //一つのユニットクラスを返す
    //UniqueNo　…　「ユニークID」
    public cls_OneCardData GetOneCardData(string UniqueNo)
    {

        // "0" means an empty slot and gives a new all-zero card.
        if (UniqueNo == "0")
        {
            return SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_NON( );
        }

        var data= m_UseCards.Find(x => x.M_UsedNo == UniqueNo);


        // Any other number not found is treated as the friend, so friend markers and stale numbers
        // give the selected friend's card.
        if (data == null)
        {
            LHDebug.Log("No(" + UniqueNo + ") is not match the m_getCountr");
            LHDebug.Log("Friends treats");
            return	SingletonMonoBehaviour< CommonDataManager >.Instance.GetCardData_FRIEND( );
        }

        return data;
        

    }


    // ﾕﾆｯﾄの所持ﾘｽﾄ　ｲﾝﾃﾞｯｸｽ(unitNo)から検索（ﾕﾆｯﾄのｲﾝﾃﾞｯｸｽ(usedNo)ではない）
    public bool IsUsedCardData(string No)
    {
        var data = m_UseCards.Find(x => x.M_UsedNo == No);
        if (data == null)
        {
            return false;
        }

        return true;
    }

    //UseCardsに入っているユニットの「ユニークID」を渡す
    public string GetCounter(int no)
    {
        // no is a position in the owned list and must be in range.
        return m_UseCards[no].M_UsedNo;
    }

    //ユニーク番号とユニットキャラクラスを渡す
    public string AddOneCardData(string _UniqNo, cls_OneCardData data )
    {
        m_CardTotalGetCount++;
        // The unique number is written onto the card before it is stored, so later lookups by that
        // number find this object.
        data.M_UsedNo =  _UniqNo ;
        m_UseCards.Add(data);
        LHDebug.Log("カード追加 ユニークＩＤ" + _UniqNo + "　マスターＩＤ" + data.m_CardMaster_ID);

		// Marks the card's master id in the zukan flags; the id must be below the flag list's
		// length.
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_SystemData.SetZukanFlag (data.m_CardMaster_ID); 

        return data.M_UsedNo;
    }

    //ユニットを削除
    public void DecOneCardData(cls_OneCardData data)
    {
        // Removes by reference, so the exact object returned by GetOneCardData must be passed.
        m_UseCards.Remove(data);
    }

    //チュートリアルカードを削除
    public void TutorialUnitDec()
    {
        // FindAll collects the cards first so none is removed while the list is being enumerated.
        // Each unique number must parse as an integer.
        var tempCardList = m_UseCards.FindAll(n=>int.Parse(n.M_UsedNo) <= -1);
        foreach (var card in tempCardList)
        {
            DecOneCardData(card);
        }
    }

    //すべてのユニットのNEWフラグをFALSEに変える
    public void NewCheckNegative()
    {
        foreach (var data in m_UseCards)
        {
            data.m_NewCheck = false;
        }
    }

    //IDリストにあるユニットをすべて持っているかどうか
    public bool IsUsedCardList(List<int> Id_list)
    {
        // Changes the caller's list: zeros are dropped, and each owned card removes one matching
        // id. Example: [3,3,5] with owned ids 3 and 5 leaves [3], so the result is false.
        Id_list.RemoveAll( n => n == 0 );
        foreach (var data in m_UseCards)
        {
            if (Id_list.Count <= 0 )
            {
                break;
            }
            Id_list.Remove(data.m_CardMaster_ID);
        }

        return Id_list.Count <= 0 ;

    }



    /// <summary>
    /// ユニットの進化
    /// <param name="_UsedNo">ユーザーが所有しているユニット固有番号</param> 
    /// </summary>
    public void ChangeCardData(string _UsedNo,  NwCmdUnitEvo cmd)
    {
        // The evolved unit replaces the old card, which is removed first, under the new unique
        // number from the response.
        NwDataPlayerUnit data = cmd.outParam._02 ;
        var unit_base = m_UseCards.Find( n=>n.M_UsedNo == _UsedNo );
        m_UseCards.Remove(unit_base);

        AddOneCardData(
            data._00,
			new CommonDataManager.cls_OneCardData(data._01,data._02,data._03 , data._09 , data._10 , data._11 , data._07 , data._08 , data._04 , data._05 , data._06)
            );


        //ﾃﾞｯｷの再設定
        foreach (var deck in  M_DeckList)
        {
            // Every deck slot that held the old unique number now holds the new one, so decks keep
            // pointing at the evolved unit.
            for (int i = 0; i < deck.M_5Card_to_userCards.Length; i++)
            {
                if (deck.M_5Card_to_userCards[i] == _UsedNo)
                {
                    deck.M_5Card_to_userCards[i] = data._00;
                }
            }
        }
    }

    public void ChangeCardData(string _UsedNo, NwCmdTutorialEndevo cmd)
    {
        // Every unit in the tutorial response is added after the old card is removed; deck slots
        // are not re-pointed here.
        NwDataPlayerUnit[] datas  = cmd.outParam._01;
        var unit_base = m_UseCards.Find(n => n.M_UsedNo == _UsedNo);
        m_UseCards.Remove(unit_base);

        foreach( var data in datas )
        {
            AddOneCardData(
                data._00,
                new CommonDataManager.cls_OneCardData(data._01, data._02, data._03, data._09, data._10, data._11, data._07, data._08, data._04, data._05, data._06)
                );
        }
    }
}


/// <summary>
/// One deck: seven slot strings (five own units and two friend markers), a thirteen-entry field
/// array of slot indices, the chosen Momonga and cached totals.
/// </summary>
[Serializable]
public class cls_DeckData_Menu
{
    //フレンド情報はユーザーIDで参照する
    public const string USER_CARD_FRIEND = "-2";
    /// <summary>
    /// Field value that points at the first friend slot.
    /// </summary>
    public const int CARD_5_FRIEND_POS = 5;
    /// <summary>
    /// Field value for an empty position; the lookups return 0 or null for it.
    /// </summary>
    public const int NO_SET_FIELD = -1;
    

	/// <summary>
	// 5体配置のユニット情報(ソートで並べ替えたりのために1次配列にしている)
	/// </summary>
    [SerializeField] string[] m_5Card_to_userCards;

	/// <summary>
	// 13枚の表示情報
	/// </summary>
    [SerializeField] int[] m_FieldNo_13;

    public int m_selectMomongaID;

    //法則があるので計算で出せるけど念のため
    [SerializeField] public int m_TotalCost;
    [SerializeField] public int m_TotalHP;
    [SerializeField] public int m_TotalATK;
    [SerializeField] public int m_Total_SP;

    private cls_DeckData_Menu() { }

    public cls_DeckData_Menu(string id_set_1, string id_set_2, string id_set_3, string id_set_4, string id_set_5)
	{
        // Slots 5 and 6 always start as friend markers; ChangeDeckAllCard only rewrites slots 0–4.
        m_5Card_to_userCards = new string[]{ id_set_1, id_set_2, id_set_3, id_set_4, id_set_5, USER_CARD_FRIEND, USER_CARD_FRIEND };
        // Twelve empty positions, and the last one points at the friend slot.
        m_FieldNo_13         = new int[]{ NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, NO_SET_FIELD, CARD_5_FRIEND_POS } ; 
    }

    public string[] M_5Card_to_userCards { get { return m_5Card_to_userCards; } }
    public int[] M_FieldNo_13 { get { return m_FieldNo_13; } }

    public int M_TotalCost { get { return m_TotalCost; } }
    public int M_TotalHP { get { return m_TotalHP; } }
    public int M_TotalATK { get { return m_TotalATK; } }
    public int M_Total_SP { get { return m_Total_SP; } }


	//システムから変更を受けたときに変える　ＨＰテーブルなど
	public	void	TotalStateReset()
    {
        // Totals are cleared and then summed over every non-friend slot. An empty "0" slot is
        // still visited and counted through the placeholder card; an owned unit adds its cost and
        // its HP, ATK and SP at its own level, bonuses included.
        m_TotalCost = 0;
        m_TotalHP = 0;
        m_TotalATK = 0;
		m_Total_SP = 0 ;


        for ( int i = 0 ; i < m_5Card_to_userCards.Length ; i++ )
        {
            string id = m_5Card_to_userCards[ i ] ;

            if ( id == USER_CARD_FRIEND )
                continue ;

            //リストから取得、ﾚﾍﾞﾙはﾕﾆｯﾄのﾚﾍﾞﾙ
            var u_lv = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseCards_LV( id ) ;

            m_TotalCost += SingletonMonoBehaviour< CommonDataManager >.Instance.GetUseUnitCOST( id ) ;
            m_TotalHP += SingletonMonoBehaviour< CommonDataManager >.Instance.GetUseUnitHP( id , u_lv ) ;
            m_TotalATK += SingletonMonoBehaviour< CommonDataManager >.Instance.GetUseUnitATK( id , u_lv ) ;
			m_Total_SP += SingletonMonoBehaviour< CommonDataManager >.Instance.GetUseUnit_SP( id  , u_lv) ;
        }
    }

}
#region Modify



[Serializable]
public class cls_StageData
{


    public int m_SelectArea = 0;

    public int m_SelectStage = 0;

    public int m_SelectStageMasterId = 0;

    public	string		m_SelectEventName ;

    /// <summary>
    /// Seconds, set by SetBattleTimer from user text.
    /// </summary>
    public float m_BattleTimer;

    public DIFFICULT  m_Difficult;
	
	/// <summary>
	/// Set back to Normal by StageInit in Awake.
	/// </summary>
	public AreaType m_AreaType = 0;

    public int m_DungeonType = 0;

    public bool m_IsMulti = false ;

    public bool m_IsHost = false ;

    public DungeonNetWork.DungeonDATA m_DATA = new DungeonNetWork.DungeonDATA() ;

    #region サーバーから取得した共通情報 
    public bool                            m_NormalArea_Active = false;
    /// <summary>
    /// The area and stage version numbers and arrays are filled by SetData_NetWorkUpdate.
    /// </summary>
    public int                             m_NormalArea_MasterVer;
    public NwDataDungeonNormalArea[]       m_NormalArea_DATA;
    public bool                            m_NormalStage_Active = false;
    public int                             m_NormalStage_MasterVer;
    public NwDataDungeonNormalStage[]      m_NormalStage_DATA;

    public bool                            m_EventArea_Active = false;
    public int                             m_EventArea_MasterVer;
    public NwDataDungeonEventArea[]        m_EventArea_DATA;
    public bool                            m_EventStage_Active = false;
    public int                             m_EventStage_MasterVer;
    public NwDataDungeonEventStage[]       m_EventStage_DATA;


    public bool                            m_MultiArea_Active = false;
    public int                             m_MultiArea_MasterVer;
    public NwDataMultiAreaInfo[]           m_MultiArea_DATA;
    public bool                            m_MultiStage_Active = false;
    public int                             m_MultiStage_MasterVer;
    public NwDataMultiStageInfo[]          m_MultiStage_DATA;

    public bool                            m_MultiEventArea_Active = false;
    public int                             m_MultiEventArea_MasterVer;
    public NwDataMultiAreaInfo[]           m_MultiEventArea_DATA;
    public bool                            m_MultiEventStage_Active = false;
    public int                             m_MultiEventStage_MasterVer;
    public NwDataMultiStageInfo[]          m_MultiEventStage_DATA;

    public NwDataDungeonNormalArea         m_NewOpenArea_DATA;//新しいエリアを開けた時のデータ

    public int m_MemSingleAreaID;   //ｼﾝｸﾞﾙ　開幕はいったエリア
    public int m_MemMultiAreaID;   //ﾏﾙﾁ　開幕はいったエリア

    public int m_MemSingleStageMasterID;   //ｼﾝｸﾞﾙ　開幕に対して最後にタップしたｽﾃｰｼﾞ
    public int m_MemMultiStageMasterID;   //ﾏﾙﾁ　開幕に対して最後にタップしたｽﾃｰｼﾞ
    #endregion

	public	int		m_logicLv_StockCard;	//現在のﾊﾟｰﾄﾅｰに従う場合のｽﾄｯｸｶｰﾄﾞのだすﾊﾟﾜｰ
	public	int		m_logicLv_BoostCard;	//現在のﾊﾟｰﾄﾅｰに従わずｾｯﾃｨﾝｸﾞ上の場合のｽﾄｯｸｶｰﾄﾞのだすﾊﾟﾜｰ

}

#endregion


public enum DIFFICULT
{   
	DIFF_0_TUTORIAL = 0,
	DIFF_1_BEGINNER,
	DIFF_2_NORMAL,
	DIFF_3_HARD,
	DIFF_4_PROFESSIONAL,
	DIFF_5_ULTIMATE,
	DIFF_6_NIGHTMARE,
	DIFF_7_MANIA,
}

public enum	PARTNER_SELECT
{							
	R , B , G , Y , P 		
}



public enum AreaType
{
	Normal = 0,
	Event = 1,
	MultiEvent = 2,
}


/// <summary>
/// ソートの種類
/// </summary>
public enum E_SORT_TYPE
{
	/// <summary>
	/// Values are implicit after SORT_0_ID, so SORT_6_Type takes 7 and every later member is one
	/// above its name: SORT_7_HP is 8, SORT_13_SaleValue is 14 and MAX is 16.
	/// </summary>
	SORT_0_ID					= 0 ,

	SORT_1_GetOrder				,

	SORT_2_Rare					,

	SORT_3_Cost					,

	SORT_4_Level				,

	SORT_5_Element				,

	SORT_6_Tride				,
    SORT_6_Type                 ,

	SORT_7_HP					,

    SORT_8_Attack,

	SORT_9_SkillPower						,

	SORT_10_Range				,

    SORT_11_Plus_Value          ,

    SORT_12_Favorite            ,
    SORT_13_SaleValue           ,

    SORT_00_DECK                ,
    MAX                         ,
}


/// <summary>
/// ソートの種類
/// </summary>
public enum E_FRIEND_SORT_TYPE
{
	/// <summary>
	/// Implicit values run from 0 to 9, in the same order as the names, and MAX is 10.
	/// </summary>
	SORT_0_COST					= 0 ,

	SORT_1_HP					 ,

	SORT_2_Level				,

	SORT_3_Rare					,

	SORT_4_ATK					 ,

	SORT_5_Regist				 ,

	SORT_6_Attr				 ,

    SORT_7_Login             ,
    SORT_8_Type              ,

    SORT_9_FOLLOW            ,

    MAX                      ,
}



    /// <summary>
    /// 使用するキャラクラス
    /// </summary>
    [Serializable]
    public class cls_OneCardData
    {
        /// <summary>
        /// Backs M_UsedNo, the unique number that every lookup in cls_AllItemData matches against.
        /// </summary>
        [SerializeField] private string m_getCountr;
        public bool m_FavoriteCheck=false;
        /// <summary>
        /// The short constructor sets this true; the network constructor takes it from the record.
        /// </summary>
        public bool m_NewCheck=false;
        //マスターID
        public int m_CardMaster_ID;

        //レベル
        [SerializeField]  private int m_LV  ;
        //経験値
        [SerializeField]  private int m_exp;
        //拡張値
        [SerializeField]  private int m_ext_HP_cnt;
        [SerializeField]  private int m_ext_ATK_cnt;
        [SerializeField]  private int m_ext_SP_cnt;
        //スキルレベル
        [SerializeField]  private int m_Skill_LV;
        [SerializeField]  private int m_Skill_Exp;

        [SerializeField]  private string m_GetTime = string.Empty;

        /// <summary>
        /// Starts empty; M_actionIDList and M_ActionNum_List project its two fields.
        /// </summary>
        [SerializeField] List<str_ACTION_DATA> m_action = new List<str_ACTION_DATA>();

        [Serializable]
        struct str_ACTION_DATA
        {
            public int m_ActionID;
            public int m_ActionNum_MAX;
        }

        public cls_OneCardData() { }
        public cls_OneCardData(
            int id,
            int lv,
            int exp,
            int ext_HP = 0,
            int ext_ATK = 0,
			int ext_SP = 0,
            int skill_lv = 1,
            int skill_exp = 0
            )
        {
            m_CardMaster_ID = id;
            // Any card built through this constructor starts marked as new.
            m_NewCheck = true;

            m_LV = lv;
            m_ext_HP_cnt = ext_HP;
            m_ext_ATK_cnt = ext_ATK;
			m_ext_SP_cnt = ext_SP;

            m_Skill_LV = skill_lv;

			// For id -2 the constructor stops here, so exp stays 0 and no master data is read.
			if(id == -2)
			{
				LHDebug.Log( "id:" + id  +" is FRIEND" );
				return;
			}


            //exp が0なら現LVの経験値をｾｯﾄする
            m_exp = exp == 0 ? NowLV_Exp() : exp;

        }

        //ネットから受け取った値でｾｯﾄする
        public cls_OneCardData(
            int id,
            int lv,
            int exp,
            int ext_HP,
            int ext_ATK,
            int ext_SP,
            int skill_lv,
            int skill_exp,
            int favrite,
            int _New,
            string _GetTime
            )
        {
            // Stores the server values as given without master lookups; nonzero favorite and new
            // fields become true.
            m_CardMaster_ID = id;
            m_LV = lv;
            m_exp = exp;
            m_ext_HP_cnt = ext_HP;
            m_ext_ATK_cnt = ext_ATK;
            m_ext_SP_cnt = ext_SP;
            m_Skill_LV = skill_lv;
            m_Skill_Exp = skill_exp;
            m_NewCheck = Convert.ToBoolean(_New);
            m_FavoriteCheck = Convert.ToBoolean(favrite);
            m_GetTime = _GetTime;
        }

        /// <summary>
        /// ユニークナンバー 取得
        /// </summary>
        public string M_UsedNo
        {
            get { return m_getCountr; }
            set { m_getCountr = value; }
        }

        public string M_GetTime
        {
            get { return m_GetTime; }
            set { m_GetTime = value; }
        }


        public bool Is_Max_LV()
        {
            // True once the level reaches the master maxLv.
            return M_LV >= M_MaxLV;
        }

        #region ExpExt
		/// <summary>
		/// Cumulative experience at the master maximum level; Calc_Mix1_Exp caps gains at this
		/// value.
		/// </summary>
		public int	M_MAX_EXP { get { return LV_Exp( M_MaxLV ) ; } }
        public int M_ext_HP_cnt { get { return m_ext_HP_cnt; } private set { m_ext_HP_cnt = value; } }
        public int M_ext_ATK_cnt { get { return m_ext_ATK_cnt; } private set { m_ext_ATK_cnt = value; } }
        public int M_ext_SP_cnt { get { return m_ext_SP_cnt; } private set { m_ext_SP_cnt = value; } }

        public int M_Skill_LV { get { return m_Skill_LV; } set { m_Skill_LV = value; } }
        public int M_Skill_Exp { get { return m_Skill_Exp; } private set { m_Skill_Exp = value; } }

        public int M_Skill_Cnt
        {
            get
            {
                var cMaster = DataLoader.GetMasterData<CharaMaster>();
                var sMaster = DataLoader.GetMasterData<SkillMaster>();
                var c_param = cMaster.sheets[0].list.Find(n => n.id == m_CardMaster_ID);
                var s_param = sMaster.sheets[0].list.Find(n => n.id == c_param.id_activeSkill);
                // Uses left after the skill level: count 10 at skill level 3 gives 8.
                return s_param.count - m_Skill_LV + 1;
            }
        }


        public int GET_POW_MAX
        {
            get { return POW_MAX; }
        }


        /// <summary>
        /// Builds a new list on each read, so changes to it do not affect the card.
        /// </summary>
        public List<int> M_actionIDList
        {
            get
            {
                List<int> ret = new List<int>( );
                foreach( var val in m_action )
                {
                    ret.Add(val.m_ActionID);
                }
                return ret;
            }
        }


        public List<int> M_ActionNum_List
        {
            get
            {
                List<int> ret = new List<int>();
                foreach (var val in m_action)
                {
                    ret.Add(val.m_ActionNum_MAX);
                }
                return ret;
            }
        }



        #endregion

		#region Chara_Element

		/// <summary>
		/// These master-derived properties search the first sheet on every read and assume the
		/// character id exists there.
		/// </summary>
		public	string		M_Name { get { return DataLoader.GetMasterData< CharaMaster >().sheets[ 0 ].list.Find( n=>n.id == m_CardMaster_ID ).name; } }

		//レア度
		public	CharaMaster.Rare		M_Rera { get { return DataLoader.GetMasterData< CharaMaster >().sheets[ 0 ].list.Find( n=>n.id == m_CardMaster_ID ).rare; } }
		
		//消費コスト
		public	int		M_cost { get { return DataLoader.GetMasterData< CharaMaster >().sheets[ 0 ].list.Find( n=>n.id == m_CardMaster_ID ).cost; } }

        //レベル
        public int M_LV { get { return m_LV; } set { m_LV = value; } }

        //経験値
        public int M_exp { get { return m_exp; } }

		//属性
		public	CharaMaster.Element		M_element { get { return DataLoader.GetMasterData< CharaMaster >().sheets[ 0 ].list.Find( n=>n.id == m_CardMaster_ID ).element; } }

        //部族
        public CharaMaster.Tribe M_Tribe { get { return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).tribe; ; } }

        public string GetTrideText()
        {
            return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).GetTrideName();
        }


        public CharaMaster.Type M_Type { get { return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).type; } }

        public string GetTypeText()
        {
            return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).GetTypeName();
        }

        public bool Is_MatrialType()
        {
            // True for the five material types: Strengthening, Evolution, PlusStrengthening,
            // SkillStrengthening and Sale.
            return M_Type == CharaMaster.Type.Strengthening || M_Type == CharaMaster.Type.Evolution || M_Type == CharaMaster.Type.PlusStrengthening || M_Type == CharaMaster.Type.SkillStrengthening || M_Type == CharaMaster.Type.Sale;
        }

        //画像
        public string M_unitTexName { get { return DataLoader.GetMasterData< CharaMaster >().sheets[ 0 ].list.Find( n=>n.id == m_CardMaster_ID ).unitTexName; } }

		//敵に表示する画像
		public	string		M_EnemyTexName { get { return DataLoader.GetMasterData< CharaMaster >().sheets[ 0 ].list.Find( n=>n.id == m_CardMaster_ID ).unitTexName; } }

        public int M_saleValue { get { return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find( n => n.id == m_CardMaster_ID).saleValue; } }


		#endregion

        #region BaseExt

        /// <summary>
        /// Each stat is the master growth value at the current level plus the extension bonus,
        /// count times rate.
        /// </summary>
        public int M_HP { get { return M_HP_BASE+ M_HP_EXT; } }
        public int M_HP_BASE { get { return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).HP_Growth(M_LV); } }
        public int M_HP_EXT { get { return m_ext_HP_cnt * CommonDataManager.EXT_RATE_HP;} }

        public int M_ATK { get { return M_ATK_BASE + M_ATK_EXT; } }
        public int M_ATK_BASE { get { return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).ATK_Growth(M_LV); } }
        public int M_ATK_EXT { get { return ( M_ext_ATK_cnt * CommonDataManager.EXT_RATE_ATK); } }

		public int M_SP { get { return M_SP_BASE+ M_SP_EXT; } }
		public int M_SP_BASE { get { return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).SKILLPOWER_Growth(m_LV); } }
		public int M_SP_EXT { get { return M_ext_SP_cnt * CommonDataManager.EXT_RATE_SP; } }

        /// <summary>
        /// Sum of the three extension counts.
        /// </summary>
        public int M_extTotalCnt { get { return (m_ext_HP_cnt + m_ext_ATK_cnt) + M_ext_SP_cnt; } }
        /// <summary>
        /// Space left under EXT_MAX_CNT: counts of 30, 40 and 20 leave 10, and a sum of 120 gives
        /// 0, not −20.
        /// </summary>
        public int M_extTotalMargin { get { return Mathf.Max((EXT_MAX_CNT - M_extTotalCnt), 0); } }

		#endregion

		#region StandBySkill

        /// <summary>
        /// First-tier stand-by skill at the current level; GetStanbySkillId_1_LV does the tier
        /// search.
        /// </summary>
        public int M_StanbySkillId_1 { get { return GetStanbySkillId_1_LV( M_LV  ); } }

        public string M_StanbySkillId_1_Name
        {
            get
            {
                return DataLoader.GetMasterData<StandBySkillMaster>().sheets[0].list.Find(n => n.id == M_StanbySkillId_1).name;
            }
        }
        public string M_StanbySkillId_1_Name_OnReturn
        {
            get
            {
                return DataLoader.GetMasterData<StandBySkillMaster>().sheets[0].list.Find(n => n.id == M_StanbySkillId_1).name_or;
            }
        }


        public string M_SSkill_TypeDetileSpriteName
        {
            get
            {
                return DataLoader.GetMasterData<StandBySkillMaster>().sheets[0].list.Find(n => n.id == M_StanbySkillId_1).M_TypeDetileSpriteName;
            }
        }

        public string M_StanbySkillId_1_Description
        {
            get
            {
                return DataLoader.GetMasterData<StandBySkillMaster>().sheets[0].list.Find(n => n.id == M_StanbySkillId_1).effectDescription;
            }
        }


        /// <summary>
        /// Tiers are checked from A6 down, and the first one with a skill id whose unlock level the
        /// unit has reached gives its probability; with none unlocked the result is 0.
        /// </summary>
        public float M_StanbySkillId_1_Percent
        {
            get
            {
                var master = DataLoader.GetMasterData< CharaMaster >().sheets[0].list.Find(n => n.id == m_CardMaster_ID);

		        if ( master.standBySkillID_A6 != 0 && master.skillLv_A6 <= M_LV )
                {
			        return master.probability_A6;
		        }
                if ( master.standBySkillID_A5 != 0 && master.skillLv_A5 <= M_LV )
                {
			        return master.probability_A5 ;
		        }
                if ( master.standBySkillID_A4 != 0 && master.skillLv_A4 <= M_LV )
                {
			        return master.probability_A4 ;
		        }
                if (master.standBySkillID_A3 != 0 && master.skillLv_A3 <= M_LV)
                {
			        return master.probability_A3 ;
		        }
                if ( master.standBySkillID_A2 != 0 && master.skillLv_A2 <= M_LV )
                {
			        return master.probability_A2 ;
		        }
                if ( master.standBySkillID_A1 != 0 && master.skillLv_A1 <= M_LV )
                {
			        return master.probability_A1 ;
		        }

                return 0;
            }
        }


		public	StandBySkillMaster.Type		M_StanbySkillId_1_Type
		{
			get{ return DataLoader.GetMasterData< StandBySkillMaster >().sheets[0].list.Find(n => n.id == M_StanbySkillId_1 ).type;}
		}

        public int M_StanbySkillId_1_NextID { get { return GetStanbySkillId_1_LV(M_StanbySkillId_1_NextLV); } }

        /// <summary>
        /// Unlock level of the tier after the highest unlocked one. Example: A1 unlocks at 1 and A2
        /// at 10, so a level 5 unit gets 10. It is 0 once A6 is unlocked, and A1's level when no
        /// tier is unlocked yet.
        /// </summary>
        public int M_StanbySkillId_1_NextLV
        {
            get
            {
                var master = DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID);
                if ( master.standBySkillID_A6 != 0 && master.skillLv_A6 <= M_LV )
                {
                        return 0;
                }
                if ( master.standBySkillID_A5 != 0 && master.skillLv_A5 <= M_LV )
                {
                        return master.skillLv_A6;
                }
                if ( master.standBySkillID_A4 != 0 && master.skillLv_A4 <= M_LV )
                {
                        return master.skillLv_A5;
                }
                if (master.standBySkillID_A3 != 0 && master.skillLv_A3 <= M_LV)
                {
                        return master.skillLv_A4;
                }
                if ( master.standBySkillID_A2 != 0 && master.skillLv_A2 <= M_LV )
                {
                        return master.skillLv_A3;
                }
                if ( master.standBySkillID_A1 != 0 && master.skillLv_A1 <= M_LV )
                {
                        return master.skillLv_A2;
                }
                if (master.standBySkillID_A1 != 0)
                {
                        return master.skillLv_A1;
                }

                return 0;
            }
        }

        public string M_StanbySkillId_1_NextName
        {
            get
            {
                return DataLoader.GetMasterData<StandBySkillMaster>().sheets[0].list.Find(n => n.id == M_StanbySkillId_1_NextID).name;
            }
        }


        /// <summary>
        /// Counts tiers with a skill id whose unlock level is still above the current level.
        /// </summary>
        public int M_StanbySkillId_1_NotGetCnt
        {
            get
            {
                var getCnt = 0;
                var master = DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID);
                if (master.standBySkillID_A6 != 0 && master.skillLv_A6 > M_LV)
                {
                    getCnt++;
                }
                if (master.standBySkillID_A5 != 0 && master.skillLv_A5 > M_LV)
                {
                    getCnt++;
                }
                if (master.standBySkillID_A4 != 0 && master.skillLv_A4 > M_LV)
                {
                    getCnt++;
                }
                if (master.standBySkillID_A3 != 0 && master.skillLv_A3 > M_LV)
                {
                    getCnt++;
                }
                if (master.standBySkillID_A2 != 0 && master.skillLv_A2 > M_LV)
                {
                    getCnt++;
                }
                if (master.standBySkillID_A1 != 0 && master.skillLv_A1 > M_LV)
                {
                    getCnt++;
                }

                return getCnt;
            }
        }

        //LVから検索して戻す
        public int GetStanbySkillId_1_LV(int _lv)
        {
            // Checks tiers from A6 down and returns the first skill id whose unlock level is at
            // most _lv, or 0 if none is unlocked.
            var master = DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID);

            if ( master.standBySkillID_A6 != 0 && master.skillLv_A6 <= _lv )
            {
                return master.standBySkillID_A6 ;
            }
            if ( master.standBySkillID_A5 != 0 && master.skillLv_A5 <= _lv )
            {
                return master.standBySkillID_A5 ;
            }
            if ( master.standBySkillID_A4 != 0 && master.skillLv_A4 <= _lv )
            {
                return master.standBySkillID_A4 ;
            }
            if ( master.standBySkillID_A3 != 0 && master.skillLv_A3 <= _lv )
            {
                return master.standBySkillID_A3 ;
            }
            if ( master.standBySkillID_A2 != 0 && master.skillLv_A2 <= _lv )
            {
                return master.standBySkillID_A2 ;
            }
            if ( master.standBySkillID_A1 != 0 && master.skillLv_A1 <= _lv )
            {
                return master.standBySkillID_A1 ;
            }

            return 0;
        }

        public int GetStanbySkillId_1_LV_Multi(int _lv)
        {
            // Uses the same tier test, but the returned ids run the other way: the A6 match gives
            // multiStandbySkillId1 and the A1 match gives multiStandbySkillId6.
            var master = DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID);

            if ( master.standBySkillID_A6 != 0 && master.skillLv_A6 <= _lv )
            {
                return master.multiStandbySkillId1 ;
            }
            if ( master.standBySkillID_A5 != 0 && master.skillLv_A5 <= _lv )
            {
                return master.multiStandbySkillId2 ;
            }
            if ( master.standBySkillID_A4 != 0 && master.skillLv_A4 <= _lv )
            {
                return master.multiStandbySkillId3 ;
            }
            if ( master.standBySkillID_A3 != 0 && master.skillLv_A3 <= _lv )
            {
                return master.multiStandbySkillId4 ;
            }
            if ( master.standBySkillID_A2 != 0 && master.skillLv_A2 <= _lv )
            {
                return master.multiStandbySkillId5 ;
            }
            if ( master.standBySkillID_A1 != 0 && master.skillLv_A1 <= _lv )
            {
                return master.multiStandbySkillId6 ;
            }

            return 0;
        }



        public int M_StanbySkillId_2
        {
            get
            {

                var master = DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find( n=>n.id == m_CardMaster_ID );
                // The B tiers are also searched from B6 down, but a tier matches when its level is
                // at or above the unit's level.
                if ( master.standBySkillID_B6 != 0 && master.skillLv_B6 >= M_LV )
                {
                    return master.standBySkillID_B6 ;
                }
                if ( master.standBySkillID_B5 != 0 && master.skillLv_B5 >= M_LV )
                {
                    return master.standBySkillID_B5 ;
                }
                if ( master.standBySkillID_B4 != 0 && master.skillLv_B4 >= M_LV )
                {
                    return master.standBySkillID_B4 ;
                }
                if ( master.standBySkillID_B3 != 0 && master.skillLv_B3 >= M_LV )
                {
                    return master.standBySkillID_B3 ;
                }
                if ( master.standBySkillID_B2 != 0 && master.skillLv_B2 >= M_LV )
                {
                    return master.standBySkillID_B2 ;
                }
                if ( master.standBySkillID_B1 != 0 && master.skillLv_B1 >= M_LV )
                {
                    return master.standBySkillID_B1 ;
                }

                return 0;
            }
        }

        public string M_StanbySkillId_2_Name
        {
            get
            {   
                return DataLoader.GetMasterData<StandBySkillMaster>().sheets[0].list.Find(n => n.id == M_StanbySkillId_2).name;
            }
        }


        public float M_StanbySkillId_2_Percent 
        {
            get
            {   
                var master = DataLoader.GetMasterData< CharaMaster >().sheets[ 0		 ].list.Find( n=>n.id == m_CardMaster_ID ) ;

		        if ( master.standBySkillID_B6 != 0 && master.skillLv_B6 >= M_LV )
                {
			        return master.probability_B6 ;
		        }
                if ( master.standBySkillID_B5 != 0 && master.skillLv_B5 >= M_LV )
                {
			        return master.probability_B5 ;
		        }
                if ( master.standBySkillID_B4 != 0 && master.skillLv_B4 >= M_LV )
                {
			        return master.probability_B4 ;
		        }
                if ( master.standBySkillID_B3 != 0 && master.skillLv_B3 >= M_LV )
                {
			        return master.probability_B3 ;
		        }
                if ( master.standBySkillID_B2 != 0 && master.skillLv_B2 >= M_LV )
                {
			        return master.probability_B2 ;
		        }
                if ( master.standBySkillID_B1 != 0 && master.skillLv_B1 >= M_LV )
                {
			        return master.probability_B1 ;
		        }

                return 0;
            }
        }


		public	StandBySkillMaster.Type		M_StanbySkillId_2_Type
		{
			get{ return DataLoader.GetMasterData< StandBySkillMaster >().sheets[0].list.Find(n => n.id == M_StanbySkillId_2).type;}
		}
		#endregion


		#region skill

        /// <summary>
        /// Active skill id from the master; Calc_Mix1_SkillExp compares it between base and
        /// materials.
        /// </summary>
        public int M_skillId { get { return DataLoader.GetMasterData< CharaMaster >().sheets[0].list.Find(n => n.id == m_CardMaster_ID).id_activeSkill;  } }

        public int M_skill_MaxLV
        {
            get
            {
                var sMaster = DataLoader.GetMasterData<SkillMaster>();
                return sMaster.sheets[0].list.Find(n => n.id == M_skillId).level_max;
            }
        }


        public string M_ActiveSkill_NAME
        {
            get
            {
                return DataLoader.GetMasterData<SkillMaster>().sheets[0].list.Find(n => n.id == M_skillId).name;
            }
        }
        public string M_ActiveSkill_NAME_OnReturn
        {
            get
            {
                return DataLoader.GetMasterData<SkillMaster>().sheets[0].list.Find(n => n.id == M_skillId).name_or;
            }
        }

        #endregion

        #region LeaderSkill

        public int M_L_skillId
        {
            get
            {
                return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).id_leaderSkill;
            }
        }


        public string M_L_skill_NAME
        {
            get
            {
                return DataLoader.GetMasterData<LeaderSkillMaster>().sheets[0].list.Find(n => n.masterID == M_L_skillId).name;
            }
        }

        public string M_L_skill_EXPLANTION
        {
            get
            {
                return DataLoader.GetMasterData<LeaderSkillMaster>().sheets[0].list.Find(n => n.masterID == M_L_skillId).explanation;
            }
        }

        #endregion

        #region LvExt

        public int M_MaxLV
        {
            get
            {
                return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).maxLv;
            }

        }

        public int M_MaxExtCnt
        {
            get
            {
                // Always EXT_MAX_CNT; it does not vary per character.
                return EXT_MAX_CNT;
            }
        }

        public int M_MaxSkillCnt
        {
            get
            {
                var cMaster = DataLoader.GetMasterData<CharaMaster>();
                var sMaster = DataLoader.GetMasterData<SkillMaster>();

                var c_param = cMaster.sheets[0].list.Find(n => n.id == m_CardMaster_ID);
                var s_param = sMaster.sheets[0].list.Find(n => n.id == c_param.id_activeSkill);

                return s_param.level_max ;
            }
        }

        #endregion

        public bool Is_Max_SKIL_LV()
        {
            return M_Skill_LV >= M_MaxSkillCnt;
        }

        public CharaMaster.LvType M_LvType
        {
            get
            {
                return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).lvType;
            }
        }

        public CharaMaster.ExpType M_ExpType
        {
            get
            {
                return DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).expType;
            }
        }

        /// <summary>
        /// 経験値計算
        /// </summary>
        /// <param name="_exp"></param>
        /// <returns>経験値の余り</returns>
        public int Exp_AddCalc(int _exp)
        {
            // Gains at most one level per call. Example: 30 short with 50 gained adds 30, raises
            // the level and returns 20. With 10 gained it adds 10 and returns −20, so callers
            // repeat while the result is positive.
            var nextExp = NextLV_Remaining();   //次のレベルまで
            if (_exp >= nextExp)
            {   //次のﾚﾍﾞﾙに上がれる
                m_exp += nextExp;
                m_LV++;
                return _exp - nextExp;   //ｵｰﾊﾞｰﾌﾛｰ分
            }
            m_exp += _exp;
            return _exp - nextExp;   //ｵｰﾊﾞｰﾌﾛｰ分(0以下)
        }

        /// <summary>
        /// レベルから必要ポイントの割り出し
        /// </summary>
        /// <param name="in_lv"></param>
        /// <returns></returns>
        private int LV_Exp(int in_lv)
        {
            // Cumulative experience for a level from the table of this card's experience type; a
            // level with no row, such as 0, gives 0.
            var master = DataLoader.GetMasterData<ExpTableData>();
            var list = new List<ExpMaster.Param>(master.GetTableDatas(M_ExpType));
            var exp = list.Find(n => n.lv == in_lv);

            var ret = (exp == null) ? 0 : exp.TotalExp;

            return ret;
        }

        /// <summary>
        /// 前のレベルまで
        /// </summary>
        /// <returns></returns>
        public int RevLV_Exp()
        {
            var ret = LV_Exp(M_LV - 1);

            return ret;
        }

        /// <summary>
        /// 現在のレベルまで
        /// </summary>
        /// <returns></returns>
        public int NowLV_Exp()
        {
            var ret = LV_Exp(M_LV);

            return ret;
        }

        /// <summary>
        /// 次レベルまで
        /// </summary>
        /// <returns></returns>
        public int NextLV_Exp()
        {
            var ret = LV_Exp(M_LV + 1);

            return ret;
        }


        /// <summary>
        /// 次レベルまで あといくつ
        /// </summary>
        /// <returns></returns>
        public int NextLV_Remaining()
        {
            // Cumulative total for the next level minus the experience held now.
            return NextLV_Exp() - m_exp;
        }

        /// <summary>
        /// 経験値からレベルに変換,マックスレベルを超えないように
        /// </summary>
        public int ExpToLv(int in_exp)
        {
            // Keeps the last level whose cumulative total is at most in_exp. Rows must be in
            // ascending order: with rows 0, 100 and 250 for levels 1–3, 180 experience gives level
            // 2. The result is capped at the character's maxLv.
            var master = DataLoader.GetMasterData<ExpTableData>();
            var list = new List<ExpMaster.Param>(master.GetTableDatas(M_ExpType));
            var ret = 0;
            foreach ( var n in list)
            {
                if (n.TotalExp > in_exp)
                {
                    break;
                }
                ret = n.lv;
            }

            return Mathf.Min(ret , M_MaxLV);

        }

        //素材としての経験値計算
        public float GetMaterialEXP(CommonDataManager.cls_OneCardData data)
        {
            // Called on the material with the base as argument: materialBase × material level ×
            // element bonus. Base 10 at level 3 with the same element gives 45.
            var mEXP = DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).materialBase;
            var lv = (float)1f * M_LV;
            var bon = GetElementBonus(data);
            return mEXP * lv * bon;
        }

        //属性ボーナス
        public float GetElementBonus(CommonDataManager.cls_OneCardData data)
        {
            // Materials sharing the base's element are worth 1.5 times as much.
            if(M_element == data.M_element)
            {
                return 1.5f;
            }
            return 1f;
        }

        ///強化に必要なZENNYの計算
        public int GetMixCost()
        {
            // Per-level power-up value from the master times the current level.
            var pram = DataLoader.GetMasterData<CharaMaster>().sheets[0].list.Find(n => n.id == m_CardMaster_ID).powerUpValue;
            return pram * M_LV;
        }


        #region スキルレベル

        /// <summary>
        /// 経験値からｽｷﾙﾚﾍﾞﾙを計算する
        /// ｛単：現在のｽｷﾙﾚﾍﾞﾙに必要な経験値｝
        /// </summary>
        /// <param name="in_lv"></param>
        /// <returns></returns>
        public int SkillLV_Exp(int in_lv)
        {
            //上昇式　(Lv)+(Lv-1)+...(Lv-N)
            var ret = 0;
            // Sums 0..in_lv−1, that is in_lv·(in_lv−1)/2: level 4 needs 6.
            for (int i = 0; i < in_lv; i++)
            {
                ret += i;
            }

            return ret;
        }

        /// <summary>
        /// 前のレベルに必要な経験値を求める
        /// </summary>
        /// <returns></returns>
        public int RevSkillLV_Exp()
        {
            var ret = SkillLV_Exp(M_Skill_LV - 1);

            return ret;
        }

        /// <summary>
        /// 現在のレベルに必要な経験値を求める
        /// </summary>
        /// <returns></returns>
        public int NowSkillLV_Exp()
        {
            var ret = SkillLV_Exp(M_Skill_LV);

            return ret;
        }

        /// <summary>
        /// 次のレベルに必要な経験値を求める
        /// </summary>
        /// <returns></returns>
        public int NextSkillLV_Exp()
        {
            var ret = SkillLV_Exp(M_Skill_LV + 1);

            return ret;
        }


        /// <summary>
        /// 次レベルまで あといくつ
        /// </summary>
        /// <returns></returns>
        public int NextSkillLV_Remaining()
        {
            return NextSkillLV_Exp() - M_Skill_Exp;
        }

        /// <summary>
        /// 現在のPOINTから現在のLVを導く(<=)
        /// </summary>
        /// <param name="in_exp"></param>
        /// <returns></returns>
        public int SkillExpToSkillLv(int in_exp)
        {
            var lv = 0;
            var remain = 0;
            // Counts how many of the thresholds 0, 1, 3, 6, … lie at or below in_exp, up to the
            // skill's maximum level: 4 experience gives level 3 because 6 is too high.
            for (int i = 0; i < M_skill_MaxLV; i++)
            {
                remain += i;

                if (remain <= in_exp)
                {
                    lv++;
                }
                else
                {
                    break;
                }

            }

            lv = Mathf.Clamp(lv, 0, M_skill_MaxLV);

            return lv;
        }
        /// <summary>
        /// 経験値計算
        /// </summary>
        /// <param name="_exp"></param>
        /// <returns></returns>
        public int SkillExp_AddCalc(int _exp)
        {
            // Same pattern as Exp_AddCalc for skill experience. Example: level 2 with 1 exp needs
            // 2 more to reach 3; adding 5 stores 3 exp, recomputes level 3 and returns 3 left
            // over.
            var nextExp = NextSkillLV_Remaining();   //次のレベルまで
            if (_exp >= nextExp)
            {   //次のﾚﾍﾞﾙに上がれる
                M_Skill_Exp += nextExp;
                M_Skill_LV = SkillExpToSkillLv(M_Skill_Exp);
                return _exp - nextExp;   //ｵｰﾊﾞｰﾌﾛｰ分
            }
            M_Skill_Exp += _exp;
            return _exp - nextExp;   //ｵｰﾊﾞｰﾌﾛｰ分(0以下)
        }

        #endregion


        //追加拡張
        public void AddExtra(int _Extra_HP, int _Extra_ATK, int _Extra_SP)
        {
            // No cap is applied here; Calc_Mix1_Extra limits the amounts to the margin first.
            M_ext_HP_cnt += _Extra_HP;
            M_ext_ATK_cnt += _Extra_ATK;
            M_ext_SP_cnt += _Extra_SP;
        }

        public void SetNetData(NwCmdUnitMix cmd)
        {
            // Replaces level, experience, extension counts and skill progress with the server's
            // mix result rather than adding to them.
            var _unit = cmd.outParam._03;
            m_LV = _unit;//レベル
            m_exp = cmd.outParam._05;//経験値
            m_ext_HP_cnt = cmd.outParam._08;//拡張値（ＨＰ）
            m_ext_ATK_cnt = cmd.outParam._09;//拡張値（ＡＴＫ）
            m_ext_SP_cnt = cmd.outParam._10;//拡張値（ＳＰ）
            m_Skill_LV = cmd.outParam._06;//ｽｷﾙﾚﾍﾞﾙ
            m_Skill_Exp = cmd.outParam._07;//ｽｷﾙ経験値
        }

        #region General
        static public int CompareBy_Master_ID(cls_OneCardData a, cls_OneCardData b)
        {
            // Ascending master id; the other card comparers fall back to it on ties.
            return	a.m_CardMaster_ID.CompareTo( b.m_CardMaster_ID ) ;
        }

        static public int CompareBy_GetCountr_NEW(cls_OneCardData a, cls_OneCardData b)
        {
			// Newest first by comparing the acquisition time strings; equal strings fall back to
			// master id.
			if(b.M_GetTime == a.M_GetTime)
			{
				return	CompareBy_Master_ID( a , b ) ;
			}
			return	b.M_GetTime.CompareTo( a.M_GetTime ) ;
        }

        static public int CompareBy_GetCountr_OLD(cls_OneCardData a, cls_OneCardData b)
        {
            // Oldest first, the mirror of CompareBy_GetCountr_NEW.
            if (a.M_GetTime== b.M_GetTime)
            {
                return CompareBy_Master_ID(a, b);
            }
            return a.M_GetTime.CompareTo(b.M_GetTime);
        }

        static public int CompareBy_Rarity(cls_OneCardData a , cls_OneCardData b)
        {
            if (b.M_Rera == a.M_Rera)
            {
                return	CompareBy_Master_ID(a, b);
            }
            // The comparers that call b.CompareTo(a) put higher values first; element, tribe and
            // type use a.CompareTo(b) for ascending order.
            return	b.M_Rera.CompareTo( a.M_Rera ) ;
        }

        static public	int		CompareBy_Cost		( cls_OneCardData a , cls_OneCardData b )
        {
            if ( b.M_cost == a.M_cost )
            {
                return	CompareBy_Master_ID(a, b);
            }
            return	b.M_cost.CompareTo( a.M_cost ) ;
        }

        static public	int		CompareBy_LV		( cls_OneCardData a , cls_OneCardData b )
        {
            if ( b.M_LV == a.M_LV )
            {
                return	CompareBy_Master_ID(a, b);
            }
            return	b.M_LV.CompareTo( a.M_LV ) ;
        }

        static public int CompareBy_Element(cls_OneCardData a, cls_OneCardData b)
        {
            if (a.M_element == b.M_element)
            {
                return CompareBy_Master_ID(a, b);
            }
            return a.M_element.CompareTo(b.M_element);
        }

        static public int CompareBy_Tribe(cls_OneCardData a, cls_OneCardData b)
        {
            if (a.M_Tribe == b.M_Tribe)
            {
                return CompareBy_Master_ID(a, b);
            }
            return a.M_Tribe.CompareTo(b.M_Tribe);
        }

        static public int CompareBy_Type(cls_OneCardData a, cls_OneCardData b)
        {
            if (a.M_Type == b.M_Type)
            {
                return CompareBy_Master_ID(a, b);
            }
            return a.M_Type.CompareTo(b.M_Type);
        }


        static public	int		CompareBy_HP		( cls_OneCardData a , cls_OneCardData b )
        {
            if ( b.M_HP == a.M_HP )
            {
                return	CompareBy_Master_ID(a, b);
            }
            return	b.M_HP.CompareTo( a.M_HP ) ;
        }

        static public	int		CompareBy_ATK		( cls_OneCardData a , cls_OneCardData b )
        {
            if ( b.M_ATK == a.M_ATK )
            {
                return	CompareBy_Master_ID(a, b);
            }
            return	b.M_ATK.CompareTo( a.M_ATK ) ;
        }
		
		static public	int		CompareBy_SP		( cls_OneCardData a , cls_OneCardData b )
        {
            if ( b.M_SP == a.M_SP )
            {
                return	CompareBy_Master_ID(a, b);
            }
            return	b.M_SP.CompareTo( a.M_SP ) ;
        }


        static public int CompareBy_EXT_CNT_TOTAL(cls_OneCardData a, cls_OneCardData b)
        {
            if (b.M_extTotalCnt == a.M_extTotalCnt)
            {
                return CompareBy_Master_ID(a, b);
            }
            return b.M_extTotalCnt.CompareTo(a.M_extTotalCnt);
        }

        static public int CompareBy_FAVORITE(cls_OneCardData a, cls_OneCardData b)
        {
            if (b.m_FavoriteCheck == a.m_FavoriteCheck )
            {
                return CompareBy_Master_ID(a, b);
            }
            // false sorts before true in bool.CompareTo, so reversing the operands puts favorites
            // first; the _rev version puts them last.
            return b.m_FavoriteCheck.CompareTo(a.m_FavoriteCheck);
        }

        static public int CompareBy_FAVORITE_rev(cls_OneCardData a, cls_OneCardData b)
        {
            if (a.m_FavoriteCheck == b.m_FavoriteCheck)
            {
                return CompareBy_Master_ID(a, b);
            }
            return a.m_FavoriteCheck.CompareTo(b.m_FavoriteCheck);
        }


        static public int CompareBy_SALE_VALUE(cls_OneCardData a, cls_OneCardData b)
        {
            if (b.M_saleValue == a.M_saleValue)
            {
                return CompareBy_Master_ID(a, b);
            }
            return b.M_saleValue.CompareTo(a.M_saleValue);
        }


        static public int CompareBy_ID(cls_OneCardData a, cls_OneCardData b)
        {
            // Same ordering as CompareBy_Master_ID.
            return a.m_CardMaster_ID.CompareTo(b.m_CardMaster_ID);
        }
        #endregion General


    }



#region Momonga Data[Memory MAX]


    /// <summary>
    /// One record per Momonga from master data; the manager's Momonga properties read these
    /// aggregates.
    /// </summary>
    [Serializable]
    public class cls_Data_MomongaAll
    {
        /// <summary>
        /// MomongaInit clears this list instead of creating it, so it must already exist when Awake
        /// runs.
        /// </summary>
        [SerializeField] List<cls_Data_Momonga> m_Data_Momonga;

        public cls_Data_MomongaAll()
        {
        }

        //モンガラットがあるアイテム
        public bool IsMomongaAttention
        {
            get
            {
                foreach (var data in m_Data_Momonga)
                {
                    // True when any Momonga is not acquired yet but has items, or when any stat
                    // that already has a level can level up with its current items.
                    if (
                        (!data.M_IsAcquired && data.M_ItemCnt_All > 0) 
                        || ( data.M_Lv_HP > 0 && data.Is_LVUP_OK_HP) 
                        || ( data.M_Lv_ATK > 0 && data.Is_LVUP_OK_ATK)  
                        || ( data.M_Lv_SP > 0 && data.Is_LVUP_OK_SP) 
                        || ( data.M_Lv_A_Skill > 0 && data.Is_LVUP_OK_A_Skill) 
                        )
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        //モンガラットが獲得されている
        public bool IsMomongaAcquired
        {
            get
            {
                foreach ( var data in m_Data_Momonga )
                {
                    if ( data.M_IsAcquired )
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        //モンガラット獲得済み数
        public int MomongaGetCnt
        {
            get
            {
                // Counts acquired records.
                return m_Data_Momonga.FindAll(n=> true == n.M_IsAcquired ).Count;
            }
        }


        //モンガラットを獲得　してリストに格納するだけ
        public void MomongaInit( )
        {
            // Rebuilds from the master, so earlier server values are lost until
            // SetData_NetWorkUpdate runs again.
            m_Data_Momonga.Clear();

            var master = DataLoader.GetMasterData<MomongaMaster>();
            foreach ( var val in master.sheets[0].list )
            {
                // Rows with id 0 are skipped here and in MomongaAllCnt.
                if ( val.MomongaId == 0 )
                {
                    continue;
                }
                // Every record starts at overload level 1 with zero levels and item counts.
                m_Data_Momonga.Add( new CommonDataManager.cls_Data_Momonga( val.MomongaId , val.name , 1 ) );
            }
        }

        //値をｾｯﾄ（ﾈｯﾄから受け取ったもの）
        public	void	SetData(int _momoNo , int _MomoId , bool _Acquired  , int _ItemCnt_HP , int _ItemCnt_ATK , int _ItemCnt_SP , int _ItemCnt_A_Skill  , int _Lv_HP , int _Lv_ATK , int _Lv_SP , int _Lv_A_Skill )
        {
            // The id must already exist from MomongaInit, because the found record is used without
            // a null check.
            var momonga = m_Data_Momonga.Find( n=>n.M_MomongaId == _MomoId );

            momonga.M_IsAcquired = _Acquired ;
            momonga.SetItemCnt(  _ItemCnt_HP ,  _ItemCnt_ATK ,  _ItemCnt_SP , _ItemCnt_A_Skill );
            momonga.SetLV( _Lv_HP , _Lv_ATK , _Lv_SP , _Lv_A_Skill );
        }

        public	cls_Data_Momonga	GetMomongaData(int No)
        {
            return m_Data_Momonga.Find( n=>n.M_MomongaId == No);
        }

    }

    /// <summary>
    /// モンガラット１体分の情報
    /// </summary>
    [Serializable]
    public class cls_Data_Momonga
    {
        [SerializeField] string m_MomongaName;
        [SerializeField] int m_MomongaId;
        [SerializeField] bool m_IsAcquired;
        /// <summary>
        /// Chooses the max-level sheet row; MomongaInit always sets it to 1.
        /// </summary>
        [SerializeField] int m_OverLoadLv;

        //所持アイテム数
        [SerializeField] int m_ItemCnt_HP;
        [SerializeField] int m_ItemCnt_ATK;
        [SerializeField] int m_ItemCnt_SP;
        [SerializeField] int m_ItemCnt_A_Skill;

        //レベル
        [SerializeField] int m_Lv_HP;
        [SerializeField] int m_Lv_ATK;
        [SerializeField] int m_Lv_SP;
        [SerializeField] int m_Lv_A_Skill;

        public cls_Data_Momonga()
        {
        }

        public cls_Data_Momonga(int momongaId, string name, int _OverLoadLv = 1)
        {
            m_MomongaId = momongaId;
            m_MomongaName = name;
            m_OverLoadLv = _OverLoadLv;
        }

        public string M_MomongaName { get { return m_MomongaName; } }
        public int M_MomongaId { get { return m_MomongaId; } }
        public bool M_IsAcquired { get { return m_IsAcquired; } set { m_IsAcquired = value; } }

        #region Master
        public string M_MomoIconTex { get { return GetMaster().iconTexName; } }
        public CharaMaster.Type M_MomoType { get { return GetMaster().m_type; } }
        public string M_MomoTypeName { get { return GetMaster().GetTypeName(); } }
        public string M_MomoDetailTypeName { get { return GetMaster().GetDetailTypeName(); } }
        public CharaMaster.Tribe M_MomoTride { get { return GetMaster().Tribe; } }
        public string M_MomoTrideName { get { return GetMaster().GetTrideName(); } }
        public string M_MomoDetailTrideName { get { return GetMaster().GetDetailTrideName(); } }
        public CharaMaster.Element M_Element { get { return GetMaster().element; } }
        #endregion

        #region Item
        public int M_ItemID_HP { get { return GetMomongaItemMaster(MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_HP).Id; } }
        public int M_ItemID_ATK { get { return GetMomongaItemMaster(MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_ATK).Id; } }
        public int M_ItemID_SP { get { return GetMomongaItemMaster(MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SP).Id; } }
        public int M_ItemID_SKILL { get { return GetMomongaItemMaster(MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SKILL).Id; } }

        public string M_ItemIconTex_HP { get { return GetMomongaItemMaster(MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_HP).iconTexName; } }
        public string M_ItemIconTex_ATK { get { return GetMomongaItemMaster(MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_ATK).iconTexName; } }
        public string M_ItemIconTex_SP { get { return GetMomongaItemMaster(MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SP).iconTexName; } }
        public string M_ItemIconTex_SKILL { get { return GetMomongaItemMaster(MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SKILL).iconTexName; } }

        public int M_ItemCnt_All { get { return m_ItemCnt_HP + m_ItemCnt_ATK + m_ItemCnt_SP + m_ItemCnt_A_Skill; } }

        //HP
        public int M_ItemCnt_HP { get { return m_ItemCnt_HP; } set { m_ItemCnt_HP = value; } }
        /// <summary>
        /// Items beyond the cumulative count the current level required.
        /// </summary>
        public int M_ItemNowCnt_HP { get { return m_ItemCnt_HP - GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_HP).HP_EXP; } }
        public int M_ItemTotalCnt_HP { get { return m_ItemCnt_HP; } }
        /// <summary>
        /// Cap used by AddMomongaItem: the current level's cumulative requirement plus 99.
        /// </summary>
        public int M_ItemTotalCntMax_HP { get { return GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_HP).HP_EXP + 99; } }
        public int M_ItemNextCnt_HP { get { return GetExpMasterSheet().list.Find(n => n.Lv == m_Lv_HP).HP_NEXT; } }
        /// <summary>
        /// Cumulative items needed for the next level, the current level's requirement plus its
        /// step.
        /// </summary>
        public int M_ItemNextTotalCnt_HP { get { return M_ItemNextCnt_HP + GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_HP).HP_EXP; } }
        /// <summary>
        /// Example: a level requirement of 20 and a step of 15 need 35 in total, so 40 held items
        /// allow a level-up unless HP is already at its maximum.
        /// </summary>
        public bool Is_LVUP_OK_HP { get { return !IS_Lv_MAX_HP && M_ItemTotalCnt_HP >= M_ItemNextTotalCnt_HP; } }

        //ATK
        public int M_ItemCnt_ATK { get { return m_ItemCnt_ATK; } set { m_ItemCnt_ATK = value; } }
        public int M_ItemNowCnt_ATK { get { return m_ItemCnt_ATK - GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_ATK).ATK_EXP; } }
        public int M_ItemTotalCnt_ATK { get { return m_ItemCnt_ATK; } }
        public int M_ItemTotalCntMax_ATK { get { return GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_ATK).ATK_EXP + 99; } }
        public int M_ItemNextCnt_ATK { get { return GetExpMasterSheet().list.Find(n => n.Lv == m_Lv_ATK).ATK_NEXT; } }
        public int M_ItemNextTotalCnt_ATK { get { return M_ItemNextCnt_ATK + GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_ATK).ATK_EXP; } }
        public bool Is_LVUP_OK_ATK { get { return !IS_Lv_MAX_ATK && M_ItemTotalCnt_ATK >= M_ItemNextTotalCnt_ATK; } }

        //SP
        public int M_ItemCnt_SP { get { return m_ItemCnt_SP; } set { m_ItemCnt_SP = value; } }
        public int M_ItemNowCnt_SP { get { return m_ItemCnt_SP - GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_SP).SP_EXP; } }
        public int M_ItemTotalCnt_SP { get { return m_ItemCnt_SP; } }
        public int M_ItemTotalCntMax_SP { get { return GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_SP).SP_EXP + 99; } }
        public int M_ItemNextCnt_SP { get { return GetExpMasterSheet().list.Find(n => n.Lv == m_Lv_SP).SP_NEXT; } }
        public int M_ItemNextTotalCnt_SP { get { return M_ItemNextCnt_SP + GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_SP).SP_EXP; } }
        public bool Is_LVUP_OK_SP { get { return !IS_Lv_MAX_SP && M_ItemTotalCnt_SP >= M_ItemNextTotalCnt_SP; } }

        //アクティブスキル
        public int M_ItemCnt_A_Skill { get { return m_ItemCnt_A_Skill; } set { m_ItemCnt_A_Skill = value; } }
        public int M_ItemNowCnt_A_Skill { get { return m_ItemCnt_A_Skill - GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_A_Skill).A_SKILL_EXP; } }
        public int M_ItemTotalCnt_A_Skill { get { return m_ItemCnt_A_Skill; } }
        public int M_ItemTotalCntMax_A_Skill { get { return GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_A_Skill).A_SKILL_EXP + 99; } }
        public int M_ItemNextCnt_A_Skill { get { return GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_A_Skill).A_SKILL_NEXT; } }
        public int M_ItemNextTotalCnt_A_Skill { get { return M_ItemNextCnt_A_Skill + GetExpMasterSheet().list.Find(n => n.Lv == M_Lv_A_Skill).A_SKILL_EXP; } }
        public bool Is_LVUP_OK_A_Skill { get { return !IS_Lv_MAX_A_SKILL && M_ItemTotalCnt_A_Skill >= M_ItemNextTotalCnt_A_Skill; } }
        #endregion

        #region Lv
        public int M_Lv_HP { get { return m_Lv_HP; } }
        public bool IS_Lv_MAX_HP { get { return M_Lv_HP >= M_MaxLv_HP; } }

        public int M_Lv_ATK { get { return m_Lv_ATK; } }
        public bool IS_Lv_MAX_ATK { get { return M_Lv_ATK >= M_MaxLv_ATK; } }

        public int M_Lv_SP { get { return m_Lv_SP; } }
        public bool IS_Lv_MAX_SP { get { return M_Lv_SP >= M_MaxLv_SP; } }

        public int M_Lv_A_Skill { get { return m_Lv_A_Skill; } }
        public bool IS_Lv_MAX_A_SKILL { get { return M_Lv_A_Skill >= M_MaxLv_A_Skill; } }

        /// <summary>
        /// Maximum levels come from the max-level sheet row for m_OverLoadLv; the _1 variants
        /// always read row 1.
        /// </summary>
        public int M_MaxLv_HP { get { return GetMaxLvMasterSheet().list.Find(n => n.Lv == m_OverLoadLv).HP_MAX_LV; } }
        public int M_MaxLv_ATK { get { return GetMaxLvMasterSheet().list.Find(n => n.Lv == m_OverLoadLv).ATK_MAX_LV; } }
        public int M_MaxLv_SP { get { return GetMaxLvMasterSheet().list.Find(n => n.Lv == m_OverLoadLv).SP_MAX_LV; } }
        public int M_MaxLv_A_Skill { get { return GetMaxLvMasterSheet().list.Find(n => n.Lv == m_OverLoadLv).A_SKILL_MAX_LV; } }

        public int M_MaxLv_HP_1 { get { return GetMaxLvMasterSheet().list.Find(n => n.Lv == 1).HP_MAX_LV; } }
        public int M_MaxLv_ATK_1 { get { return GetMaxLvMasterSheet().list.Find(n => n.Lv == 1).ATK_MAX_LV; } }
        public int M_MaxLv_SP_1 { get { return GetMaxLvMasterSheet().list.Find(n => n.Lv == 1).SP_MAX_LV; } }
        public int M_MaxLv_A_Skill_1 { get { return GetMaxLvMasterSheet().list.Find(n => n.Lv == 1).A_SKILL_MAX_LV; } }

        //全ﾚﾍﾞﾙ1の時の合計
        int TotalLv_0Percent { get { return 4; } }
        int TotalLv_100Percent { get { return M_MaxLv_HP_1 + M_MaxLv_ATK_1 + M_MaxLv_SP_1 + M_MaxLv_A_Skill_1; } }
        int TotalLv { get { return m_Lv_HP + m_Lv_ATK + m_Lv_SP + m_Lv_A_Skill; } }

        public int TotalLv_Parcent
        {
            // Progress from all levels at 1 to all levels at their row-1 maximum. With maxima of
            // 10 each (40) and total 22: (22−4)·100/36 = 50.
            get { return (TotalLv - TotalLv_0Percent) * EXT_MAX_CNT / (TotalLv_100Percent - TotalLv_0Percent); }
        }
        #endregion

        #region Param
        /// <summary>
        /// Stat values come from the experience sheet row for the stat's level.
        /// </summary>
        public int M_HP { get { return GetExpMasterSheet().list.Find(n => n.Lv == m_Lv_HP).HP_Para; } }
        public int M_ATK { get { return GetExpMasterSheet().list.Find(n => n.Lv == m_Lv_ATK).ATK_Param; } }
        public int M_SP { get { return GetExpMasterSheet().list.Find(n => n.Lv == m_Lv_SP).SP_Param; } }

        public int M_A_SKILL_Id { get { return GetMaster().activeSkillID; } }
        public int M_A_SKILL_Lv { get { return GetExpMasterSheet().list.Find(n => n.Lv == m_Lv_A_Skill).A_SKILL_LV; } }
        #endregion

        #region StandBySkill
        public int M_S_SKILL_Id
        {
            get
            {
                var master = GetMaster();
                // Same tier search as the card's stand-by skill, using the sum of all four levels
                // as the level.
                if (master.standBySkillID_6 != 0 && master.skillLv_6 <= TotalLv)
                {
                    return master.standBySkillID_6;
                }
                if (master.standBySkillID_5 != 0 && master.skillLv_5 <= TotalLv)
                {
                    return master.standBySkillID_5;
                }
                if (master.standBySkillID_4 != 0 && master.skillLv_4 <= TotalLv)
                {
                    return master.standBySkillID_4;
                }
                if (master.standBySkillID_3 != 0 && master.skillLv_3 <= TotalLv)
                {
                    return master.standBySkillID_3;
                }
                if (master.standBySkillID_2 != 0 && master.skillLv_2 <= TotalLv)
                {
                    return master.standBySkillID_2;
                }
                if (master.standBySkillID_1 != 0 && master.skillLv_1 <= TotalLv)
                {
                    return master.standBySkillID_1;
                }
                return 0;
            }
        }

        public int M_S_SKILL_NEXT_ID
        {
            get
            {
                var master = GetMaster();
                // The tier search run against M_S_SKILL_NEXT_LV instead of the current total.
                if (master.standBySkillID_6 != 0 && master.skillLv_6 <= M_S_SKILL_NEXT_LV)
                {
                    return master.standBySkillID_6;
                }
                if (master.standBySkillID_5 != 0 && master.skillLv_5 <= M_S_SKILL_NEXT_LV)
                {
                    return master.standBySkillID_5;
                }
                if (master.standBySkillID_4 != 0 && master.skillLv_4 <= M_S_SKILL_NEXT_LV)
                {
                    return master.standBySkillID_4;
                }
                if (master.standBySkillID_3 != 0 && master.skillLv_3 <= M_S_SKILL_NEXT_LV)
                {
                    return master.standBySkillID_3;
                }
                if (master.standBySkillID_2 != 0 && master.skillLv_2 <= M_S_SKILL_NEXT_LV)
                {
                    return master.standBySkillID_2;
                }
                if (master.standBySkillID_1 != 0 && master.skillLv_1 <= M_S_SKILL_NEXT_LV)
                {
                    return master.standBySkillID_1;
                }
                return 0;
            }
        }

        public int M_S_SKILL_NEXT_LV
        {
            get
            {
                var master = GetMaster();
                // Unlock total of the tier after the highest one reached; 0 once tier 6 is
                // reached.
                if (master.standBySkillID_6 != 0 && master.skillLv_6 <= TotalLv)
                {
                    return 0;
                }
                if (master.standBySkillID_5 != 0 && master.skillLv_5 <= TotalLv)
                {
                    return master.skillLv_6;
                }
                if (master.standBySkillID_4 != 0 && master.skillLv_4 <= TotalLv)
                {
                    return master.skillLv_5;
                }
                if (master.standBySkillID_3 != 0 && master.skillLv_3 <= TotalLv)
                {
                    return master.skillLv_4;
                }
                if (master.standBySkillID_2 != 0 && master.skillLv_2 <= TotalLv)
                {
                    return master.skillLv_3;
                }
                if (master.standBySkillID_1 != 0 && master.skillLv_1 <= TotalLv)
                {
                    return master.skillLv_2;
                }
                if (master.standBySkillID_1 != 0)
                {
                    return master.skillLv_1;
                }
                return 0;
            }
        }

        public int M_S_SKILL_NEXT_Parcent
        {
            // Same scale as TotalLv_Parcent, applied to the next unlock total.
            get { return (M_S_SKILL_NEXT_LV - TotalLv_0Percent) * EXT_MAX_CNT / (TotalLv_100Percent - TotalLv_0Percent); }
        }

        //残りのスタンバイスキル数
        public int M_S_SKILL_Remain
        {
            get
            {
                // Tiers still ahead: 0 at tier 6 and 5 at tier 1; also 0 when no tier has been
                // reached.
                var master = GetMaster();
                if (master.standBySkillID_6 != 0 && master.skillLv_6 <= TotalLv)
                {
                    return 0;
                }
                if (master.standBySkillID_5 != 0 && master.skillLv_5 <= TotalLv)
                {
                    return 1;
                }
                if (master.standBySkillID_4 != 0 && master.skillLv_4 <= TotalLv)
                {
                    return 2;
                }
                if (master.standBySkillID_3 != 0 && master.skillLv_3 <= TotalLv)
                {
                    return 3;
                }
                if (master.standBySkillID_2 != 0 && master.skillLv_2 <= TotalLv)
                {
                    return 4;
                }
                if (master.standBySkillID_1 != 0 && master.skillLv_1 <= TotalLv)
                {
                    return 5;
                }
                return 0;
            }
        }

        public StandBySkillMaster.Param M_S_Skill_Data
        {
            get { return DataLoader.GetMasterData<MomongaSkill_S_Master>().sheets[0].list.Find(n => n.id == M_S_SKILL_Id); }
        }

        public string M_SSkill_TypeDetileSpriteName
        {
            get { return M_S_Skill_Data.M_TypeDetileSpriteName; }
        }

        public StandBySkillMaster.Param M_S_Skill_Data_NEXT
        {
            get { return DataLoader.GetMasterData<MomongaSkill_S_Master>().sheets[0].list.Find(n => n.id == M_S_SKILL_NEXT_ID); }
        }

        public SkillMaster.Param M_A_Skill_Data
        {
            get { return DataLoader.GetMasterData<MomongaSkill_A_Master>().sheets[0].list.Find(n => n.id == M_A_SKILL_Id); }
        }

        public int M_A_Skill_Count
        {
            // Skill count minus the skill level, so each skill level lowers it by one.
            get { return M_A_Skill_Data.count - M_Lv_A_Skill; }
        }
        #endregion

        public void SetItemCnt(int _ItemCnt_HP, int _ItemCnt_ATK, int _ItemCnt_SP, int _ItemCnt_A_Skill)
        {
            m_ItemCnt_HP = _ItemCnt_HP;
            m_ItemCnt_ATK = _ItemCnt_ATK;
            m_ItemCnt_SP = _ItemCnt_SP;
            m_ItemCnt_A_Skill = _ItemCnt_A_Skill;
        }

        public void SetLv_1()
        {
            m_Lv_HP = m_Lv_ATK = m_Lv_SP = m_Lv_A_Skill = 1;
        }

        public void SetLV(int _Lv_HP, int _Lv_ATK, int _Lv_SP, int _Lv_A_Skill)
        {
            m_Lv_HP = _Lv_HP;
            m_Lv_ATK = _Lv_ATK;
            m_Lv_SP = _Lv_SP;
            m_Lv_A_Skill = _Lv_A_Skill;
        }

        //ﾚﾍﾞﾙを1上げて上がった値を返す
        public int AddLv_1(MomongaItemMaster.MOMONGA_ITEM_POWER _PowerType)
        {
            // Raises one stat by one level if it is below its maximum and returns the change in
            // that stat's value, for example 120 to 150 gives 30. At maximum it returns 0; for the
            // skill it returns the change in M_A_Skill_Count, which is −1.
            int before = 0;
            int after = 0;
            switch (_PowerType)
            {
                case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_HP:
                    before = M_HP;
                    if (m_Lv_HP < M_MaxLv_HP)
                    {
                        m_Lv_HP++;
                    }
                    after = M_HP;
                    break;
                case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_ATK:
                    before = M_ATK;
                    if (m_Lv_ATK < M_MaxLv_ATK)
                    {
                        m_Lv_ATK++;
                    }
                    after = M_ATK;
                    break;
                case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SP:
                    before = M_SP;
                    if (m_Lv_SP < M_MaxLv_SP)
                    {
                        m_Lv_SP++;
                    }
                    after = M_SP;
                    break;
                case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SKILL:
                    before = M_A_Skill_Count;
                    if (m_Lv_A_Skill < M_MaxLv_A_Skill)
                    {
                        m_Lv_A_Skill++;
                    }
                    after = M_A_Skill_Count;
                    break;
                default:
                    break;
            }
            return after - before;
        }

        MomongaMaster.Param GetMaster()
        {
            return DataLoader.GetMasterData<MomongaMaster>().sheets[0].list.Find(n => n.MomongaId == m_MomongaId);
        }

        MomongaExpMaster.Sheet GetExpMasterSheet()
        {
            // The experience sheet is chosen by the name in the master's Exp_Type; the max-level
            // sheet below works the same way with Lv_Type.
            return DataLoader.GetMasterData<MomongaExpMaster>().sheets.Find(n => n.name == GetMaster().Exp_Type);
        }

        MomongaMaxLvMaster.Sheet GetMaxLvMasterSheet()
        {
            return DataLoader.GetMasterData<MomongaMaxLvMaster>().sheets.Find(n => n.name == GetMaster().Lv_Type);
        }

        MomongaItemMaster.Sheet GetMomongaItemMaster()
        {
            return DataLoader.GetMasterData<MomongaItemMaster>().sheets[0];
        }

        MomongaItemMaster.Param GetMomongaItemMaster(MomongaItemMaster.MOMONGA_ITEM_POWER pow)
        {
            // Item row for this Momonga and power kind; the ItemID and icon properties read it
            // without a null check.
            return GetMomongaItemMaster().list.Find(n => n.MomongaID == M_MomongaId && n.ItemPower == pow);
        }
    }


#endregion


#region データマネージャー

	
	/// <summary>
	/// Class-level statics behind M_OWNED_CARD_USE_MAX and M_OWNED_5DECK_MAX, set by
	/// SetData_NetWorkUpdate and Awake.
	/// </summary>
	private	static	int		m_OWNED_CARD_USE_MAX = 0;

	private	static	int		m_OWNED_5DECK_MAX	= 0 ;
    /// <summary>
    /// Limit that IsMonneyOver checks against.
    /// </summary>
    public		const	int		MAX_MONEY			= 99999999 ;

    /// <summary>
    /// PlayerPrefs key holding the follower count from the previous start.
    /// </summary>
    const string KEY_PLPFS_FOLLOWER_CNT = "PlayerPrefsUserFollwerKey";

    const int TUTORIAL_NOW = 1;
    const int TUTORIAL_END = 0;

#endregion




#region SYSTEM DATA 

/// <summary>
/// Sound, sort, filter, menu-button and zukan settings. Some are kept in PlayerPrefs through
/// properties and others live only in fields that Init rebuilds each start.
/// </summary>
[Serializable]
public class cls_SysmteData
{

    //BGMの有効無効
    public bool m_BgmEnable;

    //SEの有効無効
    public bool m_SeEnable;

    //BGMﾎﾞﾘｭｰﾑ の取得、設定
    public float BgmVolume
    {
        // Reads PlayerPrefs each time, with 1 when nothing is stored; the setter updates the
        // field, stores the value and saves at once.
        get { return PlayerPrefs.GetFloat(KEY_PLPFS_BGM_VOLUME, 1); }
        set
        {
            m_BgmVolume = value;
            PlayerPrefs.SetFloat(KEY_PLPFS_BGM_VOLUME, value);
            PlayerPrefs.Save();
        }
    }
    public float m_BgmVolume;

    //SEﾎﾞﾘｭｰﾑの取得、設定

    public float SeVolume
    {
        get { return PlayerPrefs.GetFloat(KEY_PLPFS_SE_VOLUME, 1); }
        set
        {
            m_SeVolume = value;
            PlayerPrefs.SetFloat(KEY_PLPFS_SE_VOLUME, value);
            PlayerPrefs.Save();
        }
    }
    public float m_SeVolume;

    public bool m_CodeInputActive;

    //チュートリアル ヘルパーの取得、設定
    public bool IsTutorialHelper
    {
        // Stored as 1 for true; unset reads as false.
        get { return 1 == PlayerPrefs.GetInt(KEY_PLPFS_TUTORIAL_HELPER, (int)0); }
        set
        {
            PlayerPrefs.SetInt(KEY_PLPFS_TUTORIAL_HELPER, (value) ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
    //バトル中の早送り取得設定
    public bool IsFastForwardMode
    {
        get { return 1 == PlayerPrefs.GetInt(KEY_PLPFS_FASTFORWARD_MODE, (int)0); }
        set
        {
            PlayerPrefs.SetInt(KEY_PLPFS_FASTFORWARD_MODE, (value) ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    //チュートリアル完了させた印
    public bool IsSkillTutorial { get; set; }

    //利き手
    public		bool		IsLeftHand
    {
        // Stored as 0 for left-handed, so an unset key reads as left-handed; the setter writes 0
        // for true and 1 for false.
        get{ return ( 0 == PlayerPrefs.GetInt( Key_PlayerPrefsHandSetting , 0 ) ) ; }
        set
        {
            PlayerPrefs.SetInt( Key_PlayerPrefsHandSetting , (true == value)?  0 :  1 );  
            PlayerPrefs.Save();
        }
    }
	/// <summary>
	/// The extension rates have no setter, so their values come only from serialization.
	/// </summary>
	[SerializeField] int m_EXT_RATE_HP;
    [SerializeField] int m_EXT_RATE_ATK;
	[SerializeField] int m_EXT_RATE_SP;

	public	int		M_EXT_RATE_HP	{get{ return m_EXT_RATE_HP ; } }

	public	int		M_EXT_RATE_ATK	{get{ return m_EXT_RATE_ATK ; } }

	public	int		M_EXT_RATE_SP	{get{ return m_EXT_RATE_SP ; } }

    //ソートの種類
    [SerializeField] List<E_SORT_TYPE> m_sortTypes;

    //フレンドソートの種類
    [SerializeField] List<E_FRIEND_SORT_TYPE> m_sortFriendTypes;
    [SerializeField] public Dictionary<CharaMaster.Element, bool> m_filterTypes;
    
    [SerializeField] public Dictionary<CharaMaster.Element, bool> m_FriendfilterTypes;
	#region ボタンを開けるかどうか
    /// <summary>
    /// Indexed by the int value of SubMenu_DECK0_Menu.BtnList, eight entries.
    /// </summary>
    [SerializeField] public List<bool> m_Menu_DeckBtnFlag;

    /// <summary>
    /// Indexed by character master id and sized to the CharaMaster row count in Init.
    /// </summary>
    [SerializeField] public List<bool> m_ZukanFlag;

    #endregion

    [SerializeField] public int m_MixEventID;

    public void Init()
    {
        m_BgmEnable = true;
        m_SeEnable = true;

		m_BgmVolume =  BgmVolume;
		m_SeVolume =  SeVolume;
		
		// The jingle player uses the BGM volume; only SE has its own.
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(SoundPlayerType.Bgm, BgmVolume);
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(SoundPlayerType.Jingle, BgmVolume);
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.VolumePlayer(SoundPlayerType.Se, SeVolume);

        m_Menu_DeckBtnFlag = new List<bool>( Enumerable.Repeat( false , 8 ).ToArray()  );

        // These four buttons are always forced open in PlayerPrefs; the other four are read as
        // they were stored, so buttons opened earlier stay open.
        PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._0_DECK_EDIT.ToString() , (int)1 );
        PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._3_UNIT_LIST.ToString() , (int)1 );
        PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._4_UNITR_SALL.ToString() , (int)1 );
        PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._7_UNIT_ZUKAN.ToString() , (int)1 );

        m_Menu_DeckBtnFlag[ 0 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._0_DECK_EDIT.ToString())==1;
        m_Menu_DeckBtnFlag[ 1 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._1_UNIT_MIX.ToString())==1;
        m_Menu_DeckBtnFlag[ 2 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._2_UNIT_EVOL.ToString())==1;
        m_Menu_DeckBtnFlag[ 3 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._3_UNIT_LIST.ToString())==1;
        m_Menu_DeckBtnFlag[ 4 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._4_UNITR_SALL.ToString())==1;
        m_Menu_DeckBtnFlag[ 5 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._5_MOMONGA_1.ToString())==1;
        m_Menu_DeckBtnFlag[ 6 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._6_MOMONGA_2.ToString())==1;
        m_Menu_DeckBtnFlag[ 7 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._7_UNIT_ZUKAN.ToString())==1;

		#region ずかんフラグ
		var pram = DataLoader.GetMasterData< CharaMaster >().sheets[0].list.Count ;

		// All flags start false on each start; SetData_NetWorkUpdate and AddOneCardData then set
		// the entries for known characters.
		m_ZukanFlag = new List<bool>( Enumerable.Repeat( false ,pram  ).ToArray()  );
        #endregion



        #region ソート条件
        // Default priority with 14 entries; SORT_13_SaleValue, SORT_00_DECK and MAX are not
        // included.
        m_sortTypes = new List<E_SORT_TYPE> 
        { 
             E_SORT_TYPE.SORT_5_Element
            ,E_SORT_TYPE.SORT_2_Rare
            ,E_SORT_TYPE.SORT_1_GetOrder
            ,E_SORT_TYPE.SORT_3_Cost
            ,E_SORT_TYPE.SORT_6_Tride
            ,E_SORT_TYPE.SORT_6_Type
            ,E_SORT_TYPE.SORT_10_Range
            ,E_SORT_TYPE.SORT_4_Level
            ,E_SORT_TYPE.SORT_11_Plus_Value
            ,E_SORT_TYPE.SORT_7_HP
            ,E_SORT_TYPE.SORT_8_Attack
            ,E_SORT_TYPE.SORT_9_SkillPower
            ,E_SORT_TYPE.SORT_12_Favorite
			,E_SORT_TYPE.SORT_0_ID
        };
        #endregion
		#region Friends　フレンドソート条件
        // Default friend priority with all ten kinds except MAX.
        m_sortFriendTypes = new List<E_FRIEND_SORT_TYPE>  
        { 
             E_FRIEND_SORT_TYPE.SORT_3_Rare
            ,E_FRIEND_SORT_TYPE.SORT_6_Attr
            ,E_FRIEND_SORT_TYPE.SORT_0_COST
            ,E_FRIEND_SORT_TYPE.SORT_8_Type
            ,E_FRIEND_SORT_TYPE.SORT_2_Level
            ,E_FRIEND_SORT_TYPE.SORT_1_HP
            ,E_FRIEND_SORT_TYPE.SORT_4_ATK
            ,E_FRIEND_SORT_TYPE.SORT_5_Regist
            ,E_FRIEND_SORT_TYPE.SORT_7_Login
            ,E_FRIEND_SORT_TYPE.SORT_9_FOLLOW
        };

        #endregion

        #region フィルター条件
        // Every element starts visible in both the unit filter and the friend filter.
        m_filterTypes = new Dictionary<CharaMaster.Element, bool>() 
        {
                { CharaMaster.Element.None,     true },
                { CharaMaster.Element.Fire,     true },
                { CharaMaster.Element.Wind,      true },
                { CharaMaster.Element.Water,    true },
                { CharaMaster.Element.Light,      true },
                { CharaMaster.Element.Dark,    true },
                { CharaMaster.Element.Recovery,   true }
        };

        m_FriendfilterTypes = new Dictionary<CharaMaster.Element, bool>() 
        {
                { CharaMaster.Element.None,     true },
                { CharaMaster.Element.Fire,     true },
                { CharaMaster.Element.Wind,      true },
                { CharaMaster.Element.Water,    true },
                { CharaMaster.Element.Light,      true },
                { CharaMaster.Element.Dark,    true },
                { CharaMaster.Element.Recovery,   true }
        };
        #endregion
    }

    //設定したソート条件数取得
    public int GetSortCount()
    {
        return m_sortTypes.Count;
    }

    //指定した名前のソート条件を一番優先順位に持ってくる
    public void SortPriorityChange(E_SORT_TYPE change)
    {
        // Removes the first matching entry and puts it in front: [A,B,C] with C becomes [C,A,B]. A
        // kind that was not present is added, so the list grows.
        m_sortTypes.Remove(change);
        m_sortTypes.Insert(0, change);
    }

    //システム上保存されているソートの優先順リストを返す
    public List<E_SORT_TYPE> GetSortConditionList()
    {
        // A copy, so callers cannot reorder the stored priority.
        List<E_SORT_TYPE> ret = new List<E_SORT_TYPE>(m_sortTypes);
        return ret;

    }

    //現在のソート条件から先頭を返す
    public E_SORT_TYPE GetSortConditionFast()
    {
        // Throws if the list is empty.
        return m_sortTypes[0];
    }


    //指定した名前のソート条件を一番優先順位に持ってくる
    public void FriendSortPriorityChange(E_FRIEND_SORT_TYPE change)
    {
        m_sortFriendTypes.Remove(change);
        m_sortFriendTypes.Insert(0, change);
    }

    //現在のFriendソート条件から先頭を返す
    public E_FRIEND_SORT_TYPE getFriendsortConditionFast()
    {
        return m_sortFriendTypes[0];
    }

	public	void		Menu_DeckBtnFlagReset()
	{
		
		m_Menu_DeckBtnFlag = new List<bool>( Enumerable.Repeat( false , 8 ).ToArray()  );
		
		// Unlike Init this writes all eight keys, closing mix, evolution and both Momonga buttons,
		// then reads them back.
		PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._0_DECK_EDIT.ToString() , (int)1 );
		PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._1_UNIT_MIX.ToString() , (int)0 );
		PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._2_UNIT_EVOL.ToString() , (int)0 );
		PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._3_UNIT_LIST.ToString() , (int)1 );
		PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._4_UNITR_SALL.ToString() , (int)1 );
		PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._5_MOMONGA_1.ToString() , (int)0 );
		PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._6_MOMONGA_2.ToString() , (int)0 );
		PlayerPrefs.SetInt( SubMenu_DECK0_Menu.BtnList._7_UNIT_ZUKAN.ToString() , (int)1 );
		
		m_Menu_DeckBtnFlag[ 0 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._0_DECK_EDIT.ToString())==1;
		m_Menu_DeckBtnFlag[ 1 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._1_UNIT_MIX.ToString())==1;
		m_Menu_DeckBtnFlag[ 2 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._2_UNIT_EVOL.ToString())==1;
		m_Menu_DeckBtnFlag[ 3 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._3_UNIT_LIST.ToString())==1;
		m_Menu_DeckBtnFlag[ 4 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._4_UNITR_SALL.ToString())==1;
		m_Menu_DeckBtnFlag[ 5 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._5_MOMONGA_1.ToString())==1;
		m_Menu_DeckBtnFlag[ 6 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._6_MOMONGA_2.ToString())==1;
		m_Menu_DeckBtnFlag[ 7 ] = PlayerPrefs.GetInt(SubMenu_DECK0_Menu.BtnList._7_UNIT_ZUKAN.ToString())==1;
	}


	//ずかんフラグ取得
	public bool GetZukanFlag(int No)
	{
		return m_ZukanFlag[No];
	}
	
	//ずかんフラグ設定
	public void SetZukanFlag(int No)
	{
		m_ZukanFlag[No] = true;
	}



    //ずかんフラグ取得済み数
    public int GetZukan_TrueFlag_Cnt()
    {
        // Number of characters marked in the zukan.
        return m_ZukanFlag.Count(n => n == true);
    }
    #region MultiPolicy
    
    //既に承認している
    public bool M_PolicyApprovalFlag { get { return PlayerPrefs.GetInt("PolicyApprovalFlag")==1; } }
    /// <summary>
    /// マルチの規約同意のフラグを立てる
    /// </summary>
    public  void PolicyApprovalFlag_ON()
    {
        PlayerPrefs.SetInt("PolicyApprovalFlag" , 1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// マルチの規約同意のフラグを折る
    /// </summary>
    public  void PolicyApprovalFlag_OFF()
    {
        PlayerPrefs.SetInt("PolicyApprovalFlag" , 0);
        PlayerPrefs.Save();
    }
    #endregion
}




#endregion

}
