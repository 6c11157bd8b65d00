/*
 * Drives one NGUI list icon for a character card: the portrait, rarity stars, element-coloured
 * frame, a stat label, the favorite/new/extra markers and an optional status overlay sprite.
 * SetCharaParam_Card stores the card data and passes its master ID to SetCharaParam_No_ID, which
 * looks up the master row and hands it to ChangeCharaSprite to set the image and rarity. The card
 * data must be assigned before the M_CHARA_* getters, FavoriteCheck, setDrawParam or stringLvText
 * are used, since they read it without a null check. InfoView picks the overlay sprite and starts
 * or stops a shared alpha pulse. Taps reach subscribers through two delegate chains, and a long
 * tap switches off drag-scrolling until release.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ListIcon2 : MonoBehaviour
{
	/// <summary>
	/// Each value is mapped by InfoView to exactly one overlay sprite name; the _2 and _3 values
	/// select the sprites whose names end in _2 and _3.
	/// </summary>
	public enum e_INFO_TYPE
	{
		NON,
		NON_2,
		FAVORITE,
		FAVORITE_2,
		FAVORITE_3,
		USED,
		USED_2,
		USED_3,
		SELECTED_MAT,
		SELECTED_MAT_2,
		SELECTED_MAT_3,
		EVOLUTION_END,
		EVOLUTION_END_2,
		EVOLUTION_END_3,
		SELECTED_BASE,
		SELECTED_BASE_2,
		SELECTED_BASE_3,
		COST_OVER,
		COST_OVER_2,
		COST_OVER_3,
		SELECTED,
		SELECTED_2,
		SELECTED_3,
	}

	/// <summary>
	/// Sprite names written to m_infoSprite by InfoView; each group shares one prefix and differs
	/// only in the _1, _2 or _3 suffix.
	/// </summary>
	public const string M_INFO_TEXT_NON = "UI_M_SelectUnitInfo_00_1";
	public const string M_INFO_TEXT_NON2 = "UI_M_SelectUnitInfo_00_2";
	public const string M_INFO_TEXT_NO3N = "UI_M_SelectUnitInfo_00_3";

	public const string M_INFO_TEXT_Favorite = "UI_M_SelectUnitInfo_01_1";
	public const string M_INFO_TEXT_Favorite2 = "UI_M_SelectUnitInfo_01_2";
	public const string M_INFO_TEXT_Favorite3 = "UI_M_SelectUnitInfo_01_3";

	public const string M_INFO_TEXT_Used = "UI_M_SelectUnitInfo_02_1";
	public const string M_INFO_TEXT_Used2 = "UI_M_SelectUnitInfo_02_2";
	public const string M_INFO_TEXT_Used3 = "UI_M_SelectUnitInfo_02_3";

	public const string M_INFO_TEXT_selectdMat = "UI_M_SelectUnitInfo_03_1";
	public const string M_INFO_TEXT_selectdMat2 = "UI_M_SelectUnitInfo_03_2";
	public const string M_INFO_TEXT_selectdMat3 = "UI_M_SelectUnitInfo_03_3";

	public const string M_infoTextEvolutionEnd = "UI_M_SelectUnitInfo_04_1";
	public const string M_infoTextEvolutionEnd2 = "UI_M_SelectUnitInfo_04_2";
	public const string M_infoTextEvolutionEnd3 = "UI_M_SelectUnitInfo_04_3";


	public const string M_INFO_TEXT_selectdBase = "UI_M_SelectUnitInfo_05_1";
	public const string M_INFO_TEXT_selectdBase2 = "UI_M_SelectUnitInfo_05_2";
	public const string M_INFO_TEXT_selectdBase3 = "UI_M_SelectUnitInfo_05_3";

	public const string M_INFO_TEXT_CostOver = "UI_M_SelectUnitInfo_06_1";
	public const string M_INFO_TEXT_CostOver2 = "UI_M_SelectUnitInfo_06_2";
	public const string M_INFO_TEXT_CostOver3 = "UI_M_SelectUnitInfo_06_3";

	public const string M_INFO_TEXT_selectd = "UI_M_SelectUnitInfo_07_1";
	public const string M_INFO_TEXT_selectd2 = "UI_M_SelectUnitInfo_07_2";
	public const string M_INFO_TEXT_selectd3 = "UI_M_SelectUnitInfo_07_3";

	/// <summary>
	/// Star sprite names chosen by ChangeRareMark, one for each of Rare_1 to Rare_5.
	/// </summary>
	public const string M_IconRera_1 = "UI_M_common_star_1";
	public const string M_IconRera_2 = "UI_M_common_star_2";
	public const string M_IconRera_3 = "UI_M_common_star_3";
	public const string M_IconRera_4 = "UI_M_common_star_4";
	public const string M_IconRera_5 = "UI_M_common_star_5";

	/// <summary>
	/// Frame sprite names chosen by element in SetCharaParam_Card: Fire uses R, Water uses B, Wind
	/// uses G, Light uses Y and Dark uses P.
	/// </summary>
	public const string M_FRAME_NAME_R = "UI_M_common_Charaicon_R";
	public const string M_FRAME_NAME_G = "UI_M_common_Charaicon_G";
	public const string M_FRAME_NAME_B = "UI_M_common_Charaicon_B";
	public const string M_FRAME_NAME_Y = "UI_M_common_Charaicon_Y";
	public const string M_FRAME_NAME_P = "UI_M_common_Charaicon_P";


	/// <summary>
	/// Signature for tap subscribers; the tapped icon passes itself as the argument.
	/// </summary>
	public delegate void ListIconDelegate (ListIcon2 icon);
	
	/** アイコンNo. */
	[SerializeField] int m_IconNo = 0;
	public int M_IconNo
	{
		get{return m_IconNo;}
		set{m_IconNo=value;}
	}
	
	/// <summary>
	/// Reads and writes straight through to the card data, so a card must be assigned first or a
	/// NullReferenceException is thrown.
	/// </summary>
	public string M_UsedNo
	{
		get{return m_charaDATA.M_UsedNo;}
		set{m_charaDATA.M_UsedNo=value;}
	}
	
	/** CharaテーブルID */
	[SerializeField] protected int m_CharaMasterID = -1;
	public int M_CharaMasterID
	{
		get{return m_CharaMasterID;}
		set{m_CharaMasterID=value;}
	}

	/// <summary>
	/// The card that the pass-through getters, FavoriteCheck, FavrateChange and setDrawParam all
	/// read; it stays null until SetCharaParam_Card or the setter assigns it.
	/// </summary>
	[SerializeField] protected CommonDataManager.cls_OneCardData m_charaDATA = null;
	public CommonDataManager.cls_OneCardData M_charaDATA
	{
		get{return m_charaDATA;}
		set{m_charaDATA=value;}
	}
	
	/// <summary>
	/// These getters all forward to m_charaDATA and share its precondition that a card is assigned.
	/// </summary>
	public int M_CHARA_LV
	{
		get { return m_charaDATA.M_LV; }
	}

	public int M_CHARA_maxLv
	{
		get { return m_charaDATA.M_MaxLV; }
	}
	
	public CharaMaster.Tribe M_CHARA_TRIBE
	{
		get { return m_charaDATA.M_Tribe; }
	}
	
	public CharaMaster.Type M_CHARA_TYPE
	{
		get { return m_charaDATA.M_Type; }
	}
	
	public CharaMaster.Element M_CHARA_ELEMENT
	{
		get { return m_charaDATA.M_element; }
	}
	
	public CharaMaster.Rare M_CHARA_RARE
	{
		get { return m_charaDATA.M_Rera; }
	}
	
	public int M_CHARA_COST
	{
		get { return m_charaDATA.M_cost; }
	}
	
	public int M_CHARA_HP
	{
		get { return m_charaDATA.M_HP; }
	}
	
	public int M_CHARA_ATK
	{
		get { return m_charaDATA.M_ATK; }
	}
	
	public int M_CHARA_SP
	{
		get { return m_charaDATA.M_SP; }
	}
	
	public int M_CHARA_SALE
	{
		get { return m_charaDATA.M_saleValue; }
	}

	public bool FavoriteCheck
	{
		get {return M_charaDATA.m_FavoriteCheck;}
		// The setter writes the flag on the card and then calls FavrateChange, so the favorite
		// marker always matches the new value.
		set{M_charaDATA.m_FavoriteCheck=value;FavrateChange();}
	}
	
	/** キャラ画像 */
	[SerializeField] UISprite m_SpriteChara;
	public UISprite M_SpriteChara
	{
		get{return m_SpriteChara;}
	}
	
	[SerializeField] UISprite m_Favrate;
	
	/** ステータス */
	[SerializeField] UILabel m_LV;
	public UILabel M_LV
	{
		get{return m_LV;}
	}
	
	/** New? */
	[SerializeField] UILabel m_NEW;
	public UILabel M_NEW
	{
		get{return m_NEW;}
	}
	
	/** Extra? */
	[SerializeField] UILabel m_EXTRA;
	public UILabel M_EXTRA
	{
		get{return m_EXTRA;}
	}
	
	[SerializeField] UISprite m_Rarity;
	public UISprite M_Rarity
	{
		get{return m_Rarity;}
	}

	[SerializeField] UISprite m_infoSprite;
	/// <summary>
	/// Holds the last type passed to InfoView, which records it even when no overlay sprite exists;
	/// init and InfoViewUnknown reset it to NON.
	/// </summary>
	[SerializeField] e_INFO_TYPE m_infoType = e_INFO_TYPE.NON;
	public e_INFO_TYPE M_infoType
	{
		get{return m_infoType;}
	}

	[SerializeField] UISprite m_FrameSprite;
	public UISprite M_FrameSprite
	{
		get{return m_FrameSprite;}
	}

	[SerializeField] UIButton m_Button		  = null;
	/** 触ると動く場合 */
	[SerializeField] UIDragScrollView m_DragScrollView = null;

	[SerializeField] UIWidget m_UIWidget = null;

	public UIButton M_Button
	{
		get { return m_Button; }
	}
	/// <summary>
	/// Returns null when the icon has no drag-scroll component.
	/// </summary>
	public UIScrollView UseScrollView
	{
		get { return m_DragScrollView != null ? m_DragScrollView.scrollView : null; }
	}

	/// <summary>
	/// Each localized string is fetched once on first use and then cached in a static field shared
	/// by all icons. Most are used as string.Format patterns, where {0} takes the value.
	/// </summary>
	static string m_Localization_Unit_LV = null;
	public static string M_Localization_Unit_LV
	{
		get { return m_Localization_Unit_LV ?? (m_Localization_Unit_LV = Localization.Get ("Unit_LV")); }
	}
	static string m_Localization_Unit_LVMax = null;
	public static string M_Localization_Unit_LVMax
	{
		get { return m_Localization_Unit_LVMax ?? (m_Localization_Unit_LVMax = Localization.Get ("Unit_LV_MAX")); }
	}
	protected static string m_Localization_Unit_RARE = null;
	public static string M_Localization_Unit_RARE
	{
		get { return m_Localization_Unit_RARE ?? (m_Localization_Unit_RARE = Localization.Get ("Unit_RARE")); }
	}
	protected static string m_Localization_Unit_COST = null;
	public static string M_Localization_Unit_COST
	{
		get { return m_Localization_Unit_COST ?? (m_Localization_Unit_COST = Localization.Get ("Unit_COST")); }
	}
	protected static string m_Localization_Unit_HP = null;
	public static string M_Localization_Unit_HP
	{
		get { return m_Localization_Unit_HP ?? (m_Localization_Unit_HP = Localization.Get ("Unit_HP")); }
	}
	protected static string m_Localization_Unit_ATK = null;
	public static string M_Localization_Unit_ATK
	{
		get { return m_Localization_Unit_ATK ?? (m_Localization_Unit_ATK = Localization.Get ("Unit_ATK")); }
	}
	protected static string m_Localization_Unit_SP = null;
	public static string M_Localization_Unit_SP
	{
		get { return m_Localization_Unit_SP ?? (m_Localization_Unit_SP = Localization.Get ("Unit_SP")); }
	}
	protected static string m_Localization_Unit_SALE = null;
	public static string M_Localization_Unit_SALE
	{
		get { return m_Localization_Unit_SALE ?? (m_Localization_Unit_SALE = Localization.Get ("Unit_SALE")); }
	}
	protected static string m_Localization_Unit_No = null;
	public static string M_Localization_Unit_No
	{
		get { return m_Localization_Unit_No ?? (m_Localization_Unit_No = Localization.Get ("Unit_No")); }
	}
	protected static string m_Localization_Unit_Cnt = null;
	public static string M_Localization_Unit_Cnt
	{
		get { return m_Localization_Unit_Cnt ?? (m_Localization_Unit_Cnt = Localization.Get ("Unit_Cnt")); }
	}

	//--------------------------------------------

	///
	/// クリック時コールバック関数
	///

	/** コールバック単体クリック */
	ListIconDelegate del_TapSingleCallBack = (ListIcon2 icon) => {};
	/** コールバック長押しクリック */
	ListIconDelegate del_TapLongCallBack = (ListIcon2 icon) => {};


	/** 起動時初期化. */
	virtual public void Awake()
	{
		// A subclass that overrides Awake must still reach init, or the long-tap hooks are never
		// wired.
		init();
	}
	
	
	/** 初期化. */
	protected void init()
	{
		// DragScroller.
		m_DragScrollView = GetComponent<UIDragScrollView>();
		// Needs an IconLongTap component on the same object. While a long tap is held,
		// drag-scrolling is off so the list does not scroll under the finger, and release turns it
		// back on.
		GetComponent<IconLongTap>().onLongTap = DragScrollOff;
		GetComponent<IconLongTap>().onRelease = DragScrollOn;

		if(m_UIWidget != null)
		{
			// Restores full opacity in case the widget was left nearly invisible by
			// CharacterView(false).
			m_UIWidget.alpha = 1;
		}

		m_infoType = e_INFO_TYPE.NON;
	}

	/// <summary>
	/// Empty Unity hook; all setup happens in Awake.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// Swaps both chains for empty lambdas. This drops every subscriber added through AddClick* and
	/// keeps the fields non-null for Invoke.
	/// </summary>
	void OnDestroy()
	{
		/** コールバック単体クリック */
		del_TapSingleCallBack = (ListIcon2 icon) => {};
		/** コールバック長押しクリック */
		del_TapLongCallBack = (ListIcon2 icon) => {};
	}

	/// <summary>
	/// Empty physics hooks that subclasses can override.
	/// </summary>
	protected virtual void OnTriggerEnter(Collider col) {}
	protected virtual void OnTriggerStay(Collider col) {}
	protected virtual void OnTriggerExit(Collider col) {}
	
	
	/** Type調整. */
	public void CharacterView(bool view)
	{
		// Unlike init, this does not check m_Button or m_UIWidget for null. Hiding disables both
		// the button and the long tap, and sets alpha to 0.01 instead of 0.
		m_Button.enabled = view;
		GetComponent<IconLongTap>().enabled = view;
		
		m_UIWidget.alpha = view ?1 :0.01f;
	}
	
	
	/** キャラ情報設定. */
	public void SetCharaParam_Card(int iconNo, CommonDataManager.cls_OneCardData charaDATA, string usedNo)
	{
		// A null card returns early and leaves the previously shown card and markers unchanged.
		if (charaDATA == null)
		{
			return;
		}
		
		M_charaDATA = charaDATA;
		
		// Sets the icon number and master ID, then loads the portrait and rarity from the master
		// table.
		SetCharaParam_No_ID(iconNo, charaDATA.m_CardMaster_ID);

		// Runs after the card is assigned, because FavrateChange reads M_charaDATA.
		FavrateChange();

		if (M_NEW != null)
		{
			M_NEW.gameObject.SetActive(M_charaDATA.m_NewCheck);
		}
		
		if (M_EXTRA != null)
		{
			// The label is visible only for a count above zero, but its text is set either way; a
			// count of 0 is hidden with the text "0".
			M_EXTRA.gameObject.SetActive(charaDATA.M_extTotalCnt > 0);
			M_EXTRA.text = charaDATA.M_extTotalCnt.ToString();
		}
		
		if (m_FrameSprite != null)
		{
			// The frame is shown first, and the default branch hides it again for any element not
			// listed below.
			m_FrameSprite.gameObject.SetActive(true);
			
			switch (charaDATA.M_element)
			{
			case CharaMaster.Element.Fire:
				m_FrameSprite.spriteName = M_FRAME_NAME_R;
				break;
				
			case CharaMaster.Element.Water:
				m_FrameSprite.spriteName = M_FRAME_NAME_B;
				break;
				
			case CharaMaster.Element.Wind:
				m_FrameSprite.spriteName = M_FRAME_NAME_G;
				break;
				
			case CharaMaster.Element.Light:
				m_FrameSprite.spriteName = M_FRAME_NAME_Y;
				break;
				
			case CharaMaster.Element.Dark:
				m_FrameSprite.spriteName = M_FRAME_NAME_P;
				break;
				
			default:
				m_FrameSprite.gameObject.SetActive(false);
				break;
			}
		}
		//------------------
	}

	//------------------------------------

	void FavrateChange()
	{
		// Unity's implicit bool check is false both when the sprite is unassigned and when it has
		// been destroyed.
		if(m_Favrate)
		{
			m_Favrate.gameObject.SetActive(M_charaDATA.m_FavoriteCheck);
		}
	}

	//------------------------------------
	/** 変更　画像/レアリティ */
	public void ChangeCharaSprite(CharaMaster.Param param)
	{
		// The atlas and the sprite name both come from ListIconManager for this master row. The
		// same name is set as the button's normal sprite, so the button's normal state keeps
		// showing the portrait.
		M_SpriteChara.atlas = SingletonMonoBehaviour<ListIconManager>.Instance.GetNormalAtlas(param.id);

		string iconName = SingletonMonoBehaviour<ListIconManager>.Instance.GetNormalIconName(param);
		M_Button.normalSprite = iconName;
		M_SpriteChara.spriteName = iconName;
		
		// With no rarity sprite, only the portrait is updated.
		if(m_Rarity == null){return;}

		ChangeRareMark( param.rare );
		// The stars are hidden whenever the master row's id is 0.
		m_Rarity.gameObject.SetActive(!(param.id == 0));
	}

	private void ChangeRareMark(CharaMaster.Rare param)
	{
		// A rarity not listed here leaves the current star sprite unchanged.
		switch( param )
		{
		case CharaMaster.Rare.Rare_1: m_Rarity.spriteName = M_IconRera_1;	break;
		case CharaMaster.Rare.Rare_2: m_Rarity.spriteName = M_IconRera_2;	break;
		case CharaMaster.Rare.Rare_3: m_Rarity.spriteName = M_IconRera_3;	break;
		case CharaMaster.Rare.Rare_4: m_Rarity.spriteName = M_IconRera_4;	break;
		case CharaMaster.Rare.Rare_5: m_Rarity.spriteName = M_IconRera_5;	break;
		}
	}
	public void ChangeCharaSprite(int charaID)
	{
		// charaID is used directly as an index into the first sheet's list, so it must be a valid
		// index.
		CharaMaster charaData = DataLoader.GetMasterData<CharaMaster>();
		CharaMaster.Param temp = charaData.sheets[0].list[charaID];
		ChangeCharaSprite(temp);
	}
	
	
	/** キャラ情報をテーブルベースで設定. */
	virtual public void SetCharaParam_No_ID(int iconNo, int charaID)
	{
		// Both IDs are stored before the master lookup runs.
		m_IconNo = iconNo;
		m_CharaMasterID = charaID;
		
		CharaMaster charaData = DataLoader.GetMasterData<CharaMaster>();
		CharaMaster.Param temp = charaData.sheets[0].list[charaID];

		ChangeCharaSprite( temp );
	}
	
	
	/** [ ステータス ] 変更 */
	/** LV */
	public void SetCharaParam_LV(int lv)
	{
		// Uses the fixed pattern "LV {0}" instead of the localized string; a level of 12 shows "LV
		// 12".
		M_LV.text = string.Format("LV {0}", lv);
	}

	/// <summary>
	/// Fills the label with the value that matches the sort key. For example, SORT_3_Cost with a
	/// cost of 15 formats Unit_COST with 15. Sorts that have no value of their own show the level
	/// text, and any type not listed clears the label.
	/// </summary>
	public virtual void setDrawParam(CommonDataManager.E_SORT_TYPE type)
	{
		//引数に合わせて数値を変更
		switch (type)
		{
			default:
				M_LV.text = string.Empty;
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_0_ID:
				M_LV.text = string.Format(M_Localization_Unit_No, M_CharaMasterID);
				break;
			
			case CommonDataManager.E_SORT_TYPE.SORT_1_GetOrder:
				M_LV.text = stringLvText();
				break;
			
			case CommonDataManager.E_SORT_TYPE.SORT_2_Rare:
				M_LV.text = stringLvText();
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_3_Cost:
				M_LV.text = string.Format(M_Localization_Unit_COST, M_CHARA_COST);
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_4_Level:
				M_LV.text = stringLvText();
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_5_Element:
				M_LV.text = stringLvText();
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_6_Tride:
				M_LV.text = M_charaDATA.GetTrideText();
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_6_Type:
				M_LV.text = M_charaDATA.GetTypeText();
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_7_HP:
				M_LV.text = string.Format(M_Localization_Unit_HP, M_CHARA_HP);
				break;
		
			case CommonDataManager.E_SORT_TYPE.SORT_8_Attack:
				M_LV.text = string.Format(M_Localization_Unit_ATK, M_CHARA_ATK);
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_9_SkillPower:
				M_LV.text = string.Format(M_Localization_Unit_SP, M_CHARA_SP);
				break;
			
			case CommonDataManager.E_SORT_TYPE.SORT_10_Range:
				M_LV.text = stringLvText();
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_11_Plus_Value:
				M_LV.text = stringLvText();
				break;
				
			case CommonDataManager.E_SORT_TYPE.SORT_12_Favorite:
				M_LV.text = stringLvText();
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_13_SaleValue:
				M_LV.text = string.Format(M_Localization_Unit_SALE, M_CHARA_SALE);
				break;

			case CommonDataManager.E_SORT_TYPE.SORT_00_DECK:
				M_LV.text = stringLvText();
				break;
		}
	}

	public virtual void setDrawpossession(int _cnt)
	{
		// Activates the label again, because InfoViewNon may have hidden it, and then formats the
		// owned count into the Unit_Cnt pattern.
		m_LV.gameObject.SetActive(true);
		M_LV.text = string.Format(M_Localization_Unit_Cnt,_cnt);
	}

	protected string stringLvText()
	{
		// A level at or above the maximum shows the max text with no number; for example, 50 of 50
		// gives Unit_LV_MAX, while 49 of 50 formats Unit_LV with 49.
		if(M_charaDATA.M_LV >= M_charaDATA.M_MaxLV)
		{
			return string.Format(M_Localization_Unit_LVMax);
		}

		return string.Format(M_Localization_Unit_LV, M_CHARA_LV);
	}

	public void Frame_Off()
	{
		// Frame_Off, Rare_Off and NEW_Off each do nothing when their widget is unassigned.
		if (m_FrameSprite == null)
		{
			return;
		}
		
		m_FrameSprite.gameObject.SetActive(false);
	}

	public void Rare_Off()
	{
		if (M_Rarity == null)
		{
			return;
		}
		
		M_Rarity.gameObject.SetActive(false);
	}

	public void NEW_Off()
	{
		if (M_NEW == null)
		{
			return;
		}
		
		M_NEW.gameObject.SetActive(false);
	}
	

	//----------------------------------------------
	/** Sprite 表示 */
	//----------------------------------------------
	void InfoON()
	{
		// Shows the overlay only; choosing the sprite and the pulse is left to InfoView.
		if( m_infoSprite == null ){ return; }
		m_infoSprite.gameObject.SetActive(true);
	}

	public void Info_OFF()
	{
		// When there is no overlay sprite, this returns before resetting m_infoType, so the
		// recorded type stays as it was.
		if( m_infoSprite == null ){ return; }
		m_infoSprite.gameObject.SetActive(false);
		m_infoType = e_INFO_TYPE.NON;
	}


	/** Sprite mark Func */
	//----------------------------------------------
	/** Alpha アニメーション */
	//----------------------------------------------
	void InfoAnim_ON()
	{
		// The coroutine is started by name so that InfoAnim_OFF can stop it with the same string.
		StartCoroutine("InfoAnim");
	}
	
	void InfoAnim_OFF()
	{
		StopCoroutine("InfoAnim");
		// Resets alpha to 1 so a still overlay is not left frozen partway through a pulse.
		m_infoSprite.alpha = 1f;
	}
	
	IEnumerator InfoAnim()
	{
		// Copies the alpha from the shared ListIconInfoAlpha singleton every frame, so all pulsing
		// icons fade in step; the loop runs until it is stopped or the object stops running
		// coroutines.
		while(true)
		{
			m_infoSprite.alpha = SingletonMonoBehaviour<ListIconInfoAlpha>.Instance.M_infoAlpha;
			yield return null;
		}
	}


	//----------------------------------------------
	/** インフォSprite　変更 */
	//----------------------------------------------
	void InfoView(e_INFO_TYPE _type)
	{
		// The type is recorded before the null check, so M_infoType reflects the request even
		// without a sprite.
		m_infoType = _type;

		if( m_infoSprite == null ){ return; }
		
		string str = string.Empty;
		
		// Only the three USED types start the pulse; every other type stops it and sets alpha back
		// to 1.
		switch(_type)
		{
			case e_INFO_TYPE.NON:
				str = M_INFO_TEXT_NON;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.NON_2:
				str = M_INFO_TEXT_NON2;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.FAVORITE:
				str = M_INFO_TEXT_Favorite;
				InfoON();
				InfoAnim_OFF();
				break;
			
			case e_INFO_TYPE.FAVORITE_2:
				str = M_INFO_TEXT_Favorite2;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.FAVORITE_3:
				str = M_INFO_TEXT_Favorite3;
				InfoON();
				InfoAnim_OFF();
				break;
				
			case e_INFO_TYPE.USED:
				str = M_INFO_TEXT_Used;
				InfoON();
				InfoAnim_ON();
				break;
			
			case e_INFO_TYPE.USED_2:
				str = M_INFO_TEXT_Used2;
				InfoON();
				InfoAnim_ON();
				break;

			case e_INFO_TYPE.USED_3:
				str = M_INFO_TEXT_Used3;
				InfoON();
				InfoAnim_ON();
				break;

			case e_INFO_TYPE.SELECTED_MAT:
				str = M_INFO_TEXT_selectdMat;
				InfoON();
				InfoAnim_OFF();
				break;
			
			case e_INFO_TYPE.SELECTED_MAT_2:
				str = M_INFO_TEXT_selectdMat2;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.SELECTED_MAT_3:
				str = M_INFO_TEXT_selectdMat3;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.EVOLUTION_END:
				str = M_infoTextEvolutionEnd;
				InfoON();
				InfoAnim_OFF();
				break;
			
			case e_INFO_TYPE.EVOLUTION_END_2:
				str = M_infoTextEvolutionEnd2;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.EVOLUTION_END_3:
				str = M_infoTextEvolutionEnd3;
				InfoON();
				InfoAnim_OFF();
				break;
			
			case e_INFO_TYPE.SELECTED_BASE:
				str = M_INFO_TEXT_selectdBase;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.SELECTED_BASE_2:
				str = M_INFO_TEXT_selectdBase2;
				InfoON();
				InfoAnim_OFF();
				break;
			
			case e_INFO_TYPE.SELECTED_BASE_3:
				str = M_INFO_TEXT_selectdBase3;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.COST_OVER:
				str = M_INFO_TEXT_CostOver;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.COST_OVER_2:
				str = M_INFO_TEXT_CostOver2;
				InfoON();
				InfoAnim_OFF();
				break;
			
			case e_INFO_TYPE.COST_OVER_3:
				str = M_INFO_TEXT_CostOver3;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.SELECTED:
				str = M_INFO_TEXT_selectd;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.SELECTED_2:
				str = M_INFO_TEXT_selectd2;
				InfoON();
				InfoAnim_OFF();
				break;

			case e_INFO_TYPE.SELECTED_3:
				str = M_INFO_TEXT_selectd3;
				InfoON();
				InfoAnim_OFF();
				break;
		}
		
		// str keeps its empty default only if no case matches.
		m_infoSprite.spriteName = str;
	}
	
	public void InfoViewNON_TEXT()
	{
		// Each of these wrappers passes one fixed type to InfoView.
		InfoView(e_INFO_TYPE.NON);
	}

	public void InfoViewNON_TEXT_2()
	{
		InfoView(e_INFO_TYPE.NON_2);
	}

	public void InfoViewUsedNow()
	{
		InfoView(e_INFO_TYPE.USED);
	}
	
	public void InfoViewUsedNow_2()
	{
		InfoView(e_INFO_TYPE.USED_2);
	}
	
	public void InfoViewUsedNow_3()
	{
		InfoView(e_INFO_TYPE.USED_3);
	}
	
	public void InfoViewSelectBase()
	{
		InfoView(e_INFO_TYPE.SELECTED_BASE);
	}

	public void InfoViewSelectBase_2()
	{
		InfoView(e_INFO_TYPE.SELECTED_BASE_2);
	}
	
	public void InfoViewSelectBase_3()
	{
		InfoView(e_INFO_TYPE.SELECTED_BASE_3);
	}

	public void InfoViewSelectMat()
	{
		InfoView(e_INFO_TYPE.SELECTED_MAT);
	}

	public void InfoViewSelectMat_2()
	{
		InfoView(e_INFO_TYPE.SELECTED_MAT_2);
	}
	
	public void InfoViewSelectMat_3()
	{
		InfoView(e_INFO_TYPE.SELECTED_MAT_3);
	}

	public void InfoViewCostOver()
	{
		InfoView(e_INFO_TYPE.COST_OVER);
	}

	public void InfoViewCostOver_2()
	{
		InfoView(e_INFO_TYPE.COST_OVER_2);
	}
	
	public void InfoViewCostOver_3()
	{
		InfoView(e_INFO_TYPE.COST_OVER_3);
	}
	
	public void InfoViewFavorite()
	{
		InfoView(e_INFO_TYPE.FAVORITE);
	}
	public void InfoViewFavorite_2()
	{
		InfoView(e_INFO_TYPE.FAVORITE_2);
	}
	public void InfoViewFavorite_3()
	{
		InfoView(e_INFO_TYPE.FAVORITE_3);
	}
	
	public void InfoViewEvolutionEnd()
	{
		InfoView(e_INFO_TYPE.EVOLUTION_END);
	}
	
	public void InfoViewEvolutionEnd_2()
	{
		InfoView(e_INFO_TYPE.EVOLUTION_END_2);
	}
	
	public void InfoViewEvolutionEnd_3()
	{
		InfoView(e_INFO_TYPE.EVOLUTION_END_3);
	}
	
	public void InfoViewSelectd()
	{
		InfoView(e_INFO_TYPE.SELECTED);
	}

	public void InfoViewSelectd_2()
	{
		InfoView(e_INFO_TYPE.SELECTED_2);
	}

	public void InfoViewSelectd_3()
	{
		InfoView(e_INFO_TYPE.SELECTED_3);
	}

	// 未入手キャラアイコン描画
	public void InfoViewNon()
	{
		/// 未所持キャラ用はすべて未所持になるように仮の値を入れる
		CommonDataManager.cls_OneCardData cardData = new CommonDataManager.cls_OneCardData(0, 1, 0, 0, 0, 0, 1, 0);
		
		// Replaces the current card with a new placeholder card built from fixed arguments. It
		// then shows the NON overlay and hides the rarity stars and the level label, neither of
		// which is null-checked here.
		SetCharaParam_Card(0, cardData, "0");
		
		InfoView(e_INFO_TYPE.NON);
		
		m_Rarity.gameObject.SetActive(false);
		m_LV.gameObject.SetActive(false);
	}
	
	
	// 生産不明キャラアイコン描画
	public void InfoViewUnknown(CommonDataManager.cls_OneCardData _CardData)
	{
		/// 未所持キャラ用はすべて未所持になるように仮の値を入れる
		CommonDataManager.cls_OneCardData cardData = new CommonDataManager.cls_OneCardData(0, 1, 0, 0, 0, 0, 1, 0);
		
		// Loads the same kind of placeholder card and hides the overlay. It then sets NON
		// explicitly, because Info_OFF skips that reset when no overlay sprite exists. The rarity
		// sprite name is cleared, but its object stays active.
		SetCharaParam_Card(0, cardData, "0");
		
		Info_OFF();
		m_infoType = e_INFO_TYPE.NON;
		
		M_Rarity.spriteName = string.Empty;
	}

	//--------------------------------------
	public void AddClickSingleEvent(ListIconDelegate del)
	{
		// Subscribers accumulate, and a delegate added twice is called twice.
		del_TapSingleCallBack += del;
	}
	
	public void AddClickLongEvent(ListIconDelegate del)
	{
		del_TapLongCallBack +=del;
	}
	
	public virtual void OnClickSingle()
	{
		// Calls the whole chain in the order it was added, starting with the empty lambda the
		// field was initialised with.
		del_TapSingleCallBack.Invoke(this);
	}
	
	public virtual void OnClickLong()
	{
		del_TapLongCallBack.Invoke(this);
	}

	/// <summary>
	/// Called by IconLongTap when a long tap begins, so the list does not scroll while the icon is
	/// held; DragScrollOn undoes it on release.
	/// </summary>
	void DragScrollOff()
	{
		if(m_DragScrollView != null)
		{
			m_DragScrollView.enabled = false;
		}
	}
	void DragScrollOn()
	{
		if(m_DragScrollView != null)
		{
			m_DragScrollView.enabled = true;
		}
	}

	public void SetColliderON()
	{
		// Uses the legacy collider property, so a Collider component must be attached.
		this.collider.enabled = true;
	}
	
	public void SetColliderOFF()
	{
		this.collider.enabled = false;
	}
}
