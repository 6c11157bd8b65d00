/*
 * Fills a confirmation list icon for one character. The atlas and sprite come from
 * ListIconManager, and the rarity sprite is chosen by the master record's rarity. The level, cost,
 * HP, attack and SP labels come from the inherited character data. setDrawParam refreshes only the
 * level label.
 */
using UnityEngine;

public class ListIconConfirm : ListIcon2 {
	//コスト
	[SerializeField] private UILabel m_cost;
	//HP
	[SerializeField] private UILabel m_HP;
	//攻撃力
	[SerializeField] private UILabel m_ATK;
	//SP
	[SerializeField] private UILabel m_SP;

	public UILabel M_cost { get{ return m_cost; } }
	public UILabel M_HP { get{ return m_HP; } }
	public UILabel M_ATK { get{ return m_ATK; } }
	public UILabel M_SP { get{ return m_SP; } }

	public override void SetCharaParam_No_ID( int iconNo, int charaID )
	{
		M_IconNo = iconNo;
		M_CharaMasterID = charaID;
		CharaMaster maste = DataLoader.GetMasterData<CharaMaster>();
		// The master record is taken by list position charaID rather than by matching its id
		// field, so the sheet's row order has to line up with the ids.
		CharaMaster.Param param = maste.sheets[ 0 ].list[ charaID ];
		M_SpriteChara.atlas = SingletonMonoBehaviour<ListIconManager>.Instance.GetDeckAtlas( charaID );
		
		// The same name is used for the displayed sprite and the button's normal sprite.
		string spriteName = SingletonMonoBehaviour<ListIconManager>.Instance.GetDeckIconName( charaID );
		M_SpriteChara.spriteName = spriteName;
		M_Button.normalSprite = spriteName;
		
		// Each rarity maps to a localized sprite-name key, looked up again on every call; a rarity
		// outside Rare_1 to Rare_9 leaves the previous rarity sprite in place.
		switch( param.rare ){
		case CharaMaster.Rare.Rare_1:
			M_Rarity.spriteName = Localization.Get( "Deck_Rare1Name" );
			break;
		case CharaMaster.Rare.Rare_2:
			M_Rarity.spriteName = Localization.Get( "Deck_Rare2Name" );
			break;
		case CharaMaster.Rare.Rare_3:
			M_Rarity.spriteName = Localization.Get( "Deck_Rare3Name" );
			break;
		case CharaMaster.Rare.Rare_4:
			M_Rarity.spriteName = Localization.Get( "Deck_Rare4Name" );
			break;
		case CharaMaster.Rare.Rare_5:
			M_Rarity.spriteName = Localization.Get( "Deck_Rare5Name" );
			break;
		case CharaMaster.Rare.Rare_6:
			M_Rarity.spriteName = Localization.Get( "Deck_Rare6Name" );
			break;
		case CharaMaster.Rare.Rare_7:
			M_Rarity.spriteName = Localization.Get( "Deck_Rare7Name" );
			break;
		case CharaMaster.Rare.Rare_8:
			M_Rarity.spriteName = Localization.Get( "Deck_Rare8Name" );
			break;
		case CharaMaster.Rare.Rare_9:
			M_Rarity.spriteName = Localization.Get( "Deck_Rare9Name" );
			break;
		}

		// Stats are read from the inherited M_charaDATA, not from the master record fetched above.
		M_LV.text = M_CHARA_LV.ToString();
		M_cost.text = M_charaDATA.M_cost.ToString();
		M_HP.text = M_charaDATA.M_HP.ToString();
		m_ATK.text = M_charaDATA.M_ATK.ToString();
		M_SP.text = M_charaDATA.M_SP.ToString();
	}

	public override void setDrawParam( CommonDataManager.E_SORT_TYPE type )
	{
		M_LV.text = M_CHARA_LV.ToString();
	}

	[System.Serializable]
	private struct S_SKILL
	{
		[SerializeField] private UILabel m_Name;
		[SerializeField] private UILabel m_Percent;
		[SerializeField] private UISprite m_Type;
		
		public UILabel M_Name { get{ return( m_Name );} }
		public UILabel M_Percent { get{ return( m_Percent );} }
		public UISprite M_Type { get{ return( m_Type );} }
	}
}
