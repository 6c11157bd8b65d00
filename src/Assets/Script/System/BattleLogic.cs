/*
 * Works out damage for a turn-based battle: player attacks on enemies (active skills, standby
 * skills and normal attacks), enemy attacks on the player, and multiplayer recovery amounts. Each
 * player attack picks its targets, then gets an element compatibility rate from ChkCompatibility.
 * A CalcDamage / DamageCorrection step subtracts defence and applies enemy gimmicks and
 * corrections, and EnemyData.ReceiveDamage sets the remaining HP. The result is packed into
 * AttackInfo records for display. In multiplayer, the damage applied to enemies is read from
 * per-card arrays indexed by enemy index, but the local calculation still runs for compatibility
 * and display. Most inputs come from other singleton managers, so those must hold the current
 * battle state before any method here is called.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Unity singleton that other systems reach through
/// SingletonMonoBehaviour&lt;BattleLogic&gt;.Instance; it keeps almost no state of its own besides
/// the compatibility rates.
/// </summary>
public class BattleLogic : SingletonMonoBehaviour<BattleLogic>
{
    /// <summary>
    /// Normal attacks multiply attack power by this when the card reports IsCritical, before the
    /// ailment correction; for example 1100 becomes floor(1650) = 1650.
    /// </summary>
    public const float criticalDamageRate = 1.5f;

    /// <summary>
    /// Read only on the offline paths (CardMan.SkillIcon and CardMan.SelectEnemy), so it must be
    /// assigned before standby skills or normal attacks run outside multiplayer.
    /// </summary>
    public InGameManager m_InGameManager;
	public int id_NowAttacker;

	public SkillData skillData = new SkillData();
    //相性の有利、不利を調整する
    #region 相性プロパティ
    private float _incRate = 2.0f;
    /// <summary>
    /// GetDamageRate returns _incRate for Good compatibility and _decRate for Bad; every other
    /// result uses 1.0.
    /// </summary>
    private float _decRate = 0.5f;
    /// <summary>
    /// Plain pass-through accessors over the backing fields; GetDamageRate reads the rates through
    /// them.
    /// </summary>
    private float incRate
    {
        get { return _incRate; }
        set { _incRate = value; }
    }
    private float decRate
    {
        get { return _decRate; }
        set { _decRate = value; }
    }
    #endregion

    #region スキル時攻撃
    /// <summary>
    /// マルチ　スキル攻撃
    /// </summary>
    /// <param name="index"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    public AttackInfo[] SkillAttackMulti(int index, string userId)
    {
        // Refreshes leader-skill corrections for the active-skill phase before any damage is
        // calculated. SkillAttack skips its own refresh in multiplayer and relies on this earlier
        // one.
        SingletonMonoBehaviour<LeaderSkillManager>.Instance.EntryPoint_LeaderSkill_Refresh(LeaderSkillManager.CorrectionPhase.ACTIVE_SKILL);
        // The card is found by the player's userId and its slot index in the network player info,
        // not from the local skill icons.
        CardData cardData = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).m_CardDatas[index];

        List<AttackInfo> infos = new List<AttackInfo>();
        // Iterates a snapshot of the current enemies without an isAlive filter, so dead enemies
        // also get an entry, unlike the All branch of SkillAttack.
        foreach (EnemyData enemy in SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray())
        {
            // Passing true makes CalcAttackInfo skip the server-damage branch in multiplayer, so
            // the enemy's HP is not changed and the result carries the locally computed raw and
            // corrected damage with afterHp 0.
            AttackInfo info = CalcAttackInfo(cardData, cardData.SkillParam, enemy, true);
            // isAllAttack makes pos_effect_hit return the shared all-attack effect position
            // instead of this enemy's position.
            info.isAllAttack = true;
            infos.Add(info);
        }
        return infos.ToArray();
    }

    #region アクティブスキル攻撃
    /// <summary>
    /// アクティブスキルの攻撃
    /// </summary>
    /// <param name="attacker"></param>
    public AttackInfo[] SkillAttack(CardData attacker)
    {
        // Builds one AttackInfo per enemy hit; the array is empty when no living target can be
        // found.
        List<AttackInfo> infos = new List<AttackInfo>();
        if( IsMulti() )
        {
            //アクティブマルチの時は、リーダースキルの適用は引くいスキル発動前にしている
        }
        else
        {
            SingletonMonoBehaviour<LeaderSkillManager>.Instance.EntryPoint_LeaderSkill_Refresh(LeaderSkillManager.CorrectionPhase.ACTIVE_SKILL);
        }
        // All and Fixed_All hit every living enemy. One, Fixed_One and any other range fall
        // through to the single-target branch.
        switch (attacker.SkillParam.range)
        {
            // 固定攻撃は全体扱い
            case SkillMaster.Range.All:
            case SkillMaster.Range.Fixed_All:
                // Only living enemies are attacked; fixed-damage ranges share this branch, and
                // CalcDamage tells them apart by param.range.
                IEnumerable<EnemyData> alive_enemies = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Where(x => x.isAlive);
                foreach (var e in alive_enemies)
                {
                    AttackInfo info = CalcAttackInfo(attacker, attacker.SkillParam, e);
                    info.isAllAttack = true;
                    infos.Add(info);
                }
                break;
            case SkillMaster.Range.One:
            // 固定攻撃は単体扱い
            case SkillMaster.Range.Fixed_One:
            default:
                // The click-selected enemy is the default target; in multiplayer it is replaced
                // with the multiplayer selection.
                EnemyData target = SingletonMonoBehaviour<InGameCardManager>.Instance.SelectEnemy;
                if( IsMulti() )
                {
                    target = GetMultiTargetEnemy();
                }
				//もしターゲット敵が死亡している場合、次の敵をターゲットにする。
				if (target == null || target != null && target.isAlive == false)
				{
                    // A missing or dead target is swapped for the living enemy with the lowest
                    // afterHp. If none is alive, GetNextEnemy can hand back a dead enemy, so the
                    // check below can still leave the result empty.
                    target = GetNextEnemy(target, SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray());
				}
                if (target != null && target.isAlive)
                    infos.Add(CalcAttackInfo(attacker, attacker.SkillParam, target));

                break;
        }
        return infos.ToArray();
    }

    //攻撃情報を返す
    private AttackInfo CalcAttackInfo(CardData attackerData, SkillMaster.Param param, EnemyData enemyData, bool enemyReceiveDamage=false )
    {
        int damageRaw;
        int damageTmp;
        float damageRate;
        Compatibility compatibility;
        // damageRate is the compatibility multiplier passed into CalcDamage; for example a Fire
        // skill against a Wind enemy is Good, giving 2.0.
        compatibility = ChkCompatibility(out damageRate, param.element, enemyData);
        // ※ここでチェックで、DEF計算する前のダメージを返す
        CalcDamage(out damageRaw, out damageTmp, attackerData, enemyData, param, damageRate);
        // isWeakAttack only relabels the compatibility as Good for display; the damageRate already
        // computed is left as it was.
        if (attackerData.isWeakAttack)
        {
            compatibility = Compatibility.Good;
        }
        int afterHp = 0;


		// Offline, the local damage is always applied. In multiplayer it depends on
		// enemyReceiveDamage: false applies the server value below, true leaves HP untouched and
		// afterHp at 0.
		if (IsMulti())
		{
			if( !enemyReceiveDamage)
			{
				int damage = 0;
				//マルチ時のアタック処理
				if (attackerData.m_ActiveSkillAttackDamage != null)
				{
					// Server-sent damage is looked up by the enemy's index; when the card has no
					// damage array, 0 damage is applied.
					damage = attackerData.m_ActiveSkillAttackDamage[enemyData.index];
				}
				//サーバからうけとったごんだを処理
				//ダメージの計算は、アタック時に行う必要はないが、敵の残りHPの計算を正しくするために再度計算してしまう
				afterHp = enemyData.ReceiveDamage(damage, out damage, false, EnemyData.DamageType.Player_ActiveSkillAtttack);
				// Only damage_last is filled in; the raw value stays at its default because the
				// server sends a single number.
				DamageSprite.DamageClass dmgClass = new DamageSprite.DamageClass();
				dmgClass.damage_last = damage;
				return new AttackInfo(attackerData, enemyData, dmgClass, afterHp, compatibility, false);
			}
		}
		else
		{
			//通常時の計算
			afterHp = enemyData.ReceiveDamage(damageTmp, out damageTmp, false, EnemyData.DamageType.Player_ActiveSkillAtttack);
		}
		// Used offline and for multiplayer calls with enemyReceiveDamage true; the DamageClass
		// keeps both the pre-defence raw value and the corrected value.
		return new AttackInfo(attackerData, enemyData, new DamageSprite.DamageClass(damageRaw, damageTmp), afterHp, compatibility, false);
    }

    //ダメージの計算
    //attackerはダメージ計算に必要な値を持っているクラス。整理したかったけど、できないので、暫定でこうする
    private void CalcDamage(out int damageRaw,out int damage, CardData attacker, EnemyData enemyData, SkillMaster.Param param, float damageRate)
    {
        int resultPower = 0;
        // Fixed_One and Fixed_All skip the power lookup's effect and DamageCorrectionActiveSkill
        // entirely, so defence never reduces them.
        if (param.range != SkillMaster.Range.Fixed_One && param.range != SkillMaster.Range.Fixed_All)
        {
            //通常のスキル
            if (param.atkSrc == SkillMaster.AttackSource.Attack)
            {
				resultPower = attacker.GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER);
                resultPower = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ATKCorrection_Player(resultPower, attacker);
            }
            else if (param.atkSrc == SkillMaster.AttackSource.SkillPower)
            {
                resultPower = attacker.GetCorrectDamageSource(CardData.DamageSrcType.SKILLPOWER);
                resultPower = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.SkillPowerCorrection_Player(resultPower, attacker);
            }
            //HPを参照して威力上昇させるスキルがある場合は、ここで威力逓昇させる
            SingletonMonoBehaviour<SkillManager>.Instance.CheckHPCorrectSkilled(ref resultPower, param, attacker);
            // Example: power 1000, damageRate 2.0, param.value 1.5 gives floor(3000) = 3000 before
            // defence.
            damageRaw = Mathf.FloorToInt(resultPower * damageRate * param.value);
            // Defence, enemy gimmicks and correction rates turn damageRaw into the final value;
            // damageRaw itself is kept for display.
            damage = DamageCorrectionActiveSkill(param, enemyData, attacker, damageRaw);
        }
        else
        {
            //固定ダメージのスキル
            if (param.atkSrc == SkillMaster.AttackSource.Attack)
            {
				resultPower = attacker.GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER);
            }
            else if (param.atkSrc == SkillMaster.AttackSource.SkillPower)
            {
				resultPower = attacker.GetCorrectDamageSource(CardData.DamageSrcType.SKILLPOWER);
            }
            // Example: param.value 500 against a Bad matchup (0.5) gives 250, and the final damage
            // equals it.
            damageRaw = Mathf.FloorToInt(param.value * damageRate);
            damage = damageRaw;
        }

        //自分の相性で計算
        if (attacker.SkillParam.element == SkillMaster.Element.Unit)
        {
            //相性倍率は元のみ使用
            ChkCompatibility(out damageRate, attacker.CharaParam.element, enemyData);
            damage = Mathf.FloorToInt(damage * damageRate);
        }
    }
    #endregion

    #endregion

    #region スタンバイ時攻撃

    /// <summary>
    /// マルチ用スタンバイスキル攻撃ダメージ計算
    /// </summary>
    /// <param name="param"></param>
    /// <param name="index"></param>
    /// <param name="enemyDatas"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    public AttackInfo[] MultiStandBySkillAttackCalcDamage(StandBySkillMaster.Param param, int index, EnemyData[] enemyDatas, string userId)
    {
        // Multiplayer standby-skill calculation for every enemy passed in, dead ones included;
        // hpCalc false means the multiplayer branch leaves HP untouched and returns the local
        // figures with afterHp 0.
        List<AttackInfo> infos = new List<AttackInfo>();
        CardData usercard = null;

        usercard = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).m_CardDatas[index];

        foreach (EnemyData e in enemyDatas)
        {
            infos.Add(CalcAttackInfo(usercard,param, e, false));
        }
        return infos.ToArray();
    }

    /// <summary>
    /// スタンバイスキルの攻撃
    /// 個別処理（猫、イヌスキル）の判定をここでも行います
    /// </summary>
    /// <param name="param"></param>
    public AttackInfo[] StandBySkillAttack(StandBySkillMaster.Param param, int index, EnemyData[] enemyDatas)
    {
        // Offline and multiplayer entry point for standby-skill attacks; picks the card, possibly
        // widens the range, picks targets, and builds one AttackInfo per enemy hit.
        List<AttackInfo> infos = new List<AttackInfo>();

        bool isMultiPlay = false;
        if (this.IsMulti()) isMultiPlay = true;

        CardData usercard = null;
        if (isMultiPlay)
        {
            // In multiplayer the card comes from the attacking user's network info; offline it
            // comes from the skill icon at the same index.
            usercard = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[index];
        }
        else
        {
            usercard = m_InGameManager.CardMan.SkillIcon[index].GetCardData();
        }

        #region 個別処理タイミング
        StandBySkillMaster.Range skillRange = param.range;
        //ドラゴラム効果
        if (usercard.isDragoram)
        {
            LHDebug.LogWarning("ドラゴラム　全体攻撃");
            // Only the local range changes; CalcDamage still reads param.range, so a fixed-damage
            // skill keeps its fixed-damage handling when widened this way.
            skillRange = StandBySkillMaster.Range.All;
        }
        #endregion

        //クリック選択時の敵をターゲットにすることで、スキルごとに前衛、後衛などを変更する必要がなくする
        EnemyData target = m_InGameManager.CardMan.SelectEnemy;
        // In multiplayer the click selection is replaced with the multiplayer selection.
        if (IsMulti())
        {
            target = GetMultiTargetEnemy();
        }

        // Single-target ranges (including the chain ranges) hit one enemy; Line, All and
        // Fixing_All hit every living enemy; any other range produces an empty result.
        switch (skillRange)
        {
            case StandBySkillMaster.Range.One:
            case StandBySkillMaster.Range.Chain_Second:
            case StandBySkillMaster.Range.Chain_Third:
            case StandBySkillMaster.Range.Chain_Fourth:
            case StandBySkillMaster.Range.Chain_Second_to_Forth:
            case StandBySkillMaster.Range.Fixing_One:
                LHDebug.LogWarning("単体攻撃　スタンバイ");

                // Both branches retarget the same way: a dead target is replaced by the living
                // enemy with the lowest afterHp.
                if (skillRange == StandBySkillMaster.Range.Chain_Second ||
                    skillRange == StandBySkillMaster.Range.Chain_Third ||
                    skillRange == StandBySkillMaster.Range.Chain_Fourth ||
                    skillRange == StandBySkillMaster.Range.Chain_Second_to_Forth)
                {
                    //ターゲットが死亡していた場合はもう一度選択する
                    if (target != null && target.isAlive == false)
                    {
                        target = GetNextEnemy(target, enemyDatas);
                    }
                }
                else
                {
                    //ターゲットが死亡していた場合は新たに選択する
                    if (target != null && target.isAlive == false)
                    {
                        target = GetNextEnemy(target, enemyDatas);
                    }
                }

                // With no selected target, no attack is produced; unlike SkillAttack, a null
                // selection is not replaced.
                if (target == null)
                    break;

                // hpCalc defaults to true here, so in multiplayer the server damage for this card
                // is applied to the enemy.
                infos.Add(CalcAttackInfo(usercard,param, target));

                break;
            case StandBySkillMaster.Range.Line:
            case StandBySkillMaster.Range.All:
            case StandBySkillMaster.Range.Fixing_All:
                foreach (EnemyData e in enemyDatas)
                {
                    // Dead enemies are skipped, so the result has one entry per living enemy.
                    if (e != null && e.isAlive == false)
                    {
                        continue;
                    }
                    AttackInfo info = CalcAttackInfo(usercard, param, e);
                    info.isAllAttack = true;
                    infos.Add(info);
                }
                break;
            default:
                break;
        }
        return infos.ToArray();
    }

    //攻撃情報を返す
    private AttackInfo CalcAttackInfo(CardData attackerData, StandBySkillMaster.Param param, EnemyData enemyData,bool hpCalc = true)
    {
        // Standby-skill counterpart of the active-skill CalcAttackInfo. Compatibility is computed
        // before the damage and its hpCalc flag has the opposite sense: true applies server damage
        // in multiplayer.
        int damageRaw;
        int damageTmp;
        float damageRate;
        Compatibility compatibility;
        // The rate is taken from the standby skill's element; a weak attack below only changes the
        // label.
        compatibility = ChkCompatibility( out damageRate, param.element, enemyData);
        if (attackerData.isWeakAttack)
        {
            compatibility = Compatibility.Good;
        }

        CalcDamage(out damageRaw, out damageTmp, attackerData, enemyData, param, damageRate);
        int afterHp = 0;
        //マルチが2種類あるので、これで判定しないといけない
        bool isMulti = false;
        // Offline, the local damage is always applied. In multiplayer, hpCalc decides whether
        // server damage is applied or the result is returned with afterHp 0.
        if (IsMulti()) isMulti = true;


		if (isMulti)
		{
			if (hpCalc)
			{
				int damage = 0;
				//マルチ時のアタック処理
				if (attackerData.m_StandbySkillAttackDamage != null)
				{
					// Server damage for this card's standby skill, indexed by the enemy's index; 0
					// when no array was received.
					damage = attackerData.m_StandbySkillAttackDamage[enemyData.index];
				}
				//サーバからうけとったごんだを処理
				//ダメージの計算は、アタック時に行う必要はないが、敵の残りHPの計算を正しくするために再度計算してしまう
				afterHp = enemyData.ReceiveDamage(damage, out damage, true, EnemyData.DamageType.Player_StandbySKillAtttack);
				DamageSprite.DamageClass dmgClass = new DamageSprite.DamageClass();
				dmgClass.damage_last = damage;
				return new AttackInfo(attackerData, enemyData, dmgClass, afterHp, compatibility, false);
			}
		}
		else
		{
			//通常時の計算
			//ダメージの計算は、アタック時に行う必要はないが、敵の残りHPの計算を正しくするために再度計算してしまう
			afterHp = enemyData.ReceiveDamage(damageTmp, out damageTmp, true, EnemyData.DamageType.Player_StandbySKillAtttack);
		}
		// The DamageClass carries the pre-defence raw value and the corrected damage actually
		// applied.
		return new AttackInfo(attackerData, enemyData, new DamageSprite.DamageClass(damageRaw, damageTmp), afterHp, compatibility, false);
    }

    /// <summary>
    /// Maps a compatibility to its damage multiplier: Good 2.0, Bad 0.5, and Normal, Critical or
    /// Enemy 1.0 with the default field values.
    /// </summary>
    float GetDamageRate( Compatibility compatibility )
    {
        float result = 1.0f;
        switch (compatibility)
        {
            case Compatibility.Good:
                result = incRate;
                break;
            case Compatibility.Bad:
                result = decRate;
                break;
        }
        return result;
    }

    //ダメージの計算
    //attackerはダメージ計算に必要な値を持っているクラス。整理したかったけど、できないので、暫定でこうする
    private void CalcDamage(out int damageRaw,out int damage, CardData attacker, EnemyData enemyData, StandBySkillMaster.Param param, float damageRate)
    {
        // Non-fixed standby skills scale power by damageRate and param.value. Fixed ones scale
        // only param.value, but unlike fixed active skills both go through
        // DamageCorrectionStandbySkill, so defence still applies.
        if (param.range != StandBySkillMaster.Range.Fixing_All && param.range != StandBySkillMaster.Range.Fixing_One)
        {
            //通常のスキル
            int resultPower = 0;
            // The main source picks attack or skill power; each is then corrected by the player's
            // current ailments.
            if (param.mainSrc == StandBySkillMaster.MainSource.Attack)
            {
				resultPower = attacker.GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER);
                resultPower = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ATKCorrection_Player(resultPower, attacker);
            }
            else if (param.mainSrc == StandBySkillMaster.MainSource.SkillPower)
            {
                resultPower = attacker.GetCorrectDamageSource(CardData.DamageSrcType.SKILLPOWER);
                resultPower = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.SkillPowerCorrection_Player(resultPower, attacker);
            }
			// Runs before the damage is computed from the already-fetched resultPower.
			SingletonMonoBehaviour<StandBySkillManager>.Instance.AttackSourceCorrect(param, attacker, enemyData);
            // Example: power 800, rate 2.0, value 1.25 gives 2000 before defence.
            damageRaw = Mathf.FloorToInt(resultPower * damageRate * param.value);
            LHDebug.LogWarning("###### CalcDamage damageRaw  " + damageRaw + " resultPower " + resultPower + " damageRate " + damageRate + " param.value " + param.value);
            damage = DamageCorrectionStandbySkill(param, enemyData, attacker, damageRaw);
        }
        else
        {
            //固定ダメージのスキル
			SingletonMonoBehaviour<StandBySkillManager>.Instance.AttackSourceCorrect(param, attacker, enemyData);
            // Example: value 300 against a Good matchup gives 600, which then still has defence
            // subtracted.
            damageRaw = Mathf.FloorToInt(param.value * damageRate);
            damage = DamageCorrectionStandbySkill(param, enemyData, attacker, damageRaw);
        }
    }
    #endregion

    #region マルチプレイ専用通常攻撃計算

	/// <summary>
	/// マルチプレイ専用の攻撃計算
	/// </summary>
	/// <param name="index"></param>
	/// <param name="enemyDatas"></param>
	/// <param name="userId"></param>
	/// <param name="param"></param>
	/// <returns></returns>
    public AttackInfo[] MultiAttackCalcDamage(int index, EnemyData[] enemyDatas, string userId, CharaMaster.Param param)
    {
        // Multiplayer normal-attack preview for each enemy: attack power times the unit-count
        // bonus, critical and ailment corrections, then defence through DamageCorrectionAttack.
        // ReceiveDamage is not called here, so afterHp is 0 and HP is untouched.
        List<AttackInfo> infos = new List<AttackInfo>();
        CardData usercard = null;
        usercard = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).m_CardDatas[index];

        //攻撃タイプの相性計算表示
        Compatibility compatibility = Compatibility.Normal;
        foreach (EnemyData e in enemyDatas)
        {
            int number_unit = 1;

            // The bonus depends on how many units this user attacked with, as reported by the
            // network manager.
            number_unit = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.MultiGetAttackUnitCount(userId);
            // Example: attack 1000 with 4 units gives 1.1 and 1100; a critical then makes 1650.
            int atkTmp = Mathf.FloorToInt(usercard.GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER) * GetNumberBonusCorrectionRate(number_unit));

            //WA Awake
            if (usercard.IsCritical()) atkTmp = Mathf.FloorToInt(atkTmp * criticalDamageRate);
            atkTmp = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ATKCorrection_Player(atkTmp, usercard);
            int atk = Mathf.FloorToInt(atkTmp);

            DamageSprite.DamageClass damageInfo = DamageCorrectionAttack(e, usercard, atk, out compatibility);

            // The displayed element is taken from the character master param passed in rather than
            // the skill.
            AttackInfo attackInfo = new AttackInfo(usercard, e, damageInfo, 0, compatibility, false, param.element);
            infos.Add(attackInfo);
        }
        return infos.ToArray();
    }

    #endregion

    #region 通常攻撃
	/// <summary>
	/// Unit-count bonus: 0 to 3 units give 1.0, 4 or 5 give 1.1, 6 gives 1.2. Any other count logs
	/// an error and returns 0, which zeroes whatever is multiplied by it.
	/// </summary>
	public static float GetNumberBonusCorrectionRate(int number_AttackUnit)
	{
		switch (number_AttackUnit)
		{
			case 0:
				return 1f;
			case 1:
				return 1f;
			case 2:
				return 1f;
			case 3:
				return 1f;
			case 4:
				return 1.1f;
			case 5:
				return 1.1f;
			case 6:
				return 1.2f;
			default:
                Debug.LogError("不正な number_AttackUnit =" + number_AttackUnit);
				return 0f;
		}
	}



    /// <summary>
    /// Carries a single multiplier applied to server damage in multiplayer and, offline, to attack
    /// power before defence in the all-enemy branch.
    /// </summary>
    public class AttackOption
    {
        public AttackOption(float mul)
        {
            this.mul = mul;
        }
        public float mul;
    }

    /// <summary>
    /// 通常攻撃
    /// </summary>
    /// <param name="cardData"></param>
    public AttackInfo[] Attack(int index_unit, EnemyData[] enemyDatas, bool weak = false, CharaMaster.Param param = null, ActiveSkillState.NormalAttackType? attackType = null, AttackOption attOption = null)
	{
        // The card from SkillManager is used offline. In multiplayer it is replaced by the
        // attacking user's card, and butlerCard is what each AttackInfo records as the attacker.
        CardData cardData = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(index_unit);
        bool isMulti = false;
        if (IsMulti()) isMulti = true;

		List<AttackInfo> infos = new List<AttackInfo>();

		CardData butlerCard = null;
        if (isMulti)
        {
            butlerCard = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index_unit];
            //ダイヤェ・・・
            cardData = butlerCard;
        }
        else
        {
		    butlerCard = m_InGameManager.CardMan.SkillIcon[index_unit].GetCardData();
        }

        //攻撃タイプの相性計算表示
        Compatibility compatibility = Compatibility.Normal;

		//突貫
		if (attackType == null)
		{
			// With no explicit type, the card's active-skill state decides; if that is also null,
			// nothing is attacked and an empty array is returned.
			attackType = cardData.activeSkillState.normalAttackType;
		}

		if (attackType != null)
		{
			switch (attackType.Value)
			{
				// Single target: the selected enemy, or the living enemy with the lowest afterHp
				// when it is missing or dead.
				case ActiveSkillState.NormalAttackType.ONE:
					//##EntryPoint_ATK_Normal 単体の通常攻撃
                    //もしターゲットがいなかったらやらない
                    EnemyData target = m_InGameManager.CardMan.SelectEnemy;
                    if (IsMulti())
                    {
                        target = GetMultiTargetEnemy();
                    }
                    if (target == null || target.isAlive == false)
                    {
                        target = GetNextEnemy(target, enemyDatas);
                    }

                    // GetNextEnemy falls back to a dead or first enemy when none are alive, so
                    // this check leaves the result empty in that case.
                    if (target.isAlive)
					{
                        //マルチが2種類あるので、汎用性に乏しいがこうしないといけない
                        if (isMulti)
						{
							#region マルチ時のみの通常攻撃

							// Multiplayer: the server damage for this card and target is used as
							// is, only scaled by attOption. Compatibility is computed just for
							// display, and its rate is discarded.
							int damage = 0;
							//マルチ時のアタック処理
                            if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index_unit].m_AttackDamage != null)
                            {
                                damage = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index_unit].m_AttackDamage[target.index];
                            }

                            if (attOption != null)
                            {
                                // Example: server damage 1000 with mul 0.5 gives 500.
                                damage = Mathf.FloorToInt(damage * attOption.mul);
                            }
							DamageSprite.DamageClass dmgClass = new DamageSprite.DamageClass();
							dmgClass.damage_last = damage;
							//相性は自身の情報を使う
							float rate;
							// Compatibility for normal attacks comes from the character's element,
							// not the skill's.
							compatibility = ChkCompatibility(out rate, cardData.CharaParam.element, target);
							if (cardData.isWeakAttack)
							{
                                compatibility = Compatibility.Good;
							}
							//サーバからうけとったごんだを処理
							//ダメージの計算は、アタック時に行う必要はないが、敵の残りHPの計算を正しくするために再度計算してしまう
							int afterHp = target.ReceiveDamage(dmgClass.damage_last, out dmgClass.damage_last, true, EnemyData.DamageType.Player_NormalAtttack);

							//新規情報クラスを作り格納する
							AttackInfo info = new AttackInfo(butlerCard, target, dmgClass, afterHp, damage,compatibility,false,param.element);
							// The constructor taking sendDamage also adds damage_last to
							// EffectController.TotalDamage in multiplayer.
							infos.Add(info);

							#endregion
						}
						else
						{
							#region 通常時のみの通常攻撃

							//アクティブスキルとして計算された値を利用する
                            int number_unit = 1;
                            if (isMulti)
                            {
                                number_unit = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.MultiGetAttackUnitCount(InGameManager.Instance.AttackUser);
                            }
                            else
                            {
                                number_unit = SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount();
                            }
                            // Example: attack 1000 with 6 units gives floor(1200) = 1200, and a
                            // critical makes 1800 before the ailment correction and defence.
                            int atkTmp = Mathf.FloorToInt(cardData.GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER) * GetNumberBonusCorrectionRate(number_unit));

                            //WA Awake
                            if (cardData.IsCritical()) atkTmp = Mathf.FloorToInt(atkTmp * criticalDamageRate);
                            atkTmp = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ATKCorrection_Player(atkTmp, cardData);
                            int atk = Mathf.FloorToInt(atkTmp);


                            // Returns the raw value after standby corrections plus the final
                            // value; ReceiveDamage then overwrites damage_last with the damage
                            // actually applied.
                            DamageSprite.DamageClass damageInfo = DamageCorrectionAttack(target, cardData, atk,out compatibility);

							//サーバから受け取ったダメージをバトルにいれる
							//ダメージの計算自体は処理前に行っているので上書きされることはない。
							//情報に打ち込んでおく。
							int afterHp = target.ReceiveDamage(damageInfo.damage_last, out damageInfo.damage_last, true, EnemyData.DamageType.Player_NormalAtttack);

							Debug.Log("!!!!!!!!!" + damageInfo.damage_last + "damage = damageRate " + cardData.base_atk + "cardData.atk " + cardData.GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER));
							AttackInfo attackInfo = new AttackInfo(butlerCard, target, damageInfo, afterHp,compatibility,false,param.element);
							infos.Add(attackInfo);
							#endregion
						}
					}
					break;
				// Every living enemy in enemyDatas is hit. Offline, attack power gets no
				// unit-count bonus here, unlike the single-target branch, but attOption scales it
				// before defence.
				case ActiveSkillState.NormalAttackType.ALL:
				   //##EntryPoint_ATK_Normal 全体の通常攻撃
					foreach (var enemy in enemyDatas)
					{
                        //ターゲット敵をイジらないように修正
                        EnemyData target_all = m_InGameManager.CardMan.SelectEnemy;
                        if (IsMulti())
                        {
                            target_all = GetMultiTargetEnemy();
                        }
						if (target_all != null && target_all.isAlive == false)
						{
                            target_all = GetNextEnemy(target_all, enemyDatas);
						}
						

						//生存している時のみ攻撃
						if (enemy.isAlive)
						{
                            //マルチが2種類あるので、これで判定しないといけない
                            if (isMulti)
                            {
                                #region マルチ時のみの通常攻撃
                                //マルチの場合はtipに入っている敵がアタックする敵となる

                                int damage = 0;
                                //マルチ時のアタック処理
                                if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index_unit].m_AttackDamage != null)
                                {
                                    // Server damage is looked up per enemy by its index, so each
                                    // enemy gets its own value.
                                    damage = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index_unit].m_AttackDamage[enemy.index];
                                }
                                if (attOption != null)
                                {
                                    damage = Mathf.FloorToInt(damage * attOption.mul);
                                }
                                DamageSprite.DamageClass dmgClass = new DamageSprite.DamageClass();
                                dmgClass.damage_last = damage;
                                //相性計算
                                float rate;
                                // As in the single-target branch, the rate is discarded and only
                                // the label is kept for display.
                                compatibility = ChkCompatibility(out rate, cardData.CharaParam.element, enemy);
                                if (cardData.isWeakAttack)
                                {
                                    compatibility = Compatibility.Good;
                                }
                                //サーバからうけとったごんだを処理
                                //ダメージの計算は、アタック時に行う必要はないが、敵の残りHPの計算を正しくするために再度計算してしまう
                                int afterHp = enemy.ReceiveDamage(dmgClass.damage_last, out dmgClass.damage_last, true, EnemyData.DamageType.Player_NormalAtttack);

                                //新規情報クラスを作り格納する
                                AttackInfo info = new AttackInfo(butlerCard, enemy, dmgClass, afterHp, damage, compatibility, false, param.element);
                                infos.Add(info);
                                #endregion
                            }
							else
							{
								#region 通常時のみの通常攻撃

								float damageRate = 1f;
								//アクティブスキルとして計算された値を利用する
								int atkTmp = cardData.GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER);

                                //WA Awake
                                if (cardData.IsCritical()) atkTmp = Mathf.FloorToInt(atkTmp * criticalDamageRate);

                                atkTmp = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.ATKCorrection_Player(atkTmp, cardData);

								int atk = Mathf.FloorToInt(atkTmp);

                                if (attOption != null)
                                {
                                    // Example: atk 1000 with mul 0.8 gives 800, and
                                    // DamageCorrectionAttack then applies compatibility and
                                    // defence.
                                    atk = Mathf.FloorToInt(atk * attOption.mul);
                                }

								// compatibility is reassigned for each enemy, so each AttackInfo
								// carries its own label.
								DamageSprite.DamageClass dmgClass = DamageCorrectionAttack(enemy, cardData, atk, out compatibility);

								//サーバから受け取ったダメージをバトルにいれる
								//ダメージの計算自体は処理前に行っているので上書きされることはない。
								//情報に打ち込んでおく。
								int afterHp = enemy.ReceiveDamage(dmgClass.damage_last, out dmgClass.damage_last, true, EnemyData.DamageType.Player_NormalAtttack);

								Debug.Log("!!!!!!!!!" + dmgClass.damage_last + "damage = damageRate " + damageRate + "cardData.atk " + cardData.GetCorrectDamageSource(CardData.DamageSrcType.ATTACKPOWER));
								AttackInfo info = new AttackInfo(butlerCard, enemy, dmgClass, afterHp, compatibility, false, param.element);

								//攻撃情報クラスを作り格納する
								infos.Add(info);
								#endregion
							}
						}

					}
					break;
				default:
					break;
			}
		}
        return infos.ToArray();
	}
    #endregion

    #region ダメージ計算系

    #region 相性チェック
    //攻撃属性を調べて、その後どのような対応を返す
    private Compatibility ChkCompatibility( out float rate, CharaMaster.Element pElement, EnemyData enemyData)
    {
        // Enemies flagged for reversed elements go through ChkCompatibility_Reverse, which
        // currently calls the normal table with the same arguments, so both give the same result.
        if (enemyData.e_data.isReverseElement)
            return ChkCompatibility_Reverse(out rate, pElement, enemyData.GetElement());

        return ChkCompatibility_Normal(out rate, pElement, enemyData.GetElement());
    }
    private Compatibility ChkCompatibility(out float rate, SkillMaster.Element pElement, EnemyData enemyData)
    {
        // The cast relies on the skill element enum sharing numeric values with
        // CharaMaster.Element.
        return ChkCompatibility(out rate, (CharaMaster.Element)pElement, enemyData);
    }

    private Compatibility ChkCompatibility(out float rate, StandBySkillMaster.Element pElement, EnemyData enemyData)
    {
        // Same numeric cast for standby-skill elements.
        return ChkCompatibility(out rate, (CharaMaster.Element)pElement, enemyData);
    }

    //バトル中の相性
    //プレイヤーのタイプと敵のタイプを比べる
    private Compatibility ChkCompatibility_Normal(out float rate, CharaMaster.Element pElement, EnemyMaster.Element eElement)
    {
        // Passed as null to GetValue in the Dark branch below.
        PlayerStatusAilement.ActiveSkillCorrectionInfo correct = null;

        Compatibility result = Compatibility.Normal;
        float valueUP = 0.0f;

        // Fire beats Wind, Water beats Fire and Wind beats Water (Good). The reverse pairs are Bad
        // unless the matching weaken ailment is active, which makes them Normal. Light against
        // Dark and Dark against Light are both Good, and all other pairs are Normal.
        switch (pElement)
        {
            case CharaMaster.Element.Fire:
                if (eElement == EnemyMaster.Element.Water)
                {
                    //常に不利
                    if( SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.WATER_COMPATIBILITY_WEAKEN) )
                    {
                        result = Compatibility.Normal;
                    }
                    else
                    {
                        result = Compatibility.Bad;
                    }
                }
                else if (eElement == EnemyMaster.Element.Wind)
                {
                    result = Compatibility.Good;
                }
                break;
            case CharaMaster.Element.Water:
                if (eElement == EnemyMaster.Element.Wind)
                {
                    if( SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.WIND_COMPATIBILITY_WEAKEN ))
                    {
                        result = Compatibility.Normal;
                    }
                    else
                    {
                        result = Compatibility.Bad;
                    }
                }
                else if (eElement == EnemyMaster.Element.Fire)
                {
                    result = Compatibility.Good;
                }
                break;
            case CharaMaster.Element.Wind:
                if (eElement == EnemyMaster.Element.Fire)
                {
                    if( SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.FIRE_COMPATIBILITY_WEAKEN))
                    {
                        result = Compatibility.Normal;
                    }
                    else
                    {
                        result = Compatibility.Bad;
                    }
                }
                else if (eElement == EnemyMaster.Element.Water)
                {
                    result = Compatibility.Good;
                }
                break;
            case CharaMaster.Element.Light:
                if (eElement == EnemyMaster.Element.Dark)
                {
                    result = Compatibility.Good;
                    if( SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.COMPATIBILITY_CORRECT_VALUE_UP_LIGHT))
                    {
                        // Light against Dark can add an ailment-provided bonus on top of the Good
                        // rate.
                        valueUP = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.GetAilementValue( PlayerStatusAilement.STATUS.COMPATIBILITY_CORRECT_VALUE_UP_LIGHT );
                    }
                }
                break;
            case CharaMaster.Element.Dark:
                if (eElement == EnemyMaster.Element.Light)
                {
                    result = Compatibility.Good;
                    if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.COMPATIBILITY_CORRECT_VALUE_UP_DARK))
                    {
                        // The Dark bonus is read from a fixed baseData entry rather than through
                        // GetAilementValue as in the Light case.
                        valueUP = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[128].GetValue(correct);
                    }
                }
                break;
        }

        // Example: Light against Dark with a 0.5 bonus gives 2.0 + 0.5 = 2.5; without the ailment,
        // valueUP stays 0.
        rate = GetDamageRate(result) + valueUP;
        return result;
    }

    //バトル中の相性
    //プレイヤーのタイプと敵のタイプを比べる
    private Compatibility ChkCompatibility_Reverse(out float rate, CharaMaster.Element pElement, EnemyMaster.Element eElement)
    {
        return ChkCompatibility_Normal(out rate, pElement, eElement);
    }
    #endregion

    #region ターゲット選択
    /// <summary>
    /// 生存している敵のうち残りHPが最も少ない敵を返す
    /// </summary>
    /// <param name="target"></param>
    /// <param name="enemyDatas"></param>
    /// <returns></returns>
    public EnemyData GetNextEnemy(EnemyData target, EnemyData[] enemyDatas)
    {
        // Picks the living enemy with the lowest afterHp; ties keep the earlier one because the
        // comparison is strict. Example: afterHp 300, 120, 120 picks the second. Because 0 also
        // means nothing found yet, a living enemy at afterHp 0 can be replaced by a later living
        // one.
        int minHp = 0;
        foreach (EnemyData enemy in enemyDatas)
        {
            if (enemy.isAlive)
            {
                if (minHp == 0 || minHp > enemy.afterHp)
                {
                    target = enemy;
                    minHp = enemy.afterHp;
                }
            }
        }
        // When no enemy is alive, a non-null target is returned unchanged even if it is dead; a
        // null target falls back to the first element, which throws on an empty array.
        if (target == null)
        {
            Debug.LogError("target null ");
            target = enemyDatas[0];
        }
        return target;
    }

    /// <summary>
    /// 生存している敵をランダムに返す
    /// </summary>
    /// <param name="target"></param>
    /// <param name="enemyDatas"></param>
    /// <returns></returns>
    private EnemyData GetNextEnemyRandom(EnemyData target, EnemyData[] enemyDatas)
    {
        // While the stage reports IsDestruction, the given target is returned unchanged; otherwise
        // random indices are drawn until a living enemy is hit.
        if (SingletonMonoBehaviour<StageManager>.Instance.IsDestruction())
        {
            return target;
        }
        int rand = UserRandom.Range(0, enemyDatas.Length);
        while (!enemyDatas[rand].isAlive)
        {
            rand = UserRandom.Range(0, enemyDatas.Length);
        }
        LHDebug.Log("GetNextEnemyRandom rand " + rand);
        target = enemyDatas[rand];
        return target;
    }

    //スタンバイスキルの属性と敵の属性が同じか
    private bool IsSameElement(StandBySkillMaster.Element element_attack, EnemyMaster.Element element_enemy)
    {
        // Matches elements by name across the two enums; any other standby element, such as one
        // with no enemy counterpart, counts as different.
        switch (element_attack)
        {
            case StandBySkillMaster.Element.Dark:
                return element_enemy == EnemyMaster.Element.Dark;
            case StandBySkillMaster.Element.Fire:
                return element_enemy == EnemyMaster.Element.Fire;
            case StandBySkillMaster.Element.Light:
                return element_enemy == EnemyMaster.Element.Light;
            case StandBySkillMaster.Element.Water:
                return element_enemy == EnemyMaster.Element.Water;
            case StandBySkillMaster.Element.Wind:
                return element_enemy == EnemyMaster.Element.Wind;
            default:
                return false;
        }
    }
    #endregion

    #region 各ダメージ計算(ダメージ修正)

    /// <summary>
    /// 敵→プレイヤーのダメージ計算
    /// </summary>
    /// <param name="eElement"></param>
    /// <param name="eParam"></param>
    /// <param name="e_data"></param>
    /// <param name="damage"></param>
    /// <returns></returns>
    public int DamageCorrection_ToPlayer( EnemyMaster.Element eElement,DungeonNetWork.DungeonDATA.EnemyMasterDATA eParam, EnemySkillManager.SkillExecutionData e_data, int damage,EnemyData attacker )
    {
        // Damage an enemy deals to the player. Order: the enemy's own correction, then leader
        // skill, then standby defence from the snapshot, then a cut rate by attack timing, then
        // the player's ailment correction by element. In multiplayer the result is also reported
        // for HP sync.
        EnemySkillMaster.Param enemySkill = SingletonMonoBehaviour<EnemySkillManager>.Instance.GetMasterData(e_data.id_skill);

        //攻撃修正(キチだけ)
        damage = Mathf.FloorToInt(attacker.enemySkillCorrectionParam.Correction(EnemySkillCorrectionParam.Param.DAMAGE_TARGET ,damage ));

        //リーダースキル攻撃修正チェック(ゲンゲロスだけ)
        damage = LeaderSkillManager.DamageToPlayer(enemySkill,damage,attacker);
        // Snapshot after the leader-skill step; the standby defence correction starts from this
        // value.
        int rawDamage = damage;

        //防御修正(キキナ、ティグレだけ)
        damage = SingletonMonoBehaviour<StandBySkillManager>.Instance.DamageToPlayer(eParam, rawDamage);

        //ぴえろシールド
        EnemyData.GetTiming timing = e_data.GetTiming();

        switch (timing)
        {
            case EnemyData.GetTiming.ON_NORMAL_ATTACK:
                float damageCutRateN = SingletonMonoBehaviour<StandBySkillManager>.Instance.NormalAttackCutRate;
                //リーダースキル補正(運命の盾【中】)
                damageCutRateN = SingletonMonoBehaviour<DeckData>.Instance.leaderSkillCorrectionParam.Correction_Int(damageCutRateN, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionNormalDamageSelf);

                // Example: cut rate 0.3 gives 0.7 × 1000 = 700.
                float baseDamageRateN = 1.0f - damageCutRateN;
                damage = Mathf.FloorToInt(baseDamageRateN * damage);
                break;
            case EnemyData.GetTiming.ON_SKILL_ATTACK:
                float damageCutRateS = SingletonMonoBehaviour<StandBySkillManager>.Instance.SkillAttackCutRate;
                //リーダースキル補正(運命の盾【中】)
                damageCutRateS = SingletonMonoBehaviour<DeckData>.Instance.leaderSkillCorrectionParam.Correction_Int(damageCutRateS, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionSkillDamageSelf);
                float baseDamageRateS = 1.0f - damageCutRateS;
                damage = Mathf.FloorToInt(baseDamageRateS * damage);
                break;
            // OTHER and unexpected timings only log a warning; no cut rate is applied.
            case EnemyData.GetTiming.OTHER:
                Debug.LogWarning("予期せぬtiming : timing  = " + timing.ToString());
                break;
            default:
                Debug.LogWarning("不正なtiming : timing  = " + timing.ToString());
                break;
        }

        damage = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToPlayer(eElement,damage);

		if (IsMulti())
		{
			// Multiplayer reports the final damage before returning it, so callers get the same
			// value that was sent.
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlayHpUpdata(damage);
		}

        return damage;
    }

    /// <summary>
    /// Active-skill correction. Defence is built from the base value, ailments, barriers and the
    /// defence-up rate, then subtracted with a floor of 1. Ailment and leader corrections follow,
    /// then the 30-damage gimmicks, element reversal, absorption, and the standby correction rates.
    /// A final 0 becomes 1.
    /// </summary>
    private int DamageCorrectionActiveSkill(SkillMaster.Param param, EnemyData enemyData, CardData attacker, int damage)
    {
        int rate_def = 0;
        //通常の防御力
        rate_def = enemyData.defense;

        rate_def = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.DEFCorrection_Enemy(rate_def, enemyData);

        // The barrier rate is applied after the ailment correction, unlike normal attacks, which
        // apply it first.
        if (enemyData.e_data.isBarrierDefence)
        {
            rate_def = Mathf.FloorToInt(rate_def * enemyData.e_data.rateBarrierDefense);
        }

        //バリア(属性)
        if (enemyData.e_data.isBarrierElement)
        {
            // GetHashCode on an enum gives its underlying value, so this compares the skill and
            // enemy elements by number.
            if (param.element.GetHashCode() == enemyData.GetElement().GetHashCode())
            {
                rate_def = Mathf.FloorToInt(rate_def * enemyData.e_data.rateBarrierElement);
            }
        }

        rate_def = Mathf.FloorToInt(rate_def * enemyData.e_data.rate_def_up);

        //スタンドジョーの叫び
        if (enemyData.e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.INVALID_STANDBYSKILL))
        {
            //発動中だったら何もしない
        }
        else
        {
            //アクティブスキル回避
            if (SingletonMonoBehaviour<StandBySkillManager>.Instance.IsDefenseZero() || param.isNeglectDeffense)
            {
                // Defence is ignored when standby effects zero it or the skill ignores defence,
                // but not while the enemy's INVALID_STANDBYSKILL counter is active.
                rate_def = 0;
            }
        }

        // Example: 300 damage against 500 defence gives 1, not a negative value.
        damage = (damage - rate_def) < 1 ? 1 : (damage - rate_def);

        //プレイヤー側の状態変化ダメージを適用

        damage = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToEnemy(damage);
		damage = LeaderSkillManager.DamageToEnemy(attacker.CharaParam, damage, attacker, enemyData);

        //こっくん(ダメージを30までしか入れることができない)
        if( enemyData.e_data.isCutOffDamage )
        {
            // Caps the hit at 30, so 2500 becomes 30.
            damage = Mathf.Min(damage, 30);
        }
        //こっくん逆転(ダメージが30以上の場合超えた分だけ回復させる)
        else if (enemyData.e_data.isRecoverOverDamage && damage > 30)
        {
            // Only the amount over 30 is kept, with its sign flipped; for example 50 becomes -20.
            damage -= 30;
            damage = -damage;
        }

        if (enemyData.e_data.isReverseDamage_Element_Same)
        {
            if (param.element.GetHashCode() == enemyData.GetElement().GetHashCode())
            {
                // Flips the sign again, so a value already negated above would turn positive.
                damage = -damage;
            }
        }

        //イヌは全属性の攻撃を吸収して回復
        for (int i = 0; i < 6; i++)
        {
            // Checks the six per-element flags by index; the first flag that matches the skill
            // element replaces the damage with SkillData.damage_SelfSacrifice and stops the loop.
            if( enemyData.e_data.isReverseDamage_Element[i] )
            {
                if( param.element == (SkillMaster.Element)i)
                {
                    damage = SkillData.damage_SelfSacrifice;
                    break;
                }
            }
        }

		float rate_standbyCorrection = attacker.standbySkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageTarget);
		float rate_skillCorrection = attacker.standbySkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.Skill);
		// Example: 1000 × 1.2 × 1.0 gives 1200; the two rates come from the attacker's standby
		// correction params.
		damage = Mathf.FloorToInt(damage * rate_standbyCorrection * rate_skillCorrection);

        //ギャグ補正
        if (damage == 0) damage = 1;

        // Zero has already become 1, so only negative results skip registering the hit's element.
        if (damage > 0)
        {
            //属性ダメージの場合脅威系列のメッセージを残しておく(あやややや、恐怖)
            enemyData.damagedInfo.Register(new EnemyData.DamagedInfo.DamagedData(EnemyData.DamagedInfo.DamagedData.DamageType.ActiveSkillAttack,param.element));
        }

        return damage;
    }

    private int DamageCorrectionStandbySkill(StandBySkillMaster.Param param, EnemyData enemyData, CardData cardData, int damage)
    {
        // Standby-skill counterpart of DamageCorrectionActiveSkill. Differences: it marks non-weak
        // hits, does not check the enemy counter before zeroing defence, compares elements through
        // IsSameElement, and adds a standby correction scaled by leader skill.
        LHDebug.LogWarning("DamageCorrection");


        //属性が有利でなければならず判定
        float tmpRate;
        // For any positive damage whose element is not Good against the enemy, sets a flag that
        // suppresses the weakness message.
        if (damage > 0)
        {
            //相性が良くないならフラグを上げる
            if (ChkCompatibility(out tmpRate, param.element, enemyData) != Compatibility.Good)
            {
                //「○○は弱点だ！」が表示させない
                enemyData.damagedInfo.isDamagedElementNotWeak = true;
            }
        }

        int rate_def = 0;

        //通常の防御力
        rate_def = enemyData.defense;
        rate_def = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.DEFCorrection_Enemy(rate_def, enemyData);
        if (enemyData.e_data.isBarrierDefence)
        {
            rate_def = Mathf.FloorToInt(rate_def * enemyData.e_data.rateBarrierDefense);
        }

        //バリア(属性)
        if (enemyData.e_data.isBarrierElement)
        {
            // The element barrier uses a name-based element match here, not the numeric comparison
            // of the active-skill path.
            if (this.IsSameElement(param.element, enemyData.GetElement()))
            {
                rate_def = Mathf.FloorToInt(rate_def * enemyData.e_data.rateBarrierElement);
            }
        }

        rate_def = Mathf.FloorToInt(rate_def * enemyData.e_data.rate_def_up);

        //アクティブスキル回避
        if (SingletonMonoBehaviour<StandBySkillManager>.Instance.IsDefenseZero())
        {
            // Unlike the active-skill and normal-attack paths, defence is zeroed here without
            // checking the enemy's INVALID_STANDBYSKILL counter.
            rate_def = 0;
        }

        // Defence subtraction with a floor of 1, as in the other paths.
        damage = (damage - rate_def) < 1 ? 1 : (damage - rate_def);
        LHDebug.Log("DamageCorrection damage = " + damage + "enemyDefense = " + rate_def);

        //プレイヤー側の状態変化ダメージを適用
        damage = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToEnemy(damage);

		//リーダースキル計算
		damage = LeaderSkillManager.DamageToEnemy(cardData.CharaParam, damage, cardData, enemyData);

        //ここでこっくん野郎ちゃん(ダメージを30に制限する)
        if (enemyData.e_data.isCutOffDamage)
        {
            // Caps the hit at 30.
            damage = Mathf.Min(damage, 30);
        }
        //こっくん逆転(ダメージが30以上の場合超えた分だけ回復させる)
        else if (enemyData.e_data.isRecoverOverDamage && damage > 30)
        {
            // Keeps only the amount over 30 with its sign flipped; 45 becomes -15.
            damage -= 30;
            damage = -damage;
        }


        if (enemyData.e_data.isReverseDamage_Element_Same)
        {
            if (this.IsSameElement(param.element, enemyData.GetElement()))
            {
                damage = -damage;
            }
        }
        //イヌは全属性の攻撃を吸収して回復
        for (int i = 0; i < 6 ; i++)
        {
            if (enemyData.e_data.isReverseDamage_Element[i])
            {
                if (param.element == (StandBySkillMaster.Element)i)
                {
                    // The first matching absorbing element replaces the damage with the fixed
                    // value and ends the loop.
                    damage = SkillData.damage_SelfSacrifice;
                    break;
                }
            }
        }
		// Only the extra amount from the standby correction is passed to the leader skill.
		// Example: damage 500 corrected to 650 gives 150, which is scaled and added back to 500.
		int value_correct = SingletonMonoBehaviour<StandBySkillManager>.Instance.DamageToEnemy_StandbySkillAttack(param, cardData, damage) - damage;
		value_correct = cardData.leaderSkillCorrectionParam.Correction_Int(value_correct, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionDamageTarget);
		damage = value_correct + damage;

		float rate_standbyCorrection = cardData.standbySkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageTarget);
		float rate_skillCorrection = cardData.standbySkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.Skill);
		// The two correction rates are multiplied together and applied to the summed value.
		damage = Mathf.FloorToInt(damage * rate_standbyCorrection * rate_skillCorrection);

        //ギャグ補正
        if (damage == 0) damage = 1;

        // Registers the standby hit's element on every call, including when the damage is
        // negative.
        enemyData.damagedInfo.Register(new EnemyData.DamagedInfo.DamagedData(EnemyData.DamagedInfo.DamagedData.DamageType.StandbySkillAttack,param.element));

        return damage;
    }

    /// <summary>
    /// Normal-attack correction. The raw damage passes through standby corrections and is stored as
    /// damage_raw. Compatibility scales it before defence: raw 1000 at Good 2.0 minus defence 300
    /// gives 1700. Then come the 30-damage gimmicks and the standby target rate.
    /// </summary>
    private DamageSprite.DamageClass DamageCorrectionAttack(EnemyData enemyData, CardData attacker, int damage,out Compatibility compatibility)
    {
        DamageSprite.DamageClass dmgClass = new DamageSprite.DamageClass();
        int damageRaw = damage;

        int rate_def = 0;

        //ダメージに軽減率がついていた場合の防御を計算
        if (enemyData.e_data.isBarrierDefence)
        {
            // The barrier rate is applied to base defence before the ailment correction, and no
            // element barrier is checked on this path.
            rate_def = Mathf.FloorToInt(enemyData.defense * enemyData.e_data.rateBarrierDefense);
        }
        //通常の防御力
        else
        {
            rate_def = enemyData.defense;
        }
        rate_def = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.DEFCorrection_Enemy(rate_def, enemyData);
        rate_def = Mathf.FloorToInt(rate_def * enemyData.e_data.rate_def_up);

        //スタンドジョーの叫び
        if (enemyData.e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.INVALID_STANDBYSKILL))
        {
            //発動中だったら何もしない
        }
        else
        {
            if (SingletonMonoBehaviour<StandBySkillManager>.Instance.IsDefenseZero())
            {
                rate_def = 0;
            }
        }

        LHDebug.Log("DamageCorrection damage = " + damageRaw + "enemyDefense = " + rate_def + " Hp " + enemyData.curHp);

        // The result becomes damage_raw, so the displayed raw value already includes standby
        // corrections but not compatibility or defence.
        damageRaw = SingletonMonoBehaviour<StandBySkillManager>.Instance.DamageToEnemy_Attack( attacker, attacker.CharaParam, enemyData.m_EnemyMasterDATA, enemyData, damageRaw);
        dmgClass.damage_raw = damageRaw;

        //プレイヤーの相性チェック
        float tmpRate;
        compatibility = ChkCompatibility(out tmpRate, attacker.CharaParam.element, enemyData);
        if (attacker.isWeakAttack)
        {
            compatibility = Compatibility.Good;
        }
        // The rate comes from the character's element; isWeakAttack above only changes the label.
        damage = Mathf.FloorToInt(damageRaw * tmpRate);

        damage = (damage - rate_def) < 1 ? 1 : (damage - rate_def);

        //プレイヤー側の状態変化ダメージを適用
        damage = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.CorrectionDamageToEnemy(damage);
		damage = LeaderSkillManager.DamageToEnemy(attacker.CharaParam, damage, attacker, enemyData);

        //ここでこっくん野郎ちゃん(ダメージを30に制限する)
        if( enemyData.e_data.isCutOffDamage)
        {
            damage = Mathf.Min(damage, 30);
        }
        //こっくん逆転(ダメージが30以上の場合超えた分だけ回復させる)
        else if (enemyData.e_data.isRecoverOverDamage && damage > 30)
        {
            damage -= 30;
            damage = -damage;
        }

		float rate_standbyCorrection = attacker.standbySkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageTarget);
		// The leader-skill correction of the target rate only runs when the standby rate differs
		// from exactly 1.0; the Skill rate used by the skill paths is not applied here.
		bool rateMode = !(rate_standbyCorrection == 1.0f);
		if (rateMode)
		{
			rate_standbyCorrection = attacker.leaderSkillCorrectionParam.Correction_Int(rate_standbyCorrection, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionNormalDamageTarget);
		}
		// Example: rate 1.5 on 400 gives 600.
		damage = Mathf.FloorToInt(rate_standbyCorrection * damage);

        // damage_last may still be changed by the caller's ReceiveDamage call, which writes back
        // the damage actually applied.
        dmgClass.damage_last = damage;

        // Every normal hit registers the character's element on the enemy's damage record.
        enemyData.damagedInfo.Register(new EnemyData.DamagedInfo.DamagedData(EnemyData.DamagedInfo.DamagedData.DamageType.NormalAttack,attacker.CharaParam.element));

        return dmgClass;
    }
    #endregion

    #endregion




	#region 例外対応

	/// <summary>
	/// Single switch point for multiplayer checks in this class.
	/// </summary>
	private bool IsMulti()
	{
        return InGameNetWorkManager.IsMulti();
	}

    /// <summary>
    /// 全てのシングルトンで管理するのは面倒なのでひとまとめにして管理しています
    /// </summary>
    /// <returns></returns>
	private EnemyData GetMultiTargetEnemy()
	{
        bool isMulti = false;
        if (IsMulti()) isMulti = true;

        // Multiplayer uses the separate multiplayer selection; otherwise it returns the normal
        // click selection.
        if( isMulti )
            return SingletonMonoBehaviour<InGameCardManager>.Instance.MultiSelectEnemy;
        return SingletonMonoBehaviour<InGameCardManager>.Instance.SelectEnemy;
	}
	#endregion





    /// <summary>
    /// Ceiling of (atk+50)^1.35 × ((atk+1000)/(def+1000))^k, where k = 30 / (1 + exp(|atk−def−1| ×
    /// 0.0025)). When atk is def+1, k is 30/2 = 15, and k shrinks toward 0 as atk and def move
    /// apart. Results at or below 0 become 1.
    /// </summary>
    private int OfficialDamageLogic(int def, int atk)
    {
        int damage = 0;

        damage = Mathf.CeilToInt(
                    Mathf.Pow((float)(atk + 50) * (float)1, 1.35f)
                    * Mathf.Pow( ((float)((float)atk + (float)1000) / (float)((float)def + (float)1000)), ( 15 * ( 2 / ( 1 + (float)Mathf.Exp(Mathf.Abs( (float)atk - (float)def - (float)1) * 0.0025f) ) ) ) )
                    );
        LHDebug.Log("!!!!!!! LastDamageLogic damage = " + damage + " def = " + def + " atk = " + atk);
        if(damage <= 0 )
        {
            damage = 1;
        }
        return damage;
    }

    #region スタンバイスキルの回復計算
    /// <summary>
    /// マルチで使用する　スタンバイスキルの回復進行
    /// index は、味方チームの中で何番目の将が持っているデータか
    /// </summary>
    /// <param name="index"></param>
    /// <param name="param"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    public int MultiStandBySkillRecoveryCalc(int index, StandBySkillMaster.Param param, string userId )
    {
        // Standby recovery in multiplayer: floor(source × value), then leader skill, then the
        // bonus for this user's m_AttackCount, then a per-skill correction. Example: source 400 ×
        // 0.5 gives 200, and 4 attackers make 220.
        CardData usercard = null;
        usercard = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).m_CardDatas[index];

        int resultSx = Mathf.FloorToInt(usercard.GetStandBySkillSource() * param.value);

        //リーダースキルの影響
        resultSx = LeaderSkillManager.RecoveryToPlayer(resultSx, usercard);

        // An attack count outside 0 to 6 gets a 0 bonus, so the recovery becomes 0.
        int addBonus = Mathf.FloorToInt(GetNumberBonusCorrectionRate(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).m_AttackCount) * resultSx);

        int result = StandBySkillManager.StandbySkillRecoveryCorrection_BySkillID(param, addBonus);

        return result;
    }
    #endregion


    /// <summary>
    /// マルチプレイ時のアクティブスキルの計算
    /// </summary>
    /// <param name="index"></param>
    /// <param name="param"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    public int MultiActiveSkillRecoveryCalc(int index, SkillMaster.Param param, string userId)
    {
        CardData usercard = null;
        usercard = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).m_CardDatas[index];

        // Active recovery applies the unit bonus before the leader skill, the reverse of the
        // standby order. The count comes from the local InGameCardManager, not from userId.
        // Example: 400 × 0.5 gives 200, and 6 units make 240.
        int result = Mathf.FloorToInt(usercard.GetActiveSkillSource() * param.value);
        result = Mathf.FloorToInt(result * GetNumberBonusCorrectionRate(SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount()));

        //リーダースキルの影響
        result = LeaderSkillManager.RecoveryToPlayer(result, usercard);

        return result;
    }

    /// <summary>
    /// Static accessors read fixed entries of the standby-skill master's first sheet and floor them
    /// to int; they are evaluated on every read.
    /// </summary>
    public class SkillData
    {
        /// <summary>
        /// Used as the replacement damage when an enemy absorbs the attacking element.
        /// </summary>
        public static int damage_SelfSacrifice
        {
            get { return Mathf.FloorToInt(SingletonMonoBehaviour<StandBySkillManager>.Instance.Master.sheets[0].list[82].value); }
        }

        public static int damage_DesperateAttack
        {
            get { return Mathf.FloorToInt(SingletonMonoBehaviour<StandBySkillManager>.Instance.Master.sheets[0].list[178].value); }
        }
    }

    /// <summary>
    /// One attack's result as consumed by effects and damage display; damage is read from
    /// damageC.damage_last.
    /// </summary>
    public class AttackInfo
    {
        public CardData attacker;
        public EnemyData target;
        public DamageSprite.DamageClass damageC;
        public int afterHp;
        public Compatibility compatibility;
        public bool isCritical;
        public CharaMaster.Element element;
        public CharaMaster.Type atkType;
        public int effectId;
        public bool isAllAttack;

        /// <summary>
        /// isCritical true forces the Critical label. The element is the override when given,
        /// otherwise the attacker's skill element cast across enums. Element, atkType and effectId
        /// stay at defaults when the attacker has no CharaParam.
        /// </summary>
        public AttackInfo(CardData attacker, EnemyData target, DamageSprite.DamageClass damage, int afterHp, Compatibility compatibility = Compatibility.Normal, bool isCritical = false, CharaMaster.Element? attackElement = null)
        {
            damageC = damage;
            this.attacker = attacker;
            this.target = target;
            this.isCritical = isCritical;
            this.afterHp = afterHp;
            this.compatibility = this.isCritical ? Compatibility.Critical : compatibility;
            if (this.attacker.CharaParam != null)
            {
                if (attackElement == null)
                {
                    element = (CharaMaster.Element)this.attacker.SkillParam.element;
                }
                else
                {
                    element = attackElement.Value;
                }
                atkType = this.attacker.CharaParam.type;
                effectId = this.attacker.CharaParam.effectId;
            }
        }

        /// <summary>
        /// Leaves attacker and isCritical at their defaults and takes element and effectId from the
        /// skill param instead of the character.
        /// </summary>
        public AttackInfo(CardData attacker, EnemyData target, DamageSprite.DamageClass damage, int afterHp, Compatibility compatibility = Compatibility.Normal)
        {
            this.target = target;
            damageC = damage;
            this.afterHp = afterHp;
            this.compatibility = compatibility;
            element = (CharaMaster.Element)attacker.SkillParam.element;
            effectId = attacker.SkillParam.effectId;
            LHDebug.Log("effectID=" + effectId);
        }

        /// <summary>
        /// isCritical is still false when read here, so the passed compatibility is kept; the
        /// element comes from the character.
        /// </summary>
        public AttackInfo(CardData attacker, Compatibility compatibility = Compatibility.Normal)
        {
            this.attacker = attacker;
            this.compatibility = isCritical ? Compatibility.Critical : compatibility;
            if (this.attacker.CharaParam != null)
            {
                element = this.attacker.CharaParam.element;
                atkType = this.attacker.CharaParam.type;
                effectId = this.attacker.CharaParam.effectId;
                LHDebug.Log("effectID=" + effectId);
            }
        }

        /// <summary>
        /// Same as the first constructor, except that in multiplayer it also adds damage_last to
        /// EffectController.TotalDamage, so each construction counts toward the total.
        /// </summary>
        public AttackInfo(CardData attacker, EnemyData target, DamageSprite.DamageClass damage, int afterHp, int sendDamage, Compatibility compatibility = Compatibility.Normal, bool isCritical = false, CharaMaster.Element? attackElement = null)
        {
            damageC = damage;
            if (IsMulti())
            {
                SingletonMonoBehaviour<EffectController>.Instance.TotalDamage += damageC.damage_last;
            }
            this.attacker = attacker;
            this.target = target;
            this.isCritical = isCritical;
            this.afterHp = afterHp;
            this.compatibility = this.isCritical ? Compatibility.Critical : compatibility;
            if (this.attacker.CharaParam != null)
            {
                if (attackElement == null)
                {
                    element = (CharaMaster.Element)this.attacker.SkillParam.element;
                }
                else
                {
                    element = attackElement.Value;
                }
                atkType = this.attacker.CharaParam.type;
                effectId = this.attacker.CharaParam.effectId;
            }
        }

        /// <summary>
        /// Read from the game settings on each access.
        /// </summary>
        public Vector3 POS_EFFECT_ALLATTACK
        {
            get { return InGameSettingsManager.GetInstance().position_effect_allAttack; }
        }

        public int damage
        {
            get { return damageC.damage_last; }
        }

        /// <summary>
        /// Requires target and its scene object to exist.
        /// </summary>
        public Vector3 pos_target
        {
            get { return target.obj.transform.position; }
        }

        /// <summary>
        /// All-target hits share one fixed effect position; single hits use the target's position.
        /// </summary>
        public Vector3 pos_effect_hit
        {
            get
            {
                if (isAllAttack)
                {
                    return POS_EFFECT_ALLATTACK;
                }
                return target.obj.transform.position;
            }
        }

        public bool IsMulti()
        {
            return InGameNetWorkManager.IsMulti();
        }
    }

    /// <summary>
    /// Normal, Good and Bad come from the element table; Critical is set by AttackInfo when
    /// isCritical is true; GetDamageRate treats Critical and Enemy as 1.0.
    /// </summary>
    public enum Compatibility
    {
        Normal,
        Good,
        Bad,
        Critical,
        Enemy,
    }
}
