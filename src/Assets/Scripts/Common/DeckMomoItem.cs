/*
 * One upgrade row on the Momonga deck screen, for a single stat: HP, ATK, SP or skill. The owning
 * DeckMomoList registers itself through SetMomoList. SetParam then picks that stat's item id and
 * fills the name, value, icon, level, item counts and level-up marks from a cls_Data_Momonga.
 * Press, release, long-press and click calls are passed back to that list with this row as the
 * argument, and a long tap stops drag-scrolling until release. The list can also show a signed
 * level difference, hide the info mark and play the two sounds.
 */
using UnityEngine;

public class DeckMomoItem : MonoBehaviour
{
	/// <summary>
	/// Item id of the stat chosen in SetParam; the list reads it through M_MomoItemId.
	/// </summary>
	[SerializeField]
	private int m_MomoItemId;
	public MomongaItemMaster.MOMONGA_ITEM_POWER m_PowerType;
	[SerializeField]
	private UILabel m_Label;
	[SerializeField]
	private UILabel m_LvLabel;
	[SerializeField]
	private UISprite m_MatSprite;
	[SerializeField]
	private UIButton m_Button;
	[SerializeField]
	private UISprite m_InfoSprite;
	[SerializeField]
	private UILabel m_ParamLabel;
	[SerializeField]
	private UILabel m_LvUpLabel;
	[SerializeField]
	private UILabel m_CntLabel;
	[SerializeField]
	private UILabel m_CntLabel_OK;
	[SerializeField]
	private UILabel m_CntLabel_MAX;
	[SerializeField]
	private UIPlaySound m_LvUpSound;
	[SerializeField]
	private UIPlaySound m_TouchSound;
	[SerializeField]
	private UIDragScrollView m_DragScrollView;
	/// <summary>
	/// Whether the shown stat can level up now; every SetParam call rewrites it.
	/// </summary>
	[SerializeField]
	private bool m_LvUpOK;

	public int M_MomoItemId {
		get {return m_MomoItemId;}
	}
	public bool Is_LvUpOK {
		get {return m_LvUpOK;}
		set {m_LvUpOK = value;}
	}
	private DeckMomoList m_deckMomoList;

	// Use this for initialization
	void Awake () {
		// Awake replaces the serialized button and drag-scroll references with the components
		// found on this same object.
		m_Button = GetComponent<UIButton> ();
		//	ドラッグ用コンポーネント取得
		m_DragScrollView = GetComponent<UIDragScrollView>();

		//	タッチイベント
		GetComponent<UILongTap>().onLongTap = DragScrollOff;
		// A long tap disables the UIDragScrollView so that holding a row does not scroll the list,
		// and release turns it back on.
		GetComponent<UILongTap>().onRelease = DragScrollOn;

		// Loads an object through AssetBundleHelper and gives its UIAtlas to the material sprite.
		GameObject obj = SingletonMonoBehaviour<AssetBundleHelper>.Instance.Load<GameObject> (
			"CommonMultiItemIcon",
			"MomongaAtlas");
		m_MatSprite.atlas = obj.GetComponent<UIAtlas>();
	}

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Must be called before any press or click arrives, because the handlers below use
	/// m_deckMomoList directly.
	/// </summary>
	public void SetMomoList(DeckMomoList _deckMomoList) {
		m_deckMomoList = _deckMomoList;
	}

	/// <summary>
	/// m_PowerType is stored before the switch. A power value outside the four cases leaves the
	/// item id and all labels as the previous call left them.
	/// </summary>
	public void SetParam(CommonDataManager.cls_Data_Momonga _Data_Momonga, MomongaItemMaster.MOMONGA_ITEM_POWER _power) {
		m_PowerType = _power;
		switch(_power)
		{
		case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_HP:
			m_MomoItemId = _Data_Momonga.M_ItemID_HP;
			SetParam_HP (_Data_Momonga);
			break;
		case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_ATK:
			m_MomoItemId = _Data_Momonga.M_ItemID_ATK;
			SetParam_ATK (_Data_Momonga);
			break;
		case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SP:
			m_MomoItemId = _Data_Momonga.M_ItemID_SP;
			SetParam_SP (_Data_Momonga);
			break;
		case MomongaItemMaster.MOMONGA_ITEM_POWER.POWER_SKILL:
			m_MomoItemId = _Data_Momonga.M_ItemID_SKILL;
			SetParam_SKILL (_Data_Momonga);
			break;
		}
	}

	/// <summary>
	/// Shared writer for all four stats. The item count goes into both m_CntLabel and
	/// m_CntLabel_OK, and the OK copy is visible only when _isLvUp is true.
	/// </summary>
	private void SetParam (
		string _label,
		string _Param,
		string _ItemIconTex,
		string _LvCnt,
		string _LvMax,
		string _ItemCnt,
		string _ItemMax,
		bool _isLvUp
		)
	{
		m_Label.text = _label;
		m_ParamLabel.text = _Param;
		m_Button.normalSprite = _ItemIconTex;
		m_LvLabel.text =  string.Format (Localization.Get("Deck_Momo_LvCnt"), _LvCnt);
		m_CntLabel.text = _ItemCnt;
		m_CntLabel_OK.text = _ItemCnt;
		m_CntLabel_OK.gameObject.SetActive (_isLvUp);
		Is_LvUpOK = _isLvUp;
		m_CntLabel_MAX.text = _ItemMax;
	}
	/// <summary>
	/// At or above max level (for example M_Lv_HP 10 with M_MaxLv_HP 10), the level shows the
	/// localized max text, and the next-item count is replaced by the item-max text. The ATK, SP
	/// and skill versions follow the same pattern.
	/// </summary>
	private void SetParam_HP (CommonDataManager.cls_Data_Momonga _Data_Momonga) {
		SetParam (
			Localization.Get("Deck_HP"),
			_Data_Momonga.M_HP.ToString(),
			_Data_Momonga.M_ItemIconTex_HP,
			_Data_Momonga.M_Lv_HP >= _Data_Momonga.M_MaxLv_HP ? Localization.Get("Deck_Momo_LvMax") : _Data_Momonga.M_Lv_HP.ToString(),
			_Data_Momonga.M_MaxLv_HP.ToString(),
			_Data_Momonga.M_ItemNowCnt_HP.ToString(),
			_Data_Momonga.M_Lv_HP >= _Data_Momonga.M_MaxLv_HP ? Localization.Get("Deck_Momo_ItemMax") : _Data_Momonga.M_ItemNextCnt_HP.ToString(),
			_Data_Momonga.Is_LVUP_OK_HP
		);
		m_InfoSprite.gameObject.SetActive (_Data_Momonga.Is_LVUP_OK_HP);
	}
	private void SetParam_ATK (CommonDataManager.cls_Data_Momonga _Data_Momonga) {
		SetParam (
			Localization.Get("Deck_ATK"),
			_Data_Momonga.M_ATK.ToString(),
			_Data_Momonga.M_ItemIconTex_ATK,
			_Data_Momonga.M_Lv_ATK >= _Data_Momonga.M_MaxLv_ATK ? Localization.Get("Deck_Momo_LvMax") : _Data_Momonga.M_Lv_ATK.ToString(),
			_Data_Momonga.M_MaxLv_ATK.ToString(),
			_Data_Momonga.M_ItemNowCnt_ATK.ToString(),
			_Data_Momonga.M_Lv_ATK >= _Data_Momonga.M_MaxLv_ATK ? Localization.Get("Deck_Momo_ItemMax") : _Data_Momonga.M_ItemNextCnt_ATK.ToString(),
			_Data_Momonga.Is_LVUP_OK_ATK
		);
		m_InfoSprite.gameObject.SetActive (_Data_Momonga.Is_LVUP_OK_ATK);
	}
	private void SetParam_SP (CommonDataManager.cls_Data_Momonga _Data_Momonga) {
		SetParam (
			Localization.Get("Deck_SP"),
			_Data_Momonga.M_SP.ToString(),
			_Data_Momonga.M_ItemIconTex_SP,
			_Data_Momonga.M_Lv_SP >= _Data_Momonga.M_MaxLv_SP ? Localization.Get("Deck_Momo_LvMax") : _Data_Momonga.M_Lv_SP.ToString(),
			_Data_Momonga.M_MaxLv_SP.ToString(),
			_Data_Momonga.M_ItemNowCnt_SP.ToString(),
			_Data_Momonga.M_Lv_SP >= _Data_Momonga.M_MaxLv_SP ? Localization.Get("Deck_Momo_ItemMax") : _Data_Momonga.M_ItemNextCnt_SP.ToString(),
			_Data_Momonga.Is_LVUP_OK_SP
		);
		m_InfoSprite.gameObject.SetActive (_Data_Momonga.Is_LVUP_OK_SP);
	}
	/// <summary>
	/// Unlike the other stats, the value text here is the skill charge count placed into a
	/// localized pattern.
	/// </summary>
	private void SetParam_SKILL (CommonDataManager.cls_Data_Momonga _Data_Momonga) {
		SetParam (
			Localization.Get("Deck_skill"),
			string.Format(Localization.Get("Deck_Momo_SkillCharge"), _Data_Momonga.M_A_Skill_Count),
			_Data_Momonga.M_ItemIconTex_SKILL,
			_Data_Momonga.M_Lv_A_Skill >= _Data_Momonga.M_MaxLv_A_Skill ? Localization.Get("Deck_Momo_LvMax") : _Data_Momonga.M_Lv_A_Skill.ToString(),
			_Data_Momonga.M_MaxLv_A_Skill.ToString(),
			_Data_Momonga.M_ItemNowCnt_A_Skill.ToString(),
			_Data_Momonga.M_Lv_A_Skill >= _Data_Momonga.M_MaxLv_A_Skill ? Localization.Get("Deck_Momo_ItemMax") : _Data_Momonga.M_ItemNextCnt_A_Skill.ToString(),
			_Data_Momonga.Is_LVUP_OK_A_Skill
		);
		m_InfoSprite.gameObject.SetActive (_Data_Momonga.Is_LVUP_OK_A_Skill);
	}
	public void Set_LvUp_Diff(int _diff) {
		// Custom format with positive, negative and zero sections: 5 gives "+5", -3 gives "-3",
		// and 0 gives an empty string, since # prints no digit for zero.
		m_LvUpLabel.text = string.Format ("{0:+##;-##;##}", _diff);
	}
	public void InfoOff() {
		m_InfoSprite.gameObject.SetActive (false);
	}
	public void LvUpSound() {
		m_LvUpSound.Play ();
	}
	public void TouchSound() {
		m_TouchSound.Play ();
	}

	/// <summary>
	/// These four handlers pass this item to the owning DeckMomoList, which decides what a press,
	/// release, long press or click does.
	/// </summary>
	public void OnPressItem() {
		m_deckMomoList.OnPressItem (this);
	}

	public void OnReleassItem() {
		m_deckMomoList.OnReleassItem (this);
	}

	public void OnLongPressItem() {
		m_deckMomoList.OnLongPressItem (this);
	}

	public void OnClickItem() {
		m_deckMomoList.OnClickItem (this);
	}
	/// <summary>
	/// The null check covers an object on which Awake found no UIDragScrollView.
	/// </summary>
	private void DragScrollOff()
	{
		if (m_DragScrollView != null)
		{
			m_DragScrollView.enabled = false;
		}
	}
	private void DragScrollOn()
	{
		if (m_DragScrollView != null)
		{
			m_DragScrollView.enabled = true;
		}
	}
}
