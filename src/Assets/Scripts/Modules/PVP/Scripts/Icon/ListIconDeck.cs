/*
 * Fills a deck list icon for one character: atlas, sprite, rarity, level, cost, type, tribe,
 * stats, one standby skill and the active skill. A long tap pauses the containing scroll view
 * until the status view closes. Awake hooks the long-tap event, and the long-tap handler disables
 * scrolling and subscribes to StetasView's close event. The close handler re-enables scrolling and
 * unsubscribes itself. Rarity sprite names are localized once and cached in statics shared by
 * every instance, and FrameChange toggles two frame objects between two vertical positions.
 */
using UnityEngine;

public class ListIconDeck : ListIcon2 {
	/// <summary>
	/// Serialized bundle of the labels and sprite for one standby skill; m_gameObj, when assigned,
	/// is shown or hidden according to whether the skill exists.
	/// </summary>
	[System.Serializable]
	private struct S_SKILL
	{
		public GameObject m_gameObj;
		[SerializeField] private UILabel m_Name;
		[SerializeField] private UILabel m_Percent;
		[SerializeField] private UISprite m_Type;
		
		public UILabel M_Name { get{ return( m_Name );} }
		public UILabel M_Percent { get{ return( m_Percent );} }
		public UISprite M_Type { get{ return( m_Type );} }
	}

	/// <summary>
	/// Static, so each localized name is looked up once and then shared by all deck icons; each
	/// getter below fills its field on first read.
	/// </summary>
	private	static	string			m_RareSpriteName_1;
	private	static	string m_RareSpriteName_2;
	private	static	string m_RareSpriteName_3;
	private	static	string m_RareSpriteName_4;
	private	static	string m_RareSpriteName_5;
	private	static	string m_RareSpriteName_6;
	private	static	string m_RareSpriteName_7;
	private	static	string m_RareSpriteName_8;
	private	static	string m_RareSpriteName_9;

	private string M_RareSpriteName_1{ get{ return m_RareSpriteName_1 ?? (m_RareSpriteName_1 = Localization.Get( "Deck_Rare1Name" )); } }
	private string M_RareSpriteName_2{ get{ return m_RareSpriteName_2 ?? (m_RareSpriteName_2 = Localization.Get( "Deck_Rare2Name" )); } }
	private string M_RareSpriteName_3{ get{ return m_RareSpriteName_3 ?? (m_RareSpriteName_3 = Localization.Get( "Deck_Rare3Name" )); } }
	private string M_RareSpriteName_4{ get{ return m_RareSpriteName_4 ?? (m_RareSpriteName_4 = Localization.Get( "Deck_Rare4Name" )); } }
	private string M_RareSpriteName_5{ get{ return m_RareSpriteName_5 ?? (m_RareSpriteName_5 = Localization.Get( "Deck_Rare5Name" )); } }
	private string M_RareSpriteName_6{ get{ return m_RareSpriteName_6 ?? (m_RareSpriteName_6 = Localization.Get( "Deck_Rare6Name" )); } }
	private string M_RareSpriteName_7{ get{ return m_RareSpriteName_7 ?? (m_RareSpriteName_7 = Localization.Get( "Deck_Rare7Name" )); } }
	private string M_RareSpriteName_8{ get{ return m_RareSpriteName_8 ?? (m_RareSpriteName_8 = Localization.Get( "Deck_Rare8Name" )); } }
	private string M_RareSpriteName_9{ get{ return m_RareSpriteName_9 ?? (m_RareSpriteName_9 = Localization.Get( "Deck_Rare9Name" )); } }


	//コスト
	[SerializeField] private UILabel m_cost;
	//属性
	[SerializeField] private UILabel m_type;
	//キャラ種族
	[SerializeField] private UILabel m_Tribe;
	//HP
	[SerializeField] private UILabel m_HP;
	//攻撃力
	[SerializeField] private UILabel m_ATK;
	//防御力
	[SerializeField] private UILabel m_DEF;
	//SP
	[SerializeField] private UILabel m_SP;
	//S_スキル1
	[SerializeField] private S_SKILL m_S_SKILL_1;

	[SerializeField] private GameObject m_Ｐ_SKILL;
	[SerializeField] private UILabel m_Ｐ_SKILL_label;
	[SerializeField] private GameObject m_Frame_1;
	[SerializeField] private GameObject m_Frame_2;

	#region プロパティ

	public UILabel M_cost { get{ return m_cost; } }
	public UILabel M_TYPE { get{ return m_type; } }
	public UILabel M_Tribe { get{ return m_Tribe; } }
	public UILabel M_HP { get{ return m_HP; } }
	public UILabel M_ATK { get{ return m_ATK; } }
	public UILabel M_DEF { get{ return m_DEF; } }
	public UILabel M_SP { get{ return m_SP; } }
	public UILabel M_Ｐ_SKILLLabel { get{ return m_Ｐ_SKILL_label; } }

	#endregion

	#region Unityイベント

	public override void Awake()
	{
		base.Awake();

		// Requires an IconLongTap component on the same GameObject.
		GetComponent<IconLongTap>().onLongTap += OnLongTapReleaseScroll;
	}

	public void OnLongTapReleaseScroll()
	{
		// Scrolling stays disabled until StatusViewCloseEvent runs.
		if( UseScrollView != null )
		{
			UseScrollView.enabled = false;
		}
		// Each long tap adds this handler; the handler removes itself when the close event fires.
		SingletonMonoBehaviour<StetasView>.Instance.CloseEvent += StatusViewCloseEvent;
	}

	public void StatusViewCloseEvent( ListIcon2 icon )
	{
		if( UseScrollView != null )
		{
			UseScrollView.enabled = true;
		}

		SingletonMonoBehaviour<StetasView>.Instance.CloseEvent -= StatusViewCloseEvent;
	}

	void Start()
	{
	}
	#endregion

	public override void SetCharaParam_No_ID( int iconNo, int charaID )
	{
		M_IconNo = iconNo;
		M_CharaMasterID = charaID;
		CharaMaster maste = DataLoader.GetMasterData<CharaMaster>();
		// Looks up the master record whose id equals charaID; if none matches, Find returns null
		// and reading param.rare below throws.
		CharaMaster.Param param = maste.sheets[ 0 ].list.Find( n => n.id == charaID );
		M_SpriteChara.atlas = SingletonMonoBehaviour<ListIconManager>.Instance.GetDeckAtlas( charaID );
		
		string spriteName = SingletonMonoBehaviour<ListIconManager>.Instance.GetDeckIconName( charaID );
		M_SpriteChara.spriteName = spriteName;
		M_Button.normalSprite = spriteName;

		// Same rarity-to-sprite mapping as the confirmation icon, but through the cached names; an
		// unlisted rarity leaves the sprite unchanged.
		switch( param.rare ){
		case CharaMaster.Rare.Rare_1:
			M_Rarity.spriteName = M_RareSpriteName_1;
			break;
		case CharaMaster.Rare.Rare_2:
			M_Rarity.spriteName = M_RareSpriteName_2;
			break;
		case CharaMaster.Rare.Rare_3:
			M_Rarity.spriteName = M_RareSpriteName_3;
			break;
		case CharaMaster.Rare.Rare_4:
			M_Rarity.spriteName = M_RareSpriteName_4;
			break;
		case CharaMaster.Rare.Rare_5:
			M_Rarity.spriteName = M_RareSpriteName_5;
			break;
		case CharaMaster.Rare.Rare_6:
			M_Rarity.spriteName = M_RareSpriteName_6;
			break;
		case CharaMaster.Rare.Rare_7:
			M_Rarity.spriteName = M_RareSpriteName_7;
			break;
		case CharaMaster.Rare.Rare_8:
			M_Rarity.spriteName = M_RareSpriteName_8;
			break;
		case CharaMaster.Rare.Rare_9:
			M_Rarity.spriteName = M_RareSpriteName_9;
			break;
		}

		M_LV.text = M_CHARA_LV.ToString();
		M_cost.text = M_charaDATA.M_cost.ToString();
		// The tribe label is optional in the prefab, while the type label below must be assigned.
		if( M_Tribe != null ) {
			M_Tribe.text = param.GetTrideName();
		}
		m_type.text = param.GetTypeName();
		M_HP.text = M_charaDATA.M_HP.ToString();
		m_ATK.text = M_charaDATA.M_ATK.ToString();
		M_SP.text = M_charaDATA.M_SP.ToString();

		if( m_S_SKILL_1.m_gameObj != null ) {
			// The skill row is shown only when the standby skill type is not None; its labels are
			// still written either way.
			m_S_SKILL_1.m_gameObj.SetActive( !( M_charaDATA.M_StanbySkillId_1_Type == StandBySkillMaster.Type.None ) );
		}
		m_S_SKILL_1.M_Name.text = M_charaDATA.M_StanbySkillId_1_Name_OnReturn;
		// Stored as a fraction: 0.25 is displayed as "25".
		m_S_SKILL_1.M_Percent.text = ( M_charaDATA.M_StanbySkillId_1_Percent * 100f ).ToString();
		m_S_SKILL_1.M_Type.spriteName = M_charaDATA.M_SSkill_TypeDetileSpriteName;

		if( m_Ｐ_SKILL != null ) {
			// The active skill row is shown only for a nonzero skill id.
			m_Ｐ_SKILL.SetActive( !( M_charaDATA.M_skillId == 0 ) );
		}
		M_Ｐ_SKILLLabel.text = M_charaDATA.M_ActiveSkill_NAME_OnReturn;
	}

	public override void setDrawParam( CommonDataManager.E_SORT_TYPE type )
	{
		M_LV.text = M_CHARA_LV.ToString();
	}

	/// <summary>
	/// Each call flips both frames: a frame above y = 1 returns to 0, otherwise it moves to 1000,
	/// so frames at 0 and 1000 swap places.
	/// </summary>
	public void FrameChange() {
		m_Frame_1.transform.SetLocalPosY( m_Frame_1.transform.localPosition.y > 1 ? 0 : 1000 );
		m_Frame_2.transform.SetLocalPosY( m_Frame_2.transform.localPosition.y > 1 ? 0 : 1000 );
	}
}
