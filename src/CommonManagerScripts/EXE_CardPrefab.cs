/*
 * Holds the battle state of one card in one field slot: base attack and skill power, HP, skill
 * counters, the active and standby skill master rows, and the correction objects that scale those
 * numbers. One constructor builds a Momonga card from its master and stored data. The other builds
 * a deck, unit or friend card from the shared data manager. Both call Init_Common first, which
 * sets index_unit and creates the correction objects. Damage reads start from the raw DamageSrc
 * pair, pass through the leader and enemy corrections in GetDamageSource, and for standby skills
 * also through the standby multiplier in GetCorrectDamageSource. SetNetWorkCardData and
 * SetSendNetWorkCardData copy the same state out to, and back in from, a NetWorkCardData.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CardData {
	/// <summary>
	/// The underlying values 0 and 1 of DamageSrcType are read through GetHashCode and used as
	/// indexes into DamageSrc, so their order has to match the two SecureInt slots (attack power
	/// first, skill power second).
	/// </summary>
	public enum DamageSrcType {
		ATTACKPOWER = 0,
		SKILLPOWER,
	}
	/// <summary>
	/// index_chara selects this card's entry in the skill icon array and is sent with the network
	/// data; it starts at -1, so it has to be assigned before skillIcon is read.
	/// </summary>
	public int index_chara = -1;

	const int ATTACKPOWER = 0;
	const int SKILLPOWER = 1;

	/// <summary>
	/// GetCorrectDamageSource treats a standby multiplier equal to this value as no correction, and
	/// in that case skips the leader skill adjustment of the multiplier.
	/// </summary>
	public const float DEFAULT_CORRECTVALUE = 1f;
	/// <summary>
	/// Matches the 0 that isUsingSkill treats as not using a skill.
	/// </summary>
	public const int SKILLSTATE_NOSKILL = 0;
	private const int NUM_UNIT = 6;

	//常設スキル
	public ActiveSkillState activeSkillState;

	//倍率設定
	public LeaderSkillCorrectionParam leaderSkillCorrectionParam;
	public EnemySkillCorrectionParam enemySkillCorrectionParam;
	public ActiveSkillCorrectionParam activeSkillCorrectionParam;
	public StandbySkillCorrectionParam standbySkillCorrectionParam;

	//通常攻撃
	[System.NonSerialized]
	EnemyData _lastAttackEnemy;

	[System.NonSerialized]
	public bool isWeakAttack;

	public bool isAttackEnd;
	
	[SerializeField]
	private CharaMaster.Param chara;
	[SerializeField]
	private SkillMaster.Param skillParam;
	[SerializeField]
	private StandBySkillMaster.Param standBySkillParam;
	private int standBySkillId;
	
	/// <summary>
	/// Groups the flags and the multiplier for an extra normal attack; its fields are not
	/// serialized, and the two network copy methods carry them explicitly instead.
	/// </summary>
	public class AdditiveAttackData
	{
		public const float DEFAULT_ATK_MUL = 1f;
		//追加通常攻撃をするかどうかのフラグ
		[System.NonSerialized]
		public bool isAdditiveAttack;
		//追加攻撃の弱体化を行うかどうかのフラグ
		[System.NonSerialized]
		public bool isAdditiveWeakAttack;

		//上昇倍率
		[System.NonSerialized]
		public float mul_atk = DEFAULT_ATK_MUL;

		public AdditiveAttackData ()
		{
		}

		/// <summary>
		/// Returns to no extra attack, no weakening and a multiplier of DEFAULT_ATK_MUL (1).
		/// </summary>
		public void Reset()
		{
			mul_atk = DEFAULT_ATK_MUL;
			isAdditiveAttack = false;
			isAdditiveWeakAttack = false;
		}
	}

	[System.NonSerialized]
	public AdditiveAttackData additiveAttackData = new AdditiveAttackData ();

	/// <summary>
	/// Remaining turns during which the card cannot act; IsIncapacitated is true for any positive
	/// value.
	/// </summary>
	public int IncapacitedTurn{ get; set;
	}

	public bool IsIncapacitated{ get { return 0 < IncapacitedTurn; } }

	/// <summary>
	/// Lowers the count by one per call and stops at zero, so a count of 2 clears after two calls
	/// and later calls leave it at 0.
	/// </summary>
	public void UpdateIncapacitedTurn()
	{
		if( 0 < IncapacitedTurn )
		{
			IncapacitedTurn--;
		}
	}

	public CharaMaster.Param CharaParam {
		get {
			return chara;
		}
		set {
			chara = value;
		}
	}

	/// <summary>
	/// リーダースキルMasterデータリストを返します。
	/// </summary>
	/// <value>The leader skill list.</value>
	public LeaderSkillMaster.Param LeaderSkillParam { 
		get{
			// CharaParam.multiLeaderSkillId is used directly as a list index into sheet 0 of the
			// leader skill master, so the id has to equal the row position.
			return SingletonMonoBehaviour<LeaderSkillManager>.Instance.GetMasterData().sheets[0].list[CharaParam.multiLeaderSkillId];
		}
	}

	/// <summary>
	/// アクティブスキルのマスターデータを返します。
	/// </summary>
	/// <value>The active skill list.</value>
	public SkillMaster.Param SkillParam {
		get {
			return skillParam;
		}
		set {
			skillParam = value;
		}
	}

	/// <summary>
	/// 待機スキルのマスターデータを返します。
	/// </summary>
	/// <value>The standby skill list.</value>
	public StandBySkillMaster.Param StandBySkillParam {
		get {
			return standBySkillParam;
		}
		set {
			standBySkillParam = value;
		}
	}

	/// <summary>
	/// アクティブスキルのIDを返します。
	/// </summary>
	/// <value>The skill I.</value>
	public SkillManager.SkillType SkillID { get { return (SkillManager.SkillType)skillParam.id;} }

	/// <summary>
	/// 待機スキルのIDを返します。
	/// </summary>
	/// <value>The skill I.</value>
	public int StandBySkillId { get { return standBySkillId;} 
		set{
			standBySkillId = value;
		}
	}

	/// <summary>
	/// A standby skill id of 0 means the card has no standby skill.
	/// </summary>
	public bool HasStandbySkill { get { return standBySkillId != 0;} }

	/// <summary>
	/// The icon is looked up by index_chara, not by index_unit.
	/// </summary>
	public SkillIconObject skillIcon { get { return SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[index_chara]; } }

	/// <summary>
	/// キャラクターの属性を返します。
	/// </summary>
	public CharaMaster.Element GetCharacterElement() 
	{ 
		// While the Dragoram state is on, the card reports Fire regardless of the element in its
		// master row.
		if (isDragoram) {
			return CharaMaster.Element.Fire;
		}
		return CharaParam.element;
	}

	/// <summary>
	/// キャラクターの種類を返します。
	/// </summary>
	public CharaMaster.Type GetCharacterType() { return CharaParam.type;}

	/// <summary>
	/// キャラクターの種族を返します。
	/// </summary>
	public CharaMaster.Tribe GetCharacterTribe() { return CharaParam.tribe;}
	public int HP {
		get {
			return hp;
		}
		set {
			hp = value;
		}
	}
	private int hp;

	public int recovery;
	public int skillCount;
	public int skillCountMax;
	/// <summary>
	/// IsFlashSkilllCharge is true only while this count is 0.
	/// </summary>
	public int turn_sinceLastSkillCharge;
	private bool isAuraEffectReady; 

	public int m_UserId;
	private bool m_IsAttack; 
	private bool m_IsSpecial;
	// MEMO : ドラゴラム用
	public int turnleft_Dragoram;
	public bool isDragoram;
	private bool m_IsATTACK_UP_ABNORMAL_UP;
	private int m_AddAttack; 
	private int m_SkillState; 
	private int m_SkillTypeId;
	public int cnt_skill;
	private bool m_isCritical;
	// レベル
	private int m_Lv;

	/// <summary>
	/// Set only for Momonga cards through MomongaMasterParam, or from received network data.
	/// </summary>
	[SerializeField]
	private MomongaMaster.Param _momongaMaster;
	public bool m_IsMomonga = false;
	public int[] m_AttackDamage;
	public int[] m_StandbySkillAttackDamage;
	public int[] m_ActiveSkillAttackDamage;
	public int m_StandbySkillRecovery;
	public int m_ActiveSkillRecovery;

	public bool m_IsBufEffect;

	/// <summary>
	/// This constructor skips Init_Common, so activeSkillState and the correction objects stay null
	/// until something assigns them.
	/// </summary>
	public CardData () {
	}

	//--------------------------------------------------
	// キャラクターor母モンガ
	// ステータスのコンストラクタ(母モンガ)
	//--------------------------------------------------
	public CardData (MomongaMaster.Param master, int index_unit, string userId, bool flag, CommonDataManager.cls_Data_Momonga monData) {
		//共通の初期化
		Init_Common (index_unit);
		LHDebug.Log ("############ CardData B "+userId + " index_unit"+index_unit);
		// Only index_unit -1 is handled; any other value leaves the card with just the Init_Common
		// setup.
		if (index_unit > -1) {
			// Not M_Monga
		}
		else if (index_unit == -1) {
			// 母モンガの初期化
			var lMM_Data = monData;
			// A Momonga has no CharaMaster row, so one is built from its master: id, name,
			// element, type, tribe and icon come from the master, critical is zero, and HP, attack
			// and skill power come from the stored Momonga data.
			var lChara_Param = new CharaMaster.Param ();
			lChara_Param.id = master.MomongaId;
			lChara_Param.name = master.name;
			lChara_Param.element = master.element;
			lChara_Param.type = master.m_type;
			lChara_Param.tribe = master.Tribe;
			lChara_Param.critical = 0.0f;
			lChara_Param.iconTexName = master.IconFullPath;
			CharaParam = lChara_Param;
			MomongaMasterParam = master;
			// SkillParam has to be assigned before GetSkillTypeId runs, because that method reads
			// the element, skill type and chara type of SkillParam.
			this.SkillParam = lMM_Data.M_A_Skill_Data;
			// The flag is set before the standby skill lookup below, which receives it as an
			// argument.
			this.m_IsMomonga = true;
			lChara_Param.m_hp = this.HP = lMM_Data.M_HP;
			lChara_Param.m_atk = lMM_Data.M_ATK;
			// Slot 0 of DamageSrc holds attack power and slot 1 skill power, matching
			// DamageSrcType.
			DamageSrc[0].Set(lMM_Data.M_ATK);
			lChara_Param.m_SP = lMM_Data.M_SP;
			DamageSrc[1].Set(lMM_Data.M_SP);
			lChara_Param.unitTexName = master.UnitFullPath;
			this.skillCountMax = lMM_Data.M_A_Skill_Data.count;
			this.m_Lv = 1;
			// This is the same m_UserId value the friend branch of the other constructor assigns.
			this.m_UserId = 5;
			this.m_IsAttack = false;
			this.m_IsSpecial = false;
			this.m_SkillTypeId = this.GetSkillTypeId ();
			this.standBySkillId = lMM_Data.M_S_SKILL_Id;
			this.StandBySkillParam = SingletonMonoBehaviour<StandBySkillManager>.Instance.GetStandbySkillParam(StandBySkillId,m_IsMomonga);
			m_PlayerUserId = userId;
			LHDebug.Log ("############## momongaData   userId " + userId +" m_Lv "+ m_Lv + " this.hp " + this.HP +
				" this.atk " + this.DamageSrc [0].Get() + " this.skillPower " + this.DamageSrc [1].Get() + " this.skillCountMax " + this.skillCountMax);
		}
	}

	//--------------------------------------------------
	// キャラクターor母モンガ
	// ステータスのコンストラクタ(ゲームスタート時)
	//--------------------------------------------------
	public CardData ( CharaData.Param chara, CharaMaster.Param master, int index_unit, USECARDTYPE type, string playerUserId ) {
		//共通の初期化
		Init_Common (index_unit);

		// CharaParam is assigned first because the skill lookups at the end read id_activeSkill
		// and GetStandbySkill_1 from it.
		CharaParam = master;
		// The selected deck is passed to every per-slot id and level lookup below.
		int select_deck = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		int id_character = 0;
		int id_lv = 0;

		// Deck cards read their id and level from the 13-card lookups and unit cards from the
		// 5-card lookups; index -1 loads the friend card instead.
		if (index_unit > -1) {
			if (type == USECARDTYPE.DECK_UNIT) {
				//カード
				id_character = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_13Cards(select_deck, index_unit);
				id_lv = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterLV_Card(select_deck, index_unit);
			} else {
				//ユニットフレームにセットされたカードはm_UserIdにセットされているindex,(ユニットのキャラクターから仮設定)
				this.m_UserId = index_unit;
				//ユニット
				id_character = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterID_5Cards(select_deck, index_unit);
				id_lv = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterLV_Unit(select_deck, index_unit);
			}
			// When the character id lookup returns -2, HP, attack, skill power and level are not
			// set here and keep whatever values they already had.
			if (id_character != -2) {
				HP = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterHP(id_character, id_lv);
				DamageSrc[0].Set(SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterATK(id_character, id_lv));
				DamageSrc[1].Set(SingletonMonoBehaviour<CommonDataManager>.Instance.GetCharacterSP(id_character, id_lv));
				m_Lv = id_lv;
			}
			LHDebug.Log ("############## charaData  m_Lv " + m_Lv + " this.hp " + this.HP +
				" this.atk " + this.DamageSrc [0].Get() + " this.skillPower " + this.DamageSrc [1].Get() + " this.skillCountMax " + this.skillCountMax);
		} else if (index_unit == -1) {
			// フレンドデータのセット
			CommonDataManager.cls_OneCardData lCardData = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_FRIEND ();
			HP = lCardData.M_HP;
			DamageSrc[0].Set(lCardData.M_ATK);
			DamageSrc[1].Set(lCardData.M_SP);
			skillCountMax = lCardData.M_Skill_Cnt;
			m_Lv = lCardData.M_LV;
			m_UserId = 5;
		}
		
		// Skillパラメータの取得
		SkillMaster skillMasterList = DataLoader.GetMasterData<SkillMaster> ();
		// id_activeSkill is used directly as a row index into sheet 0 of the skill master.
		this.SkillParam = skillMasterList.sheets [0].list [CharaParam.id_activeSkill];
		this.m_SkillTypeId = this.GetSkillTypeId ();
		// The standby skill depends on the level, so this has to run after m_Lv has been set
		// above.
		StandBySkillId = CharaParam.GetStandbySkill_1(Lv);
		StandBySkillParam = SingletonMonoBehaviour<StandBySkillManager>.Instance.GetStandbySkillParam(StandBySkillId, m_IsMomonga);
		m_PlayerUserId = playerUserId;
		this.m_IsAttack = false;
		this.m_IsSpecial = false;
	}

	public InGameCardManager.CardInfo cardInfo
	{
		get
		{
			// cardInfo, lineInfo, cardObj and transform all index FieldCardInfos by index_unit,
			// which Init_Common maps from -1 to 5.
			return SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[index_unit].card_character;
		}
	}

	public Transform transform
	{
		get
		{
			return cardObj.transform;
		}
	}

	public CardObject cardObj
	{
		get
		{
			return cardInfo.CardObj;
		}
	}

	public InGameCardManager.FieldCardLineInfo lineInfo{
		get{
			return SingletonMonoBehaviour<InGameCardManager>.Instance.FieldCardInfos[index_unit];
		}
	}

	public bool isStun
	{
		get
		{
			return cardInfo.isStun;
		}
		// The setter writes through to the slot's CardInfo, so the stun flag is stored on the
		// field slot and not on this object.
		private set
		{
			cardInfo.isStun = value;
		}
	}

	/// <summary>
	/// Written only through Init_Common within this class.
	/// </summary>
	public int index_unit { get; private set;}

	/// <summary>
	/// アクティブスキルの能力倍率が変更したときに、アタッシュする。
	/// </summary>
	public void OnCorrectionValueChanged_ActiveSkill(bool isUp_Attack, bool isDown_Attack, bool isUp_SkillPower, bool isDown_SkillPower, bool isUP_Skill, bool isDown_Skill)
	{
		// All six flags go into one warning log; only the up flags change state: any raised
		// attack, skill power or skill sets m_IsBufEffect, and nothing in this class clears it
		// again.
		string log = string.Empty;
		log += "OnCorrectionValueChanged_ActiveSkill";
		log += "\n";
		log += "isUp_Attack : " + isUp_Attack.ToString();
		log += "\n";
		log += "isDown_Attack : " + isDown_Attack.ToString();
		log += "\n";
		log += "isUp_SkillPower : " + isUp_SkillPower.ToString();
		log += "\n";
		log += "isDown_SkillPower : " + isDown_SkillPower.ToString();
		log += "\n";
		log += "isUp_Skill : " + isUP_Skill.ToString();
		log += "\n";
		log += "isDown_Skill : " + isDown_Skill.ToString();
		log += "\n";
		Debug.LogWarning (log);

		if( isUp_Attack || isUp_SkillPower || isUP_Skill )
		{
			m_IsBufEffect = true;
		}
	}

	/// <summary>
	/// 待機スキルの能力倍率が変更したときに、アタッシュする。
	/// </summary>
	public void OnCorrectionValueChanged_StandbySkill(bool isUp_Attack, bool isDown_Attack, bool isUp_SkillPower, bool isDown_SkillPower, bool isUP_Skill, bool isDown_Skill)
	{
		// Same handling as the active skill handler: log every flag, and set m_IsBufEffect on any
		// up flag.
		string log = string.Empty;
		log += "OnCorrectionValueChanged_StandbySkill";
		log += "\n";
		log += "isUp_Attack : " + isUp_Attack.ToString();
		log += "\n";
		log += "isDown_Attack : " + isDown_Attack.ToString();
		log += "\n";
		log += "isUp_SkillPower : " + isUp_SkillPower.ToString();
		log += "\n";
		log += "isDown_SkillPower : " + isDown_SkillPower.ToString();
		log += "\n";
		log += "isUp_Skill : " + isUP_Skill.ToString();
		log += "\n";
		log += "isDown_Skill : " + isDown_Skill.ToString();
		log += "\n";
		Debug.LogWarning (log);

		if( isUp_Attack || isUp_SkillPower || isUP_Skill )
		{
			m_IsBufEffect = true;
		}
	}
	
	/// <summary>
	/// 敵スキルの能力倍率が変更したときに、アタッシュする。
	/// </summary>
	public void OnCorrectionValueChanged_EnemySkill(bool isUP_Attack, bool isUP_Defense, bool isUP_SkillPower, bool isUP_DamageSelf, bool isUP_DamageTarget, bool isDown_Attack, bool isDown_Defense, bool isDown_SkillPower, bool isDown_DamageSelf, bool isDown_DamageTarget)
	{

		// The enemy skill handler only logs its ten flags and changes no state.
		string log = string.Empty;
		log += "OnCorrectionValueChanged_EnemySkill";
		log += "\n";
		log += "isUp_Attack : " + isUP_Attack.ToString();
		log += "\n";
		log += "isDown_Attack : " + isDown_Attack.ToString();
		log += "\n";
		log += "isUP_Defense : " + isUP_Defense.ToString();
		log += "\n";
		log += "isDown_Defense : " + isDown_Defense.ToString();
		log += "\n";
		log += "isUp_SkillPower : " + isUP_SkillPower.ToString();
		log += "\n";
		log += "isDown_SkillPower : " + isDown_SkillPower.ToString();
		log += "\n";
		log += "isUP_DamageSelf : " + isUP_DamageSelf.ToString();
		log += "\n";
		log += "isDown_DamageSelf : " + isDown_DamageSelf.ToString();
		log += "\n";
		log += "isUP_DamageTarget : " + isUP_DamageTarget.ToString();
		log += "\n";
		log += "isDown_DamageTarget : " + isDown_DamageTarget.ToString();
		log += "\n";
		Debug.LogWarning(log);
	}

	/// <summary>
	/// Starts with two SecureInt slots, index 0 for attack power and 1 for skill power;
	/// SetSendNetWorkCardData can replace the whole array with the received one.
	/// </summary>
	private MemoryPatch.SecureInt[] damageSrc = new MemoryPatch.SecureInt[]{new MemoryPatch.SecureInt(), new MemoryPatch.SecureInt()};

	public int LENGTH_DAMAGESRC
	{
		get
		{
			return damageSrc.Length;
		}
	}

	public MemoryPatch.SecureInt[] DamageSrc {
		get {
			return damageSrc;
		}
		set {
			damageSrc = value;
		}
	}

	public int base_atk
	{
		get
		{
			// GetHashCode on an int-based enum yields its underlying value, so this reads slot 0
			// with no correction applied; base_skillPower reads slot 1 the same way.
			return DamageSrc [DamageSrcType.ATTACKPOWER.GetHashCode ()].Get();
		}
	}

	public int base_skillPower
	{
		get
		{
			return DamageSrc [DamageSrcType.SKILLPOWER.GetHashCode ()].Get();
		}
	}

	/// <summary>
	/// 補正してないダメージソースを返す
	/// </summary>
	/// <returns>The raw damage source.</returns>
	/// <param name="src">Source.</param>
	public int GetRawDamageSource(DamageSrcType src)
	{
		// Returns the slot value without the leader, enemy or standby corrections.
		return DamageSrc[src.GetHashCode()].Get();
	}

	/// <summary>
	/// Skill ids kept once each through InputKeepSkill; emptied by InitKeepSkillsList and sent with
	/// the network data.
	/// </summary>
	private List<int> keepSkills = new List<int>();

	private int GetDamageSource(DamageSrcType src)
	{
		// Starts from the raw slot value; debug viewer stages 0 to 3 record it raw, after the
		// leader correction, after the enemy correction, and at return.
		int ret = DamageSrc[src.GetHashCode()].Get();

		var info = new DebugMethods.ValueChangeViewerManager.GUIInfo (src.ToString (), this.GetType ().ToString (), "Unit" + index_unit, "GetDamageSource");
		DebugMethods.ValueChangeViewerManager.Add (ret, 0, info);

		LHDebug.LogWarning("###### GetDamageSource1  ret "+ret);
		// Each source gets the leader correction of its own type first, then the enemy self
		// correction of its own type, which works on the integer result of the leader step; if the
		// leader step turned 1000 into 1500, the enemy step starts from 1500.
		switch( src )
		{
		case DamageSrcType.ATTACKPOWER :
			ret = leaderSkillCorrectionParam.Correction_Int((float)ret, LeaderSkillCorrectionParamBaseBase.ParamType.Attack);
			DebugMethods.ValueChangeViewerManager.Add (ret, 1, info);
			ret = enemySkillCorrectionParam.Correction_Int(ret, EnemySkillCorrectionParam.Param.ATTACK_SELF);
			DebugMethods.ValueChangeViewerManager.Add (ret, 2, info);

			break;
		case DamageSrcType.SKILLPOWER :
			ret = leaderSkillCorrectionParam.Correction_Int((float)ret, LeaderSkillCorrectionParamBaseBase.ParamType.SkillPower);
			DebugMethods.ValueChangeViewerManager.Add (ret, 1, info);
			ret = enemySkillCorrectionParam.Correction_Int(ret, EnemySkillCorrectionParam.Param.SKILLPOWER_SELF);
			DebugMethods.ValueChangeViewerManager.Add (ret, 2, info);
			break;
		}
		LHDebug.LogWarning("###### GetDamageSource2  ret "+ret);

		DebugMethods.ValueChangeViewerManager.Add (ret, 3, info);
		return ret;
	}

	/// <summary>
	/// 待機スキルのダメージ計算式で使用するためにステータスを補正した値を返す
	/// </summary>
	/// <param name="src">Source.</param>
	public int GetCorrectDamageSource(DamageSrcType src)
	{
		// ID is the slot index, 0 or 1; an index above LENGTH_DAMAGESRC logs an error and returns
		// 0.
		int ID = src.GetHashCode();

		if( ID > LENGTH_DAMAGESRC )
		{
			LHDebug.LogError("配列外にアクセスしようとしました。");
			return 0;
		}
		// The leader- and enemy-corrected value from GetDamageSource is the starting point.
		float baseValue = GetDamageSource(src);

		DebugMethods.ValueChangeViewerManager.GUIInfo info = new DebugMethods.ValueChangeViewerManager.GUIInfo ("GetCorrectDamageSource(StandbySkillCorrection)", this.GetType ().ToString (), "Unit" + index_unit);
		DebugMethods.ValueChangeViewerManager.Add (baseValue, DebugMethods.ValueChangeViewerManager.ValueType.Before, info);
		// When the standby multiplier differs from DEFAULT_CORRECTVALUE, the leader skill's
		// skill-correction parameter is applied to the multiplier itself, not to the base value.
		float correctValue = standbySkillCorrectionParam.GetValue (src);
		var isNeedCorrection =  correctValue != DEFAULT_CORRECTVALUE;

		// 乗算
		if (isNeedCorrection) {
			switch (src) {	
			case DamageSrcType.ATTACKPOWER:
				correctValue = leaderSkillCorrectionParam.Correction_Float (correctValue, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionAttack);
				break;
			case DamageSrcType.SKILLPOWER:
				correctValue = leaderSkillCorrectionParam.Correction_Float (correctValue, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionSkillPower);
				break;
			}
		}
		
		// The product is floored: a base of 1001 with a multiplier of 1.25 gives 1251.25 and
		// returns 1251; with the default multiplier of 1 the base comes back unchanged.
		int ret = Mathf.FloorToInt (baseValue * correctValue);
		DebugMethods.ValueChangeViewerManager.Add (ret, DebugMethods.ValueChangeViewerManager.ValueType.After, info);
		return ret;
	}

	/// <summary>
	/// 常時特殊スキルで上昇しているかどうか。
	/// </summary>
	public bool isUP_Attack
	{
		// True when any of three sources reports raised attack: the standby correction, the player
		// status ailment for this unit, or the enemy skill correction.
		get {
			if(standbySkillCorrectionParam.isUP_Attack || SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsUP_Attack_Unit(this) || enemySkillCorrectionParam.isUP_Attack)
				return true;

			return false;
		}
	}

	/// <summary>
	/// 常時特殊スキルで上昇しているかどうか。
	/// </summary>
	public bool isUP_SkillPower
	{
		get {
			if(standbySkillCorrectionParam.isUP_SkillPower || SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsUP_SkillPower_Unit(this) || enemySkillCorrectionParam.isUP_SkillPower)
				return true;

			return false;
		}
	}

	/// <summary>
	/// 常時特殊スキルで上昇しているかどうか。
	/// </summary>
	public bool isUP_Skill
	{
		get {
			// Skill up and skill down read only the standby correction, with no status ailment or
			// enemy check.
			if(standbySkillCorrectionParam.isUP_Skill)
				return true;

			return false;
		}
	}

	/// <summary>
	/// 常時特殊スキルで下降しているかどうか。
	/// </summary>
	public bool isDown_Attack
	{
		get {
			// Mirrors isUP_Attack, checking the same three sources for lowered attack.
			if(standbySkillCorrectionParam.isDown_Attack || SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsDown_Attack_Unit(this) || enemySkillCorrectionParam.isDown_Attack)
				return true;

			return false;
		}
	}

	/// <summary>
	/// 常時特殊スキルで下降しているかどうか。
	/// </summary>
	public bool isDown_SkillPower
	{
		get {
			if(standbySkillCorrectionParam.isDown_SkillPower || SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsDown_SkillPower_Unit(this) || enemySkillCorrectionParam.isDown_SkillPower)
				return true;

			return false;
		}
	}

	/// <summary>
	/// 常時特殊スキルで下降しているかどうか。
	/// </summary>
	public bool isDown_Skill
	{
		get {
			if(standbySkillCorrectionParam.isDown_Skill)
				return true;

			return false;
		}
	}

	/// <summary>
	/// スキルの効果（攻撃など）の効果量が上がっているかどうか。
	/// </summary>
	public bool isUP_DamageToPlayer
	{
		get {
			// Checks the standby DamageSelf correction first and short-circuits on it; otherwise
			// it feeds 999 into the player damage correction for None and each of five elements,
			// and any result above 999, such as 1198 for Fire alone, makes this true.
			int rawValue = 999;
			if(standbySkillCorrectionParam.IsUP(ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageSelf) || 
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.None, rawValue, 0) > rawValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Fire, rawValue, 0) > rawValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Water, rawValue, 0) > rawValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Wind, rawValue, 0) > rawValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Light, rawValue, 0) > rawValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Dark, rawValue, 0) > rawValue)
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// スキルの効果（攻撃など）の効果量が下がっているかどうか。
	/// </summary>
	public bool isDown_DamageToPlayer
	{
		get {
			// Mirrors the raised check: any element whose corrected 999 comes back lower counts,
			// so both properties can be true at once when one element is raised and another
			// lowered.
			int largeValue = 999;
			if(standbySkillCorrectionParam.IsDown(ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageSelf) || 
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.None, largeValue, 0) < largeValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Fire, largeValue, 0) < largeValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Water, largeValue, 0) < largeValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Wind, largeValue, 0) < largeValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Light, largeValue, 0) < largeValue ||
			   SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(EnemyMaster.Element.Dark, largeValue, 0) < largeValue)
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// スキル連打ボタンを押させるかどうか。
	/// </summary>
	public bool IsUseSkill
	{
		get {
			// isUseSkill starts true and each check can only clear it; a total-HP skill is blocked
			// at current HP 1, and the phase check is the one early exit, returning false outside
			// PLAY whatever the other checks say.
			bool isUseSkill = true;

			//HPが足りない場合は使用しない
			if( SkillParam.atkSrc == SkillMaster.AttackSource.TotalHp && SingletonMonoBehaviour<DeckData>.Instance.curHp == 1 )
				isUseSkill = false;
			
			InGameManager.E_PHASE nowPhase = SingletonMonoBehaviour<InGameManager>.Instance.NowPhase;
			if( nowPhase != InGameManager.E_PHASE.PLAY)
				return false;

			if( SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial && SingletonMonoBehaviour<InGameTutorialManager>.Instance.isDisableActiveSkill)
				isUseSkill = false;

			// Sums cnt_skill over every skill icon whose card is using a skill with the same
			// SkillID, this card included when it qualifies, and passes the total to IsReachLimit
			// with the skill id.
			int totalUseCount = 0;
			for( int i = 0 ; i < SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length; i++ )
			{
				CardData otherCardData = SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData();
				if( otherCardData.isUsingSkill == false )
					continue;
				if( this.SkillID != otherCardData.SkillID )
					continue;

				totalUseCount+=otherCardData.cnt_skill;
			}
			// With either debug flag on, only the use limit matters; otherwise the skill count
			// must also be exactly 0.
			if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isInfiniteActiveSkill || SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckActiveSkill)
			{
				isUseSkill &= SingletonMonoBehaviour<InGameManager>.Instance.IsReachLimit( SkillID.GetHashCode(), totalUseCount ) ? false : true;
			}
			else
			{
				isUseSkill &= (skillCount == 0 && !SingletonMonoBehaviour<InGameManager>.Instance.IsReachLimit( SkillID.GetHashCode(), totalUseCount )) ? true : false;
			}
			return isUseSkill;
		}
	}																			

	public bool IsFlashSkilllCharge()
	{
		// True only when no turns have passed since the last skill charge.
		return turn_sinceLastSkillCharge == 0;
	}

	/// <summary>
	/// アビリティの効果発動準備の是非(orichara )
	/// </summary>
	/// <value><c>true</c> if this instance is aura effect ready; otherwise, <c>false</c>.</value>
	public bool IsAuraEffectReady {
		get {
			return isAuraEffectReady;
		}
		set {
			isAuraEffectReady = value;
		}
	}

	public bool IsAttack
	{
		get
		{
			return m_IsAttack;
		}
		set
		{
			m_IsAttack = value;
		}
	}
	public bool IsSpecial
	{
		get
		{
			return m_IsSpecial;
		}
		set
		{
			m_IsSpecial = value;
		}
	}

	/// <summary>
	/// ATTACK_UP_ABNORMAL_UP = 行動不可時に攻撃力上昇
	/// </summary>
	/// <value>ATTACK_UP_ABNORMAL_UP = 行動不可時に攻撃力上昇</value>
	public bool IsATTACK_UP_ABNORMAL_UP
	{
		get
		{
			return m_IsATTACK_UP_ABNORMAL_UP;
		}
		set
		{
			m_IsATTACK_UP_ABNORMAL_UP = value;
		}
	}

	/// <summary>
	/// ATTACK_ADD_REDGETIN = 戦士ルーガルーのメモリーであがっているアタック
	/// </summary>
	public int AddAttack
	{
		get
		{
			return m_AddAttack;
		}
		set
		{
			m_AddAttack = value;
		}
	}
	/// <summary>
	/// 0 means no skill in use; isUsingSkill and the total in IsUseSkill both read this value.
	/// </summary>
	public int SkillState
	{
		get
		{
			return m_SkillState;
		}
		set
		{
			m_SkillState = value;
		}
	}
	public int SkillTypeId
	{
		get
		{
			return m_SkillTypeId;
		}
		set
		{
			m_SkillTypeId = value;
		}
	}


	/// <summary>
	/// スキル処理実行データ
	/// </summary>
	public class SkillExecutionData
	{
		/// <summary>
		/// スキルのターン数。0でスキルの処理が行われる。
		/// </summary>
		public int turn_left = 0;

		/// <summary>
		/// スキルの処理が行われた時に行われるメソッド
		/// </summary>
		public System.Action endAction;

		/// <summary>
		/// スキルが終了した時に行われるメソッド
		/// </summary>
		public void CountDown()
		{
			// turn_left drops by one per call until it is 0; only a call made at 0 runs endAction,
			// which is then cleared so it runs at most once. With turn_left 2, the third call runs
			// the action and later calls do nothing until a new action is set.
			if( turn_left > 0 )
				turn_left--;
			else
			{
				if( endAction != null )
				{
					endAction();
					endAction = null;
				}
			}
		}
	}

	/// <summary>
	/// スキル処理実行用格納変数
	/// </summary>
	public SkillExecutionData skillData = new SkillExecutionData();

	// チェックするスキルID
	private bool IsCheckKeepingSkills( int skillId )
	{ // スキルID検索
		// Linear search; the list holds no duplicates because InputKeepSkill checks before adding.
		foreach( int n in keepSkills )
		{
			if( n == skillId ){
				return true;
			}
		}
		return false;
	}

	// キープするスキルIDの入力
	public bool InputKeepSkill( int skillId )
	{ // キープするスキルIDを保存
		// Returns false without adding when the id is already kept, and true when it was added.
		if (IsCheckKeepingSkills (skillId)) {
			return false;
		}
		keepSkills.Add(skillId);
		return true;
	}

	// キープするスキルIDリストを初期化する
	public void InitKeepSkillsList()
	{ // キープするスキルIDリストを初期化
		// Both calls empty the existing list in place rather than replacing it.
		keepSkills.RemoveAll( x => true );
		keepSkills.Clear();
	}

	/// <summary>
	/// 使用状態を返します。
	/// </summary>
	/// <value><c>true</c> 未使用: <c>false</c>.</value>
	public bool isUsingSkill
	{
		get { 
			return m_SkillState != 0; // 0:なし（通常）, 1:なし（ダメージ）, 2:なし（回復）, 3:あり（攻撃）, 4:あり（攻撃２回）, 5:あり（回復）
		}
	}
	/// <summary>
	/// レベルを返します。
	/// </summary>
	/// <value>レベル</value>
	public int Lv
	{
		get
		{
			return m_Lv;
		}
		set
		{
			m_Lv = value;
		}
	}
					
	/// <summary>
	/// 最後に攻撃した敵を取得したり、保存したりします。
	/// </summary>
	/// <value>The last even battle.</value>
	public EnemyData lastAttackEnemy { 
		get{
			return _lastAttackEnemy;
		}
		private set{
			_lastAttackEnemy = value;
		}
	}
	/// <summary>
	/// 初期化共通処理
	/// </summary>
	/// <returns>The common.</returns>
	/// <param name="index_unit">Index unit.</param>
	public void Init_Common(int index_unit)
	{
		// The Momonga constructor passes -1, which is stored as 5.
		this.index_unit = index_unit;
		//母モンガの時
		if (this.index_unit == -1) this.index_unit = 5;
		// Creates fresh active skill state and the enemy, active and standby correction objects
		// bound to this card; leaderSkillCorrectionParam is not created here, and in this class
		// only SetSendNetWorkCardData creates it when it is null.
		this.activeSkillState = new ActiveSkillState ();
		enemySkillCorrectionParam = new EnemySkillCorrectionParam (this);
		activeSkillCorrectionParam = new ActiveSkillCorrectionParam (this);
		standbySkillCorrectionParam = new StandbySkillCorrectionParam (this);
	}
	/// <summary>
	/// アクティブスキルのダメージ計算式で使用するためにステータスを補正した値を返す
	/// </summary>
	public float GetActiveSkillSource()
	{
		float source = 0f;
		// Active skills take attack or skill power through GetDamageSource, which leaves out the
		// standby multiplier, or the deck's current or total HP, or 1 for None; an unknown source
		// logs an error and keeps 0.
		switch (SkillParam.atkSrc) {
			case SkillMaster.AttackSource.Attack:
				// 倍率の変更
				source = GetDamageSource(CardData.DamageSrcType.ATTACKPOWER);
				break;
			case SkillMaster.AttackSource.CurrentHp:
				// ★PHASE_RANKの変更
				source = SingletonMonoBehaviour<DeckData>.Instance.curHp;
				break;
			case SkillMaster.AttackSource.SkillPower:
				source = GetDamageSource(CardData.DamageSrcType.SKILLPOWER);
				break;
			case SkillMaster.AttackSource.TotalHp:
				source = SingletonMonoBehaviour<DeckData>.Instance.totalHp;
				break;
			case SkillMaster.AttackSource.None:
				source = 1f;
				break;
			default:
				LHDebug.LogError ("スキルソースが設定されていません。");
				break;
		}

		// Every source, including the HP and None cases, then gets the leader SkillEffect_SelfUse
		// correction.
		source = leaderSkillCorrectionParam.Correction_Float (source, LeaderSkillCorrectionParamBaseBase.ParamType.SkillEffect_SelfUse);
		return source;
	}
	/// <summary>
	/// 待機スキルのダメージ計算式で使用するためにステータスを補正した値を返す
	/// </summary>
	public float GetStandBySkillSource()
	{
		float source = 0f;
		
		// Standby skills read attack and skill power through GetCorrectDamageSource, so unlike
		// active skills they include the standby multiplier; HP, None and unknown sources behave
		// as in GetActiveSkillSource.
		switch (standBySkillParam.mainSrc) 
		{
		case StandBySkillMaster.MainSource.Attack:
			// 倍率の変更
			source = GetCorrectDamageSource (DamageSrcType.ATTACKPOWER);
			break;
		case StandBySkillMaster.MainSource.SkillPower:
			// ★PHASE_RANKの変更
			source = GetCorrectDamageSource (DamageSrcType.SKILLPOWER);
			break;
		case StandBySkillMaster.MainSource.CurHP:
			source = SingletonMonoBehaviour<DeckData>.Instance.curHp;
			break;
		case StandBySkillMaster.MainSource.TotalHP:
			source = SingletonMonoBehaviour<DeckData>.Instance.totalHp;
			break;
		case StandBySkillMaster.MainSource.None:
			source = 1f;
			break;
		default:
			LHDebug.LogError ("スキルソースが設定されていません。");
			break;
		}


		source = leaderSkillCorrectionParam.Correction_Float (source, LeaderSkillCorrectionParamBaseBase.ParamType.SkillEffect_SelfUse);
		return source;
	}
	/// <summary>
	/// Encodes the skill into a type id by range: recovery with no element is skill type plus 100,
	/// any element is skill type plus element plus 200, otherwise a chara type is skill type plus
	/// chara type plus 300, and anything else is 0; skill type 2 with element value 1 gives 203. A
	/// recovery skill that has an element takes the element branch.
	/// </summary>
	private int GetSkillTypeId()
	{
		int ret = 0;
		if(SkillParam.element == SkillMaster.Element.None && SkillParam.skillType == SkillMaster.SkillType.Recovery)
		{ // Skill回復
			ret = SkillParam.skillType.GetHashCode() + 100;
		}
		else if(SkillParam.element != SkillMaster.Element.None)
		{ // 属性
			ret = SkillParam.skillType.GetHashCode() + SkillParam.element.GetHashCode() + 200;
		}
		else if(SkillParam.charaType != SkillMaster.CharaType.None)
		{ // 種族
			ret = SkillParam.skillType.GetHashCode() + SkillParam.charaType.GetHashCode() + 300;
		}
		 return ret;
	}

	/// <summary>
	/// 金の盾を使った時にスキル回数を戻す
	/// </summary>
	public void ResetSkillCount()
	{
		//スキルカウントセット
		if (SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial) {
			// In the tutorial, the slot-5 card takes its count from the tutorial manager; every
			// other case refills to skillCountMax.
			if (index_unit == 5) {
				skillCount = SingletonMonoBehaviour<InGameTutorialManager>.Instance.GetUnitSkillCount();
			} else {
				skillCount = skillCountMax;
			}
		} else {
			skillCount = skillCountMax;
		}
	}


	/// <summary>
	/// スキル回数を上げる。
	/// </summary>
	public void AddSkillCount(int value)
	{
		// Adds without clamping, so the count can pass skillCountMax or, with a negative value,
		// drop below zero.
		skillCount += value;
	}


	/// <summary>
	/// 攻撃力補正値を付与する
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="mainSrc">通常攻撃 or スキル攻撃</param>
	public void AttackCorrection(float value, StandBySkillMaster.MainSource mainSrc)
	{
		// Attack and SkillPower are added under their own source, as are Damage and Skill; any
		// other source is ignored.
		switch (mainSrc) {
		case StandBySkillMaster.MainSource.Attack:
		case StandBySkillMaster.MainSource.SkillPower:
			standbySkillCorrectionParam.AddValue (mainSrc, value);
			break;
		case StandBySkillMaster.MainSource.Damage:
			standbySkillCorrectionParam.AddValue (StandBySkillMaster.MainSource.Damage, value);
			break;
		case StandBySkillMaster.MainSource.Skill:
			standbySkillCorrectionParam.AddValue (StandBySkillMaster.MainSource.Skill, value);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Tries element, then type, then the three tribes, stopping at the first match, so the value
	/// is added at most once; a card matching both the element and a tribe gets it only through the
	/// element.
	/// </summary>
	public void AttackCorrections(float value, StandBySkillMaster.Element element, StandBySkillMaster.CharaType type, StandBySkillMaster.Tribe tribe1, StandBySkillMaster.Tribe tribe2, StandBySkillMaster.Tribe tribe3, StandBySkillMaster.MainSource mainSrc)
	{
		bool isCorrection = false;
		
		isCorrection = AttackCorrectionElement(value, element, mainSrc);
		if(isCorrection)
			return;
		isCorrection = AttackCorrectionType(value, type, mainSrc);
		if(isCorrection)
			return;
		
		isCorrection = AttackCorrectionTribe(value, tribe1, mainSrc);
		if(isCorrection)
			return;
		
		isCorrection = AttackCorrectionTribe(value, tribe2, mainSrc);
		if(isCorrection)
			return;
		
		isCorrection = AttackCorrectionTribe(value, tribe3, mainSrc);
		
	}
	
	/// <summary>
	/// 攻撃力補正値を敵の属性一致で付与する
	/// </summary>
	/// <param name="value">Value.</param>
	public bool AttackCorrectionElement(float value, StandBySkillMaster.Element element, StandBySkillMaster.MainSource mainSrc)
	{
		bool ret = false; 
		// Compares underlying values across two different enum types, so StandBySkillMaster and
		// CharaMaster have to number their elements alike; the type and tribe checks below rely on
		// the same rule.
		if(element.GetHashCode() == CharaParam.element.GetHashCode())
		{
			AttackCorrection (value, mainSrc);
			ret = true;
		}

		return ret;
	}
	
	/// <summary>
	/// 攻撃力補正値を敵のでタイプ不一致で付与する
	/// </summary>
	/// <param name="value">Value.</param>
	public bool AttackCorrectionType(float value, StandBySkillMaster.CharaType type, StandBySkillMaster.MainSource mainSrc)
	{
		bool ret = false;
		if(type.GetHashCode() == CharaParam.type.GetHashCode())
		{
			AttackCorrection (value, mainSrc);
			ret = true;
		}
		
		return ret;
	}

	/// <summary>
	/// 攻撃力補正値を敵の種族一致で付与する
	/// </summary>
	/// <param name="value">Value.</param>
	public bool AttackCorrectionTribe(float value, StandBySkillMaster.Tribe tribe, StandBySkillMaster.MainSource mainSrc)
	{
		bool ret = false;
		if(tribe.GetHashCode() == CharaParam.tribe.GetHashCode())
		{
			AttackCorrection (value, mainSrc);
			ret = true;
		}
		
		return ret;
	}

	/// <summary>
	/// 補正値をなくす
	/// </summary>
	public void CorrectionResete()
	{
		// Clears the standby multipliers through ResetValue.
		standbySkillCorrectionParam.ResetValue ();
	}

	/// <summary>
	/// クリティカルするかどうか。
	/// </summary>
	public bool IsCritical()
	{
		return m_isCritical;
	}
	/// <summary>
	/// クリティカルをなくす。
	/// </summary>
	public void SetCritical(bool isCritical)
	{
		m_isCritical = isCritical;
	}
	public void ResetCritical()
	{
		m_isCritical = false;
	}
	/// <summary>
	/// 攻撃ターン終了時にリセットされる変数の初期化。
	/// </summary>
	public void ResetAttackDatas()
	{
		// The only place in this class that writes lastAttackEnemy.
		lastAttackEnemy = null;
	}

	/// <summary>
	/// Created once and refilled by each SetNetWorkCardData call.
	/// </summary>
	NetWorkCardData m_NetWorkCardData = new NetWorkCardData ();
	public NetWorkCardData NetWorkCardData
	{
		get
		{
			return m_NetWorkCardData;
		}
		private set
		{
			m_NetWorkCardData = value;
		}
	}

	/// <summary>
	/// ネットワーク送信用カードデータを設定
	/// </summary>
	public void SetNetWorkCardData()
	{
		// Copies this card's state into the outgoing object, one field at a time.
		NetWorkCardData.m_Param = CharaParam;
		NetWorkCardData.m_Skill = SkillParam;
		NetWorkCardData.m_hp_ = HP;
		NetWorkCardData.m_atk_Correction = standbySkillCorrectionParam.GetValue (ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack);
		NetWorkCardData.m_atk = DamageSrc[0].Get();
		NetWorkCardData.m_atk_Correction = standbySkillCorrectionParam.GetValue (ActiveSkillStandbySkillCorrectionParamBase.ParamType.SkillPower);
		NetWorkCardData.m_skillPower = DamageSrc[1].Get();
		NetWorkCardData.m_recovery = recovery;
		NetWorkCardData.m_skillCount = skillCount;
		NetWorkCardData.m_UserId = m_UserId;
		NetWorkCardData.m_id_chara = index_chara;
		NetWorkCardData.m_IsAttack = IsAttack;
		NetWorkCardData.m_IsSpecial = IsSpecial;
		NetWorkCardData.m_turnleft_Dragoram = turnleft_Dragoram;
		NetWorkCardData.m_isDragoram = isDragoram;
		NetWorkCardData.m_IsAttackUp = IsATTACK_UP_ABNORMAL_UP;
		NetWorkCardData.m_AddAttack = AddAttack;
		NetWorkCardData.m_SkillState = SkillState;
		NetWorkCardData.m_cnt_skill = cnt_skill;
		NetWorkCardData.m_SkillTypeId = SkillTypeId;
		NetWorkCardData.m_isCritical = m_isCritical;
		NetWorkCardData.m_Lv = Lv;

		NetWorkCardData.m_StandbySkillId = standBySkillId;
		NetWorkCardData.m_damageSrc = this.damageSrc;
		// Index 0 holds the attack multiplier and index 1 the skill power multiplier, in the same
		// order as the DamageSrc slots.
		NetWorkCardData.m_correctValue = new float[2];
		NetWorkCardData.m_correctValue[0] = standbySkillCorrectionParam.GetValue (ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack);
		NetWorkCardData.m_correctValue[1] = standbySkillCorrectionParam.GetValue (ActiveSkillStandbySkillCorrectionParamBase.ParamType.SkillPower);
		NetWorkCardData.m_damageCorrect = standbySkillCorrectionParam.GetValue (ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageTarget);
		NetWorkCardData.m_skillCorrect = standbySkillCorrectionParam.GetValue (ActiveSkillStandbySkillCorrectionParamBase.ParamType.Skill);
		NetWorkCardData.m_skillCountMax = skillCountMax;
		NetWorkCardData.m_isAuraEffectReady = isAuraEffectReady;
		NetWorkCardData.m_IsMomonga = m_IsMomonga;
		NetWorkCardData.m_momongaMaster = _momongaMaster;
		NetWorkCardData.m_keepSkills = keepSkills;
		NetWorkCardData.m_PlayerUserId = m_PlayerUserId;
		NetWorkCardData.m_IsATTACK_UP_ABNORMAL_UP = m_IsATTACK_UP_ABNORMAL_UP;
		NetWorkCardData.m_normalAttackType = activeSkillState.normalAttackType;
		NetWorkCardData.m_isAdditiveAttack = additiveAttackData.isAdditiveAttack;
		NetWorkCardData.m_isAdditiveWeakAttack = additiveAttackData.isAdditiveWeakAttack;
		NetWorkCardData.m_mul_atk = additiveAttackData.mul_atk;
	}

	/// <summary>
	/// 送信先のネットワーク送信用カードデータを設定
	/// </summary>
	public void SetSendNetWorkCardData(NetWorkCardData nCardData)
	{
		// Restores this card from received data; the standby multipliers are written through the
		// Network_ setters and not assigned directly.
		this.CharaParam = nCardData.m_Param;
		this.SkillParam = nCardData.m_Skill;
		this.HP = nCardData.m_hp_;
		standbySkillCorrectionParam.Network_SetATK (nCardData.m_atk_Correction);
		this.DamageSrc[0].Set(nCardData.m_atk);
		standbySkillCorrectionParam.Network_SetSP (nCardData.m_skillPower_Correction);
		this.DamageSrc[1].Set(nCardData.m_skillPower);
		this.recovery = nCardData.m_recovery;
		this.skillCount = nCardData.m_skillCount;
		this.m_UserId = nCardData.m_UserId;
		this.index_chara = nCardData.m_id_chara;
		this.IsAttack = nCardData.m_IsAttack;
		this.IsSpecial = nCardData.m_IsSpecial;
		this.turnleft_Dragoram = nCardData.m_turnleft_Dragoram;
		this.isDragoram = nCardData.m_isDragoram;
		this.IsATTACK_UP_ABNORMAL_UP = nCardData.m_IsAttackUp;
		this.AddAttack = nCardData.m_AddAttack;
		this.SkillState = nCardData.m_SkillState;
		this.cnt_skill = nCardData.m_cnt_skill;
		this.SkillTypeId = nCardData.m_SkillTypeId;
		this.m_isCritical = nCardData.m_isCritical;
		this.m_Lv = nCardData.m_Lv;

		this.standBySkillId = nCardData.m_StandbySkillId;
		this.damageSrc = nCardData.m_damageSrc;
		standbySkillCorrectionParam.Network_SetATK (nCardData.m_correctValue[0]);
		standbySkillCorrectionParam.Network_SetSP(nCardData.m_correctValue[1]);
		standbySkillCorrectionParam.Network_SetDamageCorrect (nCardData.m_damageCorrect);
		standbySkillCorrectionParam.Network_SetSkillCorrect (nCardData.m_skillCorrect);
		this.skillCountMax = nCardData.m_skillCountMax;
		this.isAuraEffectReady = nCardData.m_isAuraEffectReady;
		this.m_IsMomonga = nCardData.m_IsMomonga;
		this._momongaMaster = nCardData.m_momongaMaster;
		this.keepSkills = nCardData.m_keepSkills;
		this.m_PlayerUserId = nCardData.m_PlayerUserId;
		this.m_IsATTACK_UP_ABNORMAL_UP = nCardData.m_IsATTACK_UP_ABNORMAL_UP;
		// Correction objects are created only where missing, so existing ones are kept as they
		// are.
		if (leaderSkillCorrectionParam == null) {
			leaderSkillCorrectionParam = new LeaderSkillCorrectionParam (this);
		}
		if (activeSkillCorrectionParam == null) {
			activeSkillCorrectionParam = new ActiveSkillCorrectionParam (this);
		}
		if (standbySkillCorrectionParam == null) {
			standbySkillCorrectionParam = new StandbySkillCorrectionParam (this);
		}
		if (enemySkillCorrectionParam == null) {
			enemySkillCorrectionParam = new EnemySkillCorrectionParam(this);
		}
		// activeSkillState comes from Init_Common; this line expects it to exist already.
		activeSkillState.normalAttackType = nCardData.m_normalAttackType;
		additiveAttackData.isAdditiveAttack = nCardData.m_isAdditiveAttack;
		additiveAttackData.isAdditiveWeakAttack = nCardData.m_isAdditiveWeakAttack;
		additiveAttackData.mul_atk = nCardData.m_mul_atk;
		
	}

	/// <summary>
	/// 母モンガのデータを返す
	/// </summary>
	public MomongaMaster.Param MomongaMasterParam
	{
		get {
			return _momongaMaster;
		}
		set {
			_momongaMaster = value;
		}
	}

	/// <summary>
	/// プレイヤーのユーザーID
	/// </summary>
	public string m_PlayerUserId = string.Empty;
	/// <summary>
	/// プレイヤーのユーザーID
	/// </summary>
	/// <value>ユーザーID</value>
	public string PlayerUserId
	{
		get
		{
			return m_PlayerUserId;
		}
	}

	/// <summary>
	/// カードの使用タイプを設定する。
	/// DECK_UNIT:主人公カード
	/// SKIILL_UNIT:フレンドorユニットカード
	/// </summary>
	public enum USECARDTYPE {DECK_UNIT, SKIILL_UNIT};
}
