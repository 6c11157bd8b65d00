/*
 * Holds leader-skill correction values and applies them to a stat. Init builds six Param slots.
 * Each Param holds one Float2 per ParamType, and each Float2 keeps a multiplier and an addend for
 * each of four player indexes. Correction_Float clones the input and runs it through the six slots
 * in order, feeding each result into the next. Each slot computes value times a combined
 * multiplier plus a combined addend, and LeaderSkillManager.GetOverlaidType chooses how the four
 * player entries combine. Init must run before any correction call, because paramArray stays null
 * until then.
 */
using UnityEngine;

// 品質リーダースキルの数値補正値
public abstract class LeaderSkillCorrectionParamBase : LeaderSkillCorrectionParamBaseBase
{
	private const int NUM_CORRECTION = 6;

	protected static int single_id = 0;
	protected int id;

	public LeaderSkillCorrectionParam parent {
		get;
		protected set;
	}

	public SkillUserType skillUserType {
		get {
			// Reads through parent, so Init must have set parent before this is used.
			return parent.skillUserType;
		}
	}
	
	/// <summary>
	/// Per-stat correction: a multiplier and an addend for each player index 0 to 3. The neutral
	/// values are 1 and 0, but a new Float2 holds zeros in both arrays until Reset sets the
	/// multipliers to 1.
	/// </summary>
	[System.Serializable]
	public class Float2
	{		
		private const int NUM_PLAYER_MULTI = 4;

		
		private const float DEFAULT_ADD = 0f;
		private const float DEFAULT_MUL = 1f;

		// 補正値を書き込むときのモード
		public enum MultiWriteMode {
			AddRelative,
			OnlyFirst,
		}

		// 補正値を書き込むときのモード
		public MultiWriteMode writeMode {
			get {
				return MultiWriteMode.AddRelative;
			}
		}

		private static readonly string DEFAULT_USERID = string.Empty;
		private string _userId_last = DEFAULT_USERID;

		public string userId_last {
			get {
				return _userId_last;
			}
			private set {
				_userId_last = value;
			}
		}

		public LeaderSkillMaster.CorrectionParam correctionParam;
		/// <summary>
		/// Each entry is a full multiplier, where 1 means no change, and not a delta.
		/// </summary>
		private float[] value_mul = new float[NUM_PLAYER_MULTI];
		private float[] value_add = new float[NUM_PLAYER_MULTI];

		public Float2() {
			value_mul = new float[NUM_PLAYER_MULTI];
			value_add = new float[NUM_PLAYER_MULTI];
		}

		public float[] GetRawValue_Mul() {
			return value_mul;
		}

		public float[] GetRawValue_Add() {
			return value_add;
		}

		/// <summary>
		/// Normal sums each entry's distance from 1 and adds 1 back, so {1.2, 1.1, 1, 1} gives 0.3
		/// + 1 = 1.3. UseMaxAbs keeps only the largest positive distance and the most negative one,
		/// so {1.2, 1.1, 0.9, 0.8} gives 0.2 + (-0.2) + 1 = 1.0. Any other type logs an error and
		/// returns 0.
		/// </summary>
		public float GetValueMul(LeaderSkillManager.OverlaidType overlaidType) {
			float result = 0f;
			switch (overlaidType) {
			case LeaderSkillManager.OverlaidType.Normal:
				// 複数パッシブの掛け算をしていきます(4人マルチのリーダースキルを組み合わせて合計も)
				float sum = 0f; // を順々に足していく
				for (int cnt = 0; cnt < value_mul.Length; cnt++) {
					sum += (value_mul[cnt] - DEFAULT_MUL); // かけ算のデフォルト値は「1」
				}
				result = sum + DEFAULT_MUL;
				break;
			case LeaderSkillManager.OverlaidType.UseMaxAbs:
				float sum_plus = 0f; // プラスを格納
				float sum_minus = 0f; // マイナスを格納
				for (int cnt = 0; cnt < value_mul.Length; cnt++) {
					float base_value = value_mul[cnt] - DEFAULT_MUL;
					if(base_value >= 0) { 
						sum_plus = Mathf.Max (sum_plus, base_value); } 
					else {
						sum_minus = Mathf.Min (sum_minus, base_value);
					}
				}
				result = sum_plus + sum_minus + DEFAULT_MUL;
				break;
			default:
				Debug.LogError("不正なoverlaidType : overlaidType=" + overlaidType);
				break;
			}
			return result;
		}

		/// <summary>
		/// Uses the same two rules as GetValueMul on raw addends, with a neutral value of 0. Normal
		/// turns {5, 3, 0, 0} into 8. UseMaxAbs turns {5, 3, -2, -4} into 5 + (-4) = 1.
		/// </summary>
		public float GetValueAdd(LeaderSkillManager.OverlaidType overlaidType) {
			float result = 0f;
			switch (overlaidType) {
			case LeaderSkillManager.OverlaidType.Normal:
				float sum = 0f; // を順々に足していく
				for (int cnt = 0; cnt < value_mul.Length; cnt++) {
					sum += value_add[cnt]; // 足し算のデフォルト値は「0」
				}
				result = sum;
				break;
			case LeaderSkillManager.OverlaidType.UseMaxAbs:
				float sum_plus = 0f; // プラスを格納
				float sum_minus = 0f; // マイナスを格納
				for (int cnt = 0; cnt < value_mul.Length; cnt++) {
					float base_value = value_add[cnt];
					if(base_value >= 0) { 
						sum_plus = Mathf.Max (sum_plus, base_value); } 
					else {
						sum_minus = Mathf.Min (sum_minus, base_value);
					}
				}
				result = sum_plus + sum_minus;
				break;
			default:
				Debug.LogError("不正なoverlaidType : overlaidType=" + overlaidType);
				break;
			}
			return result;
		}

		/// <summary>
		/// No index check here, so an index outside 0 to 3 throws IndexOutOfRangeException.
		/// </summary>
		public void SetValueMul(int index_player, float value) {
			value_mul[index_player] = value;
		}

		// 4人で格納するのでint を増やしていく
		public void SetValueAdd(int index_player, float value) {
			value_add[index_player] = value;
		}

		/// <summary>
		/// Adds onto the stored multiplier, so callers pass a delta. After Reset, adding 0.2 gives
		/// 1.2.
		/// </summary>
		public void AddValueMul(int index_player, float value) {
			value_mul[index_player] += value;
		}

		public void AddValueAdd(int index_player, float value) {
			value_add[index_player] += value;
		}

		public string ValueToString() {
			return "value_mul=" + value_mul + " , value_add=" + value_add;
		}

		// すべての値を初期化
		public void Reset() {
			// Multipliers go back to 1 and addends to 0, so GetValueMul returns 1 and GetValueAdd
			// returns 0 until something is written.
			userId_last = DEFAULT_USERID;
			for (int cnt = 0; cnt < value_mul.Length; cnt++) {
				value_mul[cnt] = DEFAULT_MUL;
			}
			for (int cnt = 0; cnt < value_add.Length; cnt++) {
				value_add[cnt] = DEFAULT_ADD;
			}
		}

		// ステータスへ計算した値を返す
		public float Calc(float value, LeaderSkillManager.OverlaidType overlaid_type)
		{
			// The multiplier applies before the addend: a value of 100 with multiplier 1.3 and
			// addend 5 gives 135.
			return value * GetValueMul(overlaid_type) + GetValueAdd(overlaid_type);
		}
		
		// コピー
		public void Copy(Float2 value)
		{
			// Clones both arrays so that later writes to either object do not show in the other.
			// correctionParam is left unchanged.
			userId_last = value.userId_last;
			value_add = (float[])value.value_add.Clone();
			value_mul = (float[])value.value_mul.Clone();
		}
		
		// 存在指定リーダースキルのパッシブ補正値を上書き
		public void Set(int index_player, string userId, float mul, float add)
		{
			// Only logs on a bad index and still goes on to the writes below.
			if(index_player != Mathf.Clamp(index_player, 0, NUM_PLAYER_MULTI)) {
				Debug.LogError("不正な index_player = " + index_player);
			}
			// Records only the latest writer, whichever player slot it wrote to.
			userId_last = userId;
			SetValueMul(index_player, mul);
			SetValueAdd(index_player, add);
		}
		
		// 存在指定リーダースキルのパッシブ補正値を加算
		public void Add(int index_player, string userId, float mul, float add)
		{
			// Unlike Set, this adds onto the slot and does no index check.
			userId_last = userId;
			AddValueMul(index_player, mul);
			AddValueAdd(index_player, add);
		}
	}

	/// <summary>
	/// One correction slot: a Float2 for each ParamType, plus the enemy-element group that filters
	/// DamageSelf corrections for players.
	/// </summary>
	[System.Serializable]
	// 補正が必要なパラメータの塊
	public class Param
	{
		[System.NonSerialized]
		private Float2[] values;

		private bool isAdditive;
		private bool isInitGroup;
		// 味方か敵か trueで味方
		public bool isFriend;
		/// <summary>
		/// Position of this Param in paramArray, also passed to LeaderSkillManager.GetGroup.
		/// </summary>
		public int index_correction;

		[System.NonSerialized]
		private LeaderSkillManager.Group _group;

		private int index_player {
			get {
				InGameNetWorkManager network_mgr = SingletonMonoBehaviour<InGameNetWorkManager>.Instance;
				// Treats PlayerId as 1-based, so player 1 maps to index 0.
				return network_mgr.PlayerId - 1;
			}
		}

		// 補正値の配列をアクセスする際に利用
		public Float2 GetValue(ParamType type) {
			// For an enum, GetHashCode yields its underlying integer, so the ParamType value
			// serves as the array index.
			return values[type.GetHashCode()];
		}

		public Float2[] GetValues() {
			return values;
		}

		public Param(bool isFriend, int index_correction)
		{
			this.isFriend = isFriend;
			this.index_correction = index_correction;
			// Max equals the count of real ParamType members, giving one Float2 per type.
			values = new Float2[ParamType.Max.GetHashCode()];
			for(int i = 0; i < values.Length; i++)
			{
				values[i] = new Float2();
			}
			// Sets every Float2 to multiplier 1 and addend 0, replacing the zeros that new arrays
			// hold.
			Reset();
		}
		

		// 補正値のコピー
		public void SetMemberValues(Float2 value) {
			for(int i=0; i<values.Length; i++) {
				// Copies the same source into the slot of every type.
				values[i].Copy(value);
			}
		}
				
		/// <summary>
		/// Entries are matched by index, so the source needs at least as many entries as values.
		/// </summary>
		public void SetMemberValues(Float2[] values) {
			for(int i = 0; i < this.values.Length; i++) {
				this.values[i].Copy(values[i]);
			}
		}

		// シングルプレイだと一人しかいないため４人で格納するかしないかの違いだけ
		public LeaderSkillManager.Group group {
			get {
				// The group is resolved once, on the first read. A null result is cached too, and
				// later changes to multiplayer state or player id are not picked up.
				if (!isInitGroup) {
					isInitGroup = true;

					if(InGameNetWorkManager.IsMulti()) {
						_group = SingletonMonoBehaviour<LeaderSkillManager>.Instance.GetGroup(isFriend, index_correction, index_player);
					}
					else {
						_group = SingletonMonoBehaviour<LeaderSkillManager>.Instance.GetGroup(isFriend, index_correction, 0);
					}
				}
				return _group;
			}
			// The setter does nothing; the group only comes from the lazy getter above.
			private set { }
		}

		public void Reset() {
			foreach(Float2 param in values) {
				param.Reset();
			}
		}
	}

	public void Init(bool isFriend, LeaderSkillCorrectionParam parent)
	{
		this.parent = parent;
		// Replaces any earlier slots along with their values.
		paramArray = new Param[NUM_CORRECTION];
		for(int i = 0; i < NUM_CORRECTION; i++) {
			paramArray[i] = new Param(isFriend, i);
		}
	}

	public static void ArithmeticOperation(LeaderSkillMaster.ArithmeticOperator a_operator, ref float target, float value)
	{
		LeaderSkillManager.ArithmeticOperation(a_operator, ref target, value);
	}
	
	public override int Correction_Int(ParamValue param, LeaderSkillCorrectionParamBaseBase.ParamType type, int index_correction)
	{
		// Floors the float result, so 134.7 becomes 134 and -1.5 becomes -2.
		return Mathf.FloorToInt(Correction_Float(param, type, index_correction));
	}

	public override float Correction_Float(LeaderSkillCorrectionParamBaseBase.ParamValue param, LeaderSkillCorrectionParamBaseBase.ParamType type, int index_correction)
	{
		// Applies only this one slot, not the chain of six.
		return Correction_Float(param, type, paramArray[index_correction]);
	}

	private float Correction_Float(ParamValue value, ParamType type, Param correctionData) {
		var overlaidType = LeaderSkillManager.GetOverlaidType(skillUserType, type);

		float target = value.value;
		// For players, all three DamageSelf types take the same path. DamageSelf applies first,
		// then DamageSelf_Normal or DamageSelf_Skill depending on the attack, whichever of the
		// three types the caller passed.
		if (skillUserType == SkillUserType.PLAYER) {
			switch (type) {
			case ParamType.DamageSelf:
			case ParamType.DamageSelf_Normal:
			case ParamType.DamageSelf_Skill:
				// A null group means no element filter. If the group excludes the attack's
				// element, the value passes through unchanged.
				if (correctionData.group == null || correctionData.group.IsInclude(value.esElement)) {
					target = correctionData.GetValue(ParamType.DamageSelf).Calc (target, overlaidType);
					if (value.IsNormalEnemyAttack ()) {
						target = correctionData.GetValue (ParamType.DamageSelf_Normal).Calc (target, overlaidType);
					} else {
						target = correctionData.GetValue (ParamType.DamageSelf_Skill).Calc (target, overlaidType);
					}
				}
				break;
			default:
				target = correctionData.GetValue(type).Calc(target, overlaidType);
				break;
			}
		} else {
			target = correctionData.GetValue(type).Calc(target, overlaidType);
		}

		return target;
	}

	public Param[] paramArray;

	// 補正値を初期化
	public override void Reset() {
		if(paramArray != null) {
			foreach(Param param in paramArray) {
				param.Reset();
			}
		}
	}

	// 最終的に計算された結果をみる
	public override int Correction_Int(ParamValue value, ParamType type) {
		return Mathf.FloorToInt(Correction_Float(value, type));
	}

	public override float Correction_Float(ParamValue value, ParamType type)
	{
		// Works on a clone so the caller's value stays unchanged. The clone still shares esParam.
		ParamValue data = value.Clone();
		// Each slot's output is the next slot's input, so later multipliers scale earlier addends.
		// 100 through slot 0 (×1.5) and then slot 1 (+10) gives 160, while the reverse order would
		// give 165.
		for(int i = 0; i < NUM_CORRECTION; i++) {
			data.value = _Correction_Float(data, type, i);
		}
		return data.value;
	}
	
	private float _Correction_Float(ParamValue value, ParamType type, int index_correction)
	{
		float ret = Correction_Float(value, type, index_correction);
		
		return ret;
	}

	#region
	protected LeaderSkillMaster.PostCorrectionArithmeticOperatorArray[] postCorrection_operators = null;
	protected LeaderSkillMaster.PostCorrectionUseParameterArray[] postCorrection_useParameters = null;
	
	public void InitPostCorrection(LeaderSkillMaster.PostCorrectionArithmeticOperatorArray[] postCorrection_operators, LeaderSkillMaster.PostCorrectionUseParameterArray[] postCorrection_useParameters)
	{
	}
	
	private void PostCorrection(ref float target, int index_correction)
	{
	}
	#endregion
}
