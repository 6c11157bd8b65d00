/// <summary>
/// Keeps static wave and turn counters that battle code updates through AddTurn, AddCard, the
/// damage methods and Tick, and turns them into analytics events. Each turn's figures are sent as a
/// TurnEnd when the next turn starts or the wave ends, and a wave's totals go to
/// DungeonKPI.WaveEnd. StartBattle, called when a StageStart event is built, clears everything.
/// StartWave begins a new numbered wave unless isResumed says the current wave carries on.
/// </summary>
public class KpiWave
{
	/// <summary>
	/// When set, the next StartWave keeps the current wave's counters and number, and the next
	/// AddTurn neither sends a TurnEnd nor counts a new turn. AddTurn then clears it.
	/// </summary>
	public static bool isResumed;

	/// <summary>
	/// ウェーブ情報
	/// </summary>
	public static int waveId;			// ウェーブ番号
	public static int attackTurns;		// 攻撃数
	public static int cardsUsed;		// 使用カード枚数
	public static float waveSeconds;	// バトルを行った時間（秒）
	public static int enemyDamage;		// 受けたダメージ
	public static int playerDamage;		// 与えたダメージ

	/// <summary>
	/// ターン情報
	/// </summary>
	private static int turnCardsUsed;	// ターン内でのカード枚数
	private static int turnEnemyDamage;	// 受けたダメージ
	private static int turnPlayerDamage;// 与えたダメージ


	private static bool isPause;

	/// <summary>
	/// バトル開始
	/// </summary>
	public static void StartBattle()
	{
		waveId = 0;
		attackTurns = 0;
		cardsUsed = 0;
		waveSeconds = 0;
		enemyDamage = 0;
		playerDamage = 0;
		// ターン情報
		turnCardsUsed = 0;
		turnEnemyDamage = 0;
		turnPlayerDamage = 0;
		isPause = false;
		MobageAdSDK.WriteLog("====================================== KpiWave.StartBattle", true);
	}

	/// <summary>
	/// ウェーブ開始
	/// </summary>
	public static void StartWave(int inWaveId)
	{
		if (isResumed)
		{
			DungeonKPI.isDungeonStarted = true;
		}
		else
		{
			waveId++;
			attackTurns = 0;
			cardsUsed = 0;
			waveSeconds = 0;
			enemyDamage = 0;
			playerDamage = 0;
		}
		isPause = false;
		MobageAdSDK.WriteLog("====================================== KpiWave.StartWave: " + waveId, false);
		MobageAdSDK.WriteLog("resume: " + isResumed, true);
	}

	/// <summary>
	/// ウェーブ終了
	/// </summary>
	public static void EndWave()
	{
		// The last turn of a wave is never followed by an AddTurn, so it is sent here, before the
		// wave totals.
		EndTurn();
		// Seconds are truncated to a whole number; for example, 12.9 becomes 12.
		DungeonKPI.WaveEnd(waveId, attackTurns, cardsUsed, (int)waveSeconds, enemyDamage, playerDamage);
		MobageAdSDK.WriteLog("====================================== KpiWave.EndWave: " + waveId, false);
	}

	/// <summary>
	/// ターン開始
	/// </summary>
	public static void StartTurn()
	{
		turnEnemyDamage = 0;
		turnPlayerDamage = 0;
		turnCardsUsed = 0;
		// -1 matches no card index, so no card is marked 2 in EndTurn until something else sets
		// this value.
		KpiBattle.ActiveSkillId = -1;
	}

	/// <summary>
	/// ターン終了
	/// </summary>
	public static void EndTurn()
	{
		int totalHpLeft = SingletonMonoBehaviour<DeckData>.Instance.curHp;
		int crystalSum = 0;
		// The count of attacking units comes from the network manager in multiplayer and from the
		// card manager otherwise. It sets the bonus rate and is also sent with the turn.
		if(InGameNetWorkManager.IsMulti())
		{
			crystalSum = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.MultiGetAttackUnitCount(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser,CharaMaster.Element.None);
		}
		else
		{
			crystalSum = SingletonMonoBehaviour<InGameCardManager>.Instance.GetAttackUnitCount();
		}
		float attackBonus = BattleLogic.GetNumberBonusCorrectionRate(crystalSum);
		int specialUsed = 0;
		int specialAttacked = 0;
		int criticalCount = 0;
		int criticalAttacked = 0;
		int[] activeSkills = new int[6];
		// The skill, special and critical figures are only counted when exactly six cards are
		// present; otherwise all of them stay 0.
		if (SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false).Length == 6)
		{
			int i = 0;
			foreach (var card in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false))
			{
				if (card.IsSpecial)
				{
					specialUsed++;
					if (card.IsAttack)
					{
						specialAttacked++;
					}
				}
				if (card.IsCritical())
				{
					criticalCount++;
					if (card.IsAttack)
					{
						criticalAttacked++;
					}
				}
				// Each slot is 1 if the card used its skill, otherwise 2 if its index is
				// KpiBattle.ActiveSkillId, otherwise 0. For example, ActiveSkillId 3 with no
				// skills used gives 0,0,0,2,0,0.
				if (card.IsUseSkill)
				{
					activeSkills[i] = 1;
				}
				else if (i == KpiBattle.ActiveSkillId)
				{
					activeSkills[i] = 2;
				}
				else
				{
					activeSkills[i] = 0;
				}

				i++;
			}
		}

		int enemiesLeft = 0;
		int enemiesMax = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count;
		int enemyHpLeft = 0;
		int enemyHpMax = 0;
		var oppCardIds = new System.Collections.Generic.List<int>();
		// IDs and hit points are summed over every current enemy, living or not, while only living
		// enemies count toward enemiesLeft.
		foreach(var enemy in SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas)
		{
			oppCardIds.Add(enemy.enemyId);
			enemyHpLeft += enemy.curHp;
			enemyHpMax += enemy.maxHp;
			if (enemy.isAlive)
			{
				enemiesLeft++;
			}
		}
		KpiSendWrapper.SendEvent(new Kpi.TurnEnd(waveId, attackTurns,
		                                         turnCardsUsed, crystalSum,
		                                         specialUsed, specialAttacked,
		                                         criticalCount, criticalAttacked,
		                                         activeSkills[0], activeSkills[1], activeSkills[2],
		                                         activeSkills[3], activeSkills[4], activeSkills[5],
		                                         attackBonus,
		                                         turnEnemyDamage, turnPlayerDamage, totalHpLeft,
		                                         enemiesLeft, enemiesMax, enemyHpLeft, enemyHpMax,
		                                         oppCardIds.ToArray()));
		MobageAdSDK.WriteLog("====================================== KpiWave.EndTurn: " + attackTurns, false);
	}

	/// <summary>
	/// ターンを追加（開始時は1ターン）
	/// </summary>
	public static void AddTurn()
	{
		// For example, the first AddTurn of a wave sees attackTurns at 0, sends nothing and sets
		// it to 1. The second sends the TurnEnd for turn 1 and sets it to 2.
		if (isResumed == false)
		{
			if (attackTurns > 0)
			{
				EndTurn();
			}
			attackTurns++;
		}
		isResumed = false;
		StartTurn();
		MobageAdSDK.WriteLog("====================================== KpiWave.AddTurn: " + attackTurns, false);
	}

	/// <summary>
	/// カード使用
	/// </summary>
	public static void AddCard()
	{
		// Each count is kept for both the wave and the current turn: StartWave clears the wave
		// total and StartTurn clears the turn total.
		cardsUsed++;
		turnCardsUsed++;
		MobageAdSDK.WriteLog("====================================== KpiWave.AddCard: " + cardsUsed, false);
	}

	/// <summary>
	/// 与えたダメージ
	/// </summary>
	public static void AddPlayerDamage(int damage)
	{
		playerDamage += damage;
		turnPlayerDamage += damage;
		MobageAdSDK.WriteLog("====================================== KpiWave.AddPlayerDamage: " + damage + "  total:" + playerDamage, false);
	}

	/// <summary>
	/// 受けたダメージ
	/// </summary>
	public static void AddEnemyDamage(int damage)
	{
		enemyDamage += damage;
		turnEnemyDamage += damage;
		MobageAdSDK.WriteLog("====================================== KpiWave.AddEnemyDamage: " + damage + "  total:" + enemyDamage, false);
	}

	/// <summary>
	/// ポーズ
	/// </summary>
	public static void Pause(bool flag)
	{
		isPause = flag;
	}

	/// <summary>
	/// tick
	/// </summary>
	/// <param name="deltaSeconds">前回から経過した時間（秒）</param>
	public static void Tick(float deltaSeconds)
	{
		if (isPause == false)
		{
			waveSeconds += deltaSeconds;
		}
	}
}
