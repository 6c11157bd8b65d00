/*
 * Tracks the status ailments on one enemy, with one Data record per STATUS value, NONE included.
 * An ailment counts as active while its turnleft is above zero. CountDown lowers each active
 * record by one turn and clears it at zero, destroying its kept effect objects. Init must run
 * first, since it builds every record and attaches the effect callbacks for poison, paralysis and
 * defence down. Those callbacks read the skill of the card that inflicted the ailment.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyStatusAilement {

	public EnemyData parent;

	public enum STATUS {
		NONE = -1,
		POISON,
		PARALYZE,
		SLEEP,
		STUN,
		DEFFENCE_DOWN
	};
	public Dictionary<STATUS, Data> Datas {
		get { return datas; }
	}
	Dictionary<STATUS, Data> datas = new Dictionary<STATUS, Data>();

	public bool IsAilement(STATUS ailementType) {
		// Throws KeyNotFoundException for a status Init has not added; after Init every STATUS has
		// an entry.
		return Datas[ailementType].enabled;
	}

	public bool IsAnyAilement {
		get {
			// Enum GetHashCode returns the underlying value, so this checks POISON through STUN (0
			// to 3, four entries) and leaves out NONE and DEFFENCE_DOWN.
			int start = STATUS.POISON.GetHashCode();
			int end = STATUS.STUN.GetHashCode();
			int range = end - start + 1;

			foreach (int index in Enumerable.Range(start, range)) {
				if (Datas[(STATUS)index].enabled) {
					return true;
				}
			}
			return false;
		}
	}

	EnemySprite eSprite {
		get { return parent.obj; }
	}

	public EnemyStatusAilement(EnemyData parent) {
		Init(parent);
	}

	public void Init(EnemyData parent) {
		this.parent = parent;

		// Clearing first lets Init run again on the same object without Add failing on keys that
		// already exist.
		datas.Clear();

		STATUS[] array = Enum.GetValues(typeof(STATUS)) as STATUS[];
		foreach (STATUS type in array) {
			datas.Add(type, new Data(type, this.parent));
		}

		datas[STATUS.POISON].ailementEffect = () => {
			// Poison damage is the caster's skill-power damage source value times its skill's
			// subValue2.
			int dmgSkpw = datas[STATUS.POISON].skillUsedUnit.DamageSrc[(int)CardData.DamageSrcType.SKILLPOWER].Get();
			SkillMaster.Param skillData = datas[STATUS.POISON].skillUsedUnit.SkillParam;
			return skillData.subValue2 * dmgSkpw;
		};
		datas[STATUS.PARALYZE].ailementEffect = () => {
			float def_paralyze = -1f;
			float paralyze_goodchance = datas[STATUS.PARALYZE].skillUsedUnit.SkillParam.subValue2;
			// Returns 1 when a draw in 0..1 falls below the caster's subValue2, otherwise -1; a
			// subValue2 of 0.3 gives 1 for draws under 0.3.
			float serif = UserRandom.Range(0.0f, 1.0f);
			if (serif < paralyze_goodchance) def_paralyze = 1f;
			return def_paralyze;
		};
		// With no caster this gives 1; otherwise 1 minus the skill value, so 0.3 yields 0.7.
		datas[STATUS.DEFFENCE_DOWN].ailementEffect = () => { return datas[STATUS.DEFFENCE_DOWN].skillUsedUnit == null ? 1f : (1f - datas[STATUS.DEFFENCE_DOWN].skillUsedUnit.SkillParam.value); };
	}

	public void CountDown() {
		foreach (var data in datas.Values) {
			if (data.enabled) data.CountDown();
		}
	}

	public delegate float AilementEffect();

	public void SetAilement(STATUS type, SkillManager.SkillType skillType, CardData skillUseUnit) {
		datas[type].skillUsedUnit = skillUseUnit;
		// Duration comes from the caster's skill; the other overload takes an explicit turn count.
		datas[type].turnleft = skillUseUnit.SkillParam.turn;
		datas[type].Set();
	}

	public IEnumerator Resume_SetAilement(STATUS type, int index_unit, int turn) {
		// Turns are set at once, so the ailment is active before the caster is found. The loop
		// then asks SkillManager for the card once per frame until it gets one.
		datas[type].turnleft = turn;
		while (datas[type].skillUsedUnit == null) {
			datas[type].skillUsedUnit = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(index_unit);
			yield return null;
		}	
	}

	public void SetAilement(STATUS type, SkillManager.SkillType skillType, CardData skillUseUnit, int turn) {
		datas[type].skillUsedUnit = skillUseUnit;
		datas[type].turnleft = turn;
		datas[type].Set();
	}

	/// <summary>
	/// すべての状態異常を解除する
	/// </summary>
	public void UnSetAilement_All() {
		foreach (var pair in datas) {
			pair.Value.Unset();
		}
	}

	/// <summary>
	/// Returns null when no record exists for the type instead of throwing.
	/// </summary>
	public Data Resume_GetAilementData(STATUS type)
	{
		if (Datas == null)
		{
			return null;
		}
		if (Datas.ContainsKey(type)) {
			return Datas[type];
		}
		return null;
	}

	public class Data {
		public const int DEFAULT_TURN = 0;
		public EnemyData parent;									//Class Reference //4byte

		public STATUS type;											// 4byte
		public CardData skillUsedUnit;								//Class Reference //4byte
		public GameObject[] keepingEffect;							// 4byte
		public AilementEffect ailementEffect;						//Class Reference //4byte
		public int turnleft;										// 4byte

		public Data(STATUS type, EnemyData parent) {
			this.type = type;
			this.parent = parent;
		}

		public bool enabled {
			// The record is active only while turns remain; Unset returns it to DEFAULT_TURN,
			// which is 0.
			get { return turnleft > 0; }
		}

		public void CountDown() {
			// Each call uses one turn; on reaching zero or below, the record is cleared along with
			// its effects.
			--turnleft;
			if (turnleft <= 0) {
				Unset();
			}
		}

		public void Set() {
		}

		public void Unset() {
			// Clears the turns, destroys every kept effect object and drops the caster reference,
			// so the record reads as inactive afterwards.
			turnleft = DEFAULT_TURN;
			
			if (keepingEffect == null)
			{
				//みさき専用バグ向けエラー
				//ダブルミサキ時に2体のミサキから毒を喰らい、どちらかが戦闘不能になった場合にココが発生。
				Debug.LogWarning("keepingEffect null");
			}
			else
			{
				foreach (GameObject effect in keepingEffect)
				{
					GameObject.Destroy(effect.gameObject);
				}
			}
			keepingEffect = null;
			skillUsedUnit = null;//スキルパラメータを破棄
		}
	}

}
