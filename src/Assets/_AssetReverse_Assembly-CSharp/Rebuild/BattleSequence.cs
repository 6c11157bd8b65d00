/*
 * Runs one player's panel through a multiplayer battle turn. The panel slides in, reveals its six
 * card icons, plays the active skill, the buff and debuff standby skills and the attack, and can
 * then slide back out. Init records the player and the slide-in positions and reports the attack
 * start over the network. Update watches the position tween and, when the slide-in lands, starts
 * StartIconMove, which reveals the icons and then plays the sortie bonus effect.
 * ActiveSkillAttack, WaitingStandbySkillSupport and Attack each raise the panel with ActionMove
 * and wait on MoveWait before and after their effect. SetCompletion reports the finish at most
 * once, either at the end of Attack or from Update when StageManager reports destruction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleSequence : MonoBehaviour
{
	// 入場時の開始スキルアイコン
	public SkillIconObject[] m_Icon;
	public InGameCutIN[] m_CutIn = new InGameCutIN[6];				/// スキルの仕様表現用カットイン
	public UILabel[] m_LabelStandbySkill = new UILabel[6];			/// スキルの仕様表現用カットインのラベル
	float m_ChangeHpTime = 0.3f;

	/// <summary>
	/// Update does nothing until Init sets this, because before that the position tween and the
	/// player data are not set up.
	/// </summary>
	bool m_InitFlag;
	/// <summary>
	/// Zero-based: Init stores pId - 1, so pId 1..4 becomes 0..3, which indexes the banner
	/// positions, the number sprites and the label offsets.
	/// </summary>
	int m_PlayerId;
	public int PlayerId { get { return m_PlayerId; } }
	InGameNetWorkManager m_Manager;
	int m_AttackCount;
	public int AttackCount { get { return m_AttackCount; } }
	/// <summary>
	/// Incremented by WaitingStandbySkillAttack for each Attack-type standby skill and accumulates
	/// across calls.
	/// </summary>
	int m_StandbySkillAttackCount;
	public int StandbySkillAttackCount { get{ return m_StandbySkillAttackCount; } }
	bool m_ActiveSkill;
	/// <summary>
	/// Set from the flag passed to the completion callbacks in Attack and WaitForSKill; whichever
	/// callback runs last decides the value.
	/// </summary>
	bool m_IsEnemyDead;
	public bool IsEnemyDead { get { return m_IsEnemyDead; } }
	/// <summary>
	/// Index into StageManager.CurEnemyDatas for the enemy that Attack targets.
	/// </summary>
	int m_EnemyIndex;
	string m_UserId = string.Empty;
	public string UserId { get{ return m_UserId; } }
	TweenData m_TweenData;
	/// <summary> フォトンのUSERID </summary>
	int m_PhotonId;
	public int PhotonId{ get{ return m_PhotonId; } }
	/// <summary> 攻撃が終わったかどうか </summary>
	bool m_AttackEnd;
	/// <summary> 表示位置に動いたかどうか </summary>
	bool m_MoveFin;
	/// <summary> 表示位置に動き終わったかどうか </summary>
	public bool IsMoveFin{ get { return m_MoveFin; } }
	/// <summary> 終了時に画面外に出たかどうか </summary>
	bool m_EndFlag;

	/// <summary> 移動処理 </summary>
	public TweenPos m_TweenPos;

	/// <summary> 攻撃演出のアイコン </summary>
	public TweenScl m_TweenScl;
	/// <summary> 攻撃演出の動き開始</summary>
	bool m_IsStartIconMove;
	/// <summary>
	/// Counts icons whose slide-in tween finished and whose card IsAttack; StartIconMoveWait waits
	/// for it to reach m_AttackCount.
	/// </summary>
	int m_StartIconMoveCount;

	/// <summary>
	/// m_StartFinPos is the on-screen rest position captured in Init; m_EndFinPos is the off-screen
	/// slide-in start at x = ±1000, which EndMove reuses as its exit target.
	/// </summary>
	Vector3 m_StartFinPos = new Vector3();
	Vector3 m_EndFinPos = new Vector3();

	public GameObject m_StartIconEffectPre;

	public MultiBattleTextNum m_MultiBattleTextNumPre;
	/// <summary>
	/// Indexed by the banner type passed to CreateMultiBattleTextNum: 0 active skill, 1 buff
	/// support, 2 attack.
	/// </summary>
	public Sprite[] m_MultiBattleTextSprites = new Sprite[3];
	/// <summary>
	/// Indexed by m_PlayerId, so four entries cover players 0..3.
	/// </summary>
	public Sprite[] m_MultiBattleTextNumSprites = new Sprite[4];
	public GameObject m_BoardPosObj;
    /// <summary>
    /// Rest positions of the icons, captured in Start, which StartIconMoveOne slides each icon back
    /// to.
    /// </summary>
    Vector3[] m_IconPos = new Vector3[6];

	/// <summary>
	/// Parts of the sortie bonus effect; set to null when m_AttackCount is zero, and polled by
	/// SortieBonusesEffectWait.
	/// </summary>
	GameObject[] m_SortieBonusesEffect;

	/// <summary>
	/// Boost-ball effect parts per icon slot, filled by GetBoostCardEffect and read by BoostBallUp.
	/// </summary>
	GameObject[][] m_BoostBallEffect = new GameObject[6][];

    void Awake()
	{
		m_Manager = SingletonMonoBehaviour<InGameNetWorkManager>.Instance;
	}
	void Start()
    {
		m_Manager = SingletonMonoBehaviour<InGameNetWorkManager>.Instance;
        for (int i = 0; i < m_Icon.Length; i++)
        {
            m_IconPos[i] = m_Icon[i].transform.localPosition;
        }
    }
	void Update()
	{
		if(m_InitFlag)
		{
			// Destruction ends this player's attack early; the latch in SetCompletion stops this
			// from resending on every frame.
			if (SingletonMonoBehaviour<StageManager>.Instance.IsDestruction()){
				SetCompletion();
			}
			// m_MoveFin turns true once per finished tween. Only the slide-in (m_EndFlag false)
			// snaps to the rest position and starts the icon reveal; EndMove and ActionMove set
			// m_EndFlag, so their landings only release MoveWait.
			if(!m_MoveFin && m_TweenPos.Fin)
			{
				m_MoveFin = true;
				if(!m_EndFlag)
				{
					transform.localPosition = m_StartFinPos;
					StartCoroutine(StartIconMove());
				}
			}
		}
	}

	public void HpNumRefresh(){
	}
	public void UpdateHp(){
	}
	/// <summary>
	/// Starts the slide-in: an even pId enters from x = 1000 and an odd pId from x = -1000, after a
	/// delay of pId * 0.1 s. For example, pId 3 enters from the left after 0.3 s over 0.5 s.
	/// </summary>
	public void Init(int pId, int attackCount, bool isActiveSkill, int enemyIndex, string userId, int photonId)
	{

		m_PlayerId = pId - 1;
		m_AttackCount = attackCount;
		m_ActiveSkill = isActiveSkill;
		m_EnemyIndex = enemyIndex;
		m_UserId = userId;
		m_PhotonId = photonId;
		LHDebug.Log("###### Init  pId "+pId+"attackCount "+attackCount+
		           "  isActiveSkill "+isActiveSkill+
		           " enemyIndex "+enemyIndex+
		           " userId "+userId+
		           " photonId "+photonId);
		if (m_Manager == null)
			LHDebug.Log("###### m_Manager");
		m_InitFlag = true;

		Vector3 initPos = new Vector3(0, 0, 0);
		if(pId % 2 == 0)
			initPos = new Vector3(1000, transform.localPosition.y, transform.localPosition.z);
		else
			initPos = new Vector3(-1000, transform.localPosition.y, transform.localPosition.z);

		m_TweenPos.Init(initPos, transform.localPosition, 0.5f, pId * 0.1f);

		// The position before tweening is taken as the rest spot, and the off-screen start is kept
		// as the exit target.
		m_StartFinPos = transform.localPosition;
		m_EndFinPos = initPos;

		InPreparation();
	}
	/**
	 * 退場動作 
	 */
	public void EndMove()
	{
		// Clearing m_MoveFin makes MoveWait block until the exit tween finishes; m_EndFlag keeps
		// Update from replaying the icon reveal when the panel lands.
		m_MoveFin = false;
		m_EndFlag = true;
		m_TweenPos.Init(transform.localPosition, m_EndFinPos, 0.5f, 0.0f);
	}
	/**
	 * 攻撃動作
	 */
	public void ActionMove(bool isUp)
	{
		// Raising moves the panel 50 units up over 0.1 s. Lowering targets the stored
		// m_StartFinPos instead of subtracting 50, so repeated up and down pairs cannot drift.
		m_MoveFin = false;
		m_EndFlag = true;
		
		Vector3 initPos = new Vector3(0, 0, 0);
		initPos = new Vector3(transform.localPosition.x, transform.localPosition.y + 50, transform.localPosition.z);

		if(isUp)m_TweenPos.Init(transform.localPosition, initPos, 0.1f, 0.0f);
		else m_TweenPos.Init(transform.localPosition, m_StartFinPos, 0.1f, 0.0f);
	}
	/// <summary>
	/// Yields each frame until Update sees the current position tween finish; the caller must clear
	/// m_MoveFin first, as ActionMove and EndMove do.
	/// </summary>
	public IEnumerator MoveWait()
	{
		while (m_MoveFin == false)
		{
			yield return 0;
		}
	}
	/// <summary>
	/// Finishes only after that many attacking icons have completed their slide, so m_AttackCount
	/// must not exceed the number of IsAttack cards.
	/// </summary>
	public IEnumerator StartIconMoveWait()
	{
		while (m_AttackCount > m_StartIconMoveCount)
		{
			yield return 0;
		}
	}

	IEnumerator PhaseAttack()
	{

        yield return null;
	}

    /// <summary>
    /// Fills the icon from the card data. An attacking card also spawns the start effect at the
    /// icon, and a special attacking card additionally gets a boost ball.
    /// </summary>
    void Appearance(int index)
    {
        CharaMaster.Param param = m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[index].CharaParam;
        m_Icon[index].SetParam(param, m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[index], m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[index].IsAttack, true);

        if (m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[index].IsAttack)
        {
            GameObject startEffect = Instantiate(m_StartIconEffectPre) as GameObject;
            startEffect.transform.localPosition = m_Icon[index].transform.position;
            if (m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[index].IsSpecial)
            {
                GetBoostCardEffect(index);
            }
        }
    }

	/// <summary>
	/// Hides all six icons as clear, empty slots until StartIconMove fills them, then marks
	/// PlayerAttack_Start in both the room properties and the auto-play battle state.
	/// </summary>
	void InPreparation()
	{
		for (int i = 0; i < 6; i++)
		{
			// 消さずにおく
			m_Icon[i].SetColor(Color.clear);
			m_Icon[i].SetEmpty();
        }

		// Only the panel of the local user sends the standby skill IDs.
		if (m_UserId == m_Manager.UserId)
		{
			m_Manager.GetMyPlyaerInfo(m_UserId).SendParam_StandbySkillID(SingletonMonoBehaviour<InGameManager>.Instance.m_StandbySkillMan.m_NetWorkSkillData);
		}
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.PlayerAttack_Start, m_UserId);
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.PlayerAttack_Start, m_UserId);
	}
	/// <summary>
	/// Does nothing unless Init received isActiveSkill. Otherwise it shows banner type 0, raises
	/// the panel, runs the skill of card slot 5 and lowers the panel again.
	/// </summary>
	public IEnumerator ActiveSkillAttack()
	{
		if (m_ActiveSkill )
		{
			CreateMultiBattleTextNum(0);
			yield return new WaitForSeconds(1f);

			ActionMove(true);
			yield return StartCoroutine(MoveWait());
			SingletonMonoBehaviour<InGameCardManager>.Instance.isActiveSkill = true;
			yield return StartCoroutine(WaitForSKill(m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[5]));

			ActionMove(false);
			yield return StartCoroutine(MoveWait());
		}
	}

	/// <summary>
	/// Sets the attack multiplier from the attacker count. With at least one attacker it shows
	/// banner type 2, raises the panel and hands the enemy and icons to EffectController. With zero
	/// attackers it ends at once without moving; SetCompletion runs in both cases.
	/// </summary>
	public IEnumerator Attack()
	{
		int sendCount = m_AttackCount;

		float value_multi = BattleLogic.GetNumberBonusCorrectionRate(sendCount);
		// 攻撃に乗算する枚数の攻略ボーナスも設定しておく
		SingletonMonoBehaviour<StandBySkillManager>.Instance.SetMultiATK(value_multi);

		bool is_end = false;
		System.Action<bool> E = delegate(bool f)
		{
			is_end = true;
			m_IsEnemyDead = f;
		};
		LHDebug.Log("########## sendCount " + sendCount);
		if( sendCount > 0)
		{
			CreateMultiBattleTextNum(2);
			yield return new WaitForSeconds(1f);

			ActionMove(true);
			yield return StartCoroutine(MoveWait());
			
			SingletonMonoBehaviour<EffectController>.Instance.MultiAttackPlayer(
				SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[m_EnemyIndex],
				E , m_Icon , m_UserId);
		}
		else
		{
			is_end = true;
		}
		// Polls each frame because the callback E can run on a later frame from effect code; E
		// also records whether the enemy died.
		while (!is_end)
		{
			yield return null;
		}
		if( sendCount > 0 )
		{
			ActionMove(false);
			yield return StartCoroutine(MoveWait());
		}
		SetCompletion();
	}
	
	/// <summary>
	/// Plays the realization effect to its end before starting the skill, then waits for the skill
	/// callback, which also destroys that effect. Extra-type skills whose correction is neither
	/// Defense nor None then animate the buff icon.
	/// </summary>
	IEnumerator WaitForSKill(CardData data)
	{
		
		bool is_end = false;
		System.Action<bool> E = delegate(bool f)
		{
			is_end = true;
			m_IsEnemyDead = f;
			SingletonMonoBehaviour<EffectController>.Instance.RealizationDestroy();
		};
		
		yield return StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.MultiActiveSkillRealization(data));
		
		SingletonMonoBehaviour<SkillManager>.Instance.EntryPoint_ActiveSkill(data, E);
		
		while (!is_end)
		{
			yield return null;
		}
		
		if(data.SkillParam.skillType == SkillMaster.SkillType.Extra &&
		   data.SkillParam.correctionType != SkillMaster.CorrectionType.Defense &&
		   data.SkillParam.correctionType != SkillMaster.CorrectionType.None)
		{
			SingletonMonoBehaviour<InGameManager>.Instance.StandbySkillBufIconAnimation_Multi(data);
		}
	}

	/// <summary>
	/// プレイヤーの終了状態にする
	/// </summary>
	void SetCompletion()
	{
		// Latch so the finish state is sent only once, even though Update and Attack can both call
		// this.
		if (m_AttackEnd)
		{
			return;
		}
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(InGameNetWorkManager.GameState.PlayerAttack_Fin, m_UserId);
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.PlayerAttack_Fin, m_UserId);
		m_AttackEnd = true;
	}

	/// <summary>
	/// Walks the icon slots in order and skips cards that are not special. For each Attack-type
	/// standby skill it bumps the count and waits for its cut-in text. Cards with m_IsMomonga look
	/// up the skill in MomongaSkill_S_Master.
	/// </summary>
	public IEnumerator WaitingStandbySkillAttack()
	{
		for (int i = 0; i < m_Icon.Length; ++i)
		{
			bool is_end = false;
			System.Action E = delegate()
			{
				is_end = true;
			};

			StandBySkillMaster.Type skillType;

			StandBySkillMaster ss_master;
			if (m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[i].IsSpecial == false)
				continue;

			if (m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[i].m_IsMomonga)
				ss_master = SingletonMonoBehaviour<StandBySkillManager>.Instance.MomongaSkill_S_Master;
			else
				ss_master = SingletonMonoBehaviour<StandBySkillManager>.Instance.Master;

			// Indexes sheet 0 directly by StandBySkillId, so the ID must be a valid list index.
			skillType = ss_master.sheets[0].list[m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[i].StandBySkillId].type;
			if (skillType == StandBySkillMaster.Type.Attack)
			{
				m_StandbySkillAttackCount++;
				yield return StartCoroutine(ShowStandbySkill(i, false, E));
				is_end = true;
			}
		}
	}
	
	/// <summary>
	/// Handles special cards whose standby skill is Buff or DeBuff. The first such card shows
	/// banner type 1 and raises the panel once. Each card then lifts its icon, shows its cut-in
	/// text, switches its boost ball to the attack animation and plays the standby effect. The
	/// panel is lowered only if it was raised.
	/// </summary>
	public IEnumerator WaitingStandbySkillSupport()
	{
		bool isCreate = false;
		for (int i = 0; i < m_Icon.Length; ++i)
		{
			bool is_end = false;
			System.Action E = delegate()
			{
				is_end = true;
			};

			if (m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[i].IsSpecial == false)
				continue;

			StandBySkillMaster.Type skillType
				= SingletonMonoBehaviour<StandBySkillManager>.Instance.GetStandbySkillParam(m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[i].StandBySkillId,
				                                                                            m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[i].m_IsMomonga).type;


			bool isBuffSkill = (skillType == StandBySkillMaster.Type.Buff || skillType == StandBySkillMaster.Type.DeBuff);

			if (isBuffSkill)
			{
				if (!isCreate)
				{
					CreateMultiBattleTextNum(1);
					isCreate = true;
					yield return new WaitForSeconds(1f);

					ActionMove(true);
					yield return StartCoroutine(MoveWait());
				}
				StandbySkillIconMove(true, i);
				yield return StartCoroutine(ShowStandbySkill(i, true, E));
				BoostBallUp(i);

				// Temporary anchor that starts the effect at the icon's world position; it is
				// destroyed after the effect coroutine ends.
				GameObject obj_new	= new GameObject();
				obj_new.transform.position = m_Icon[i].gameObject.transform.position;

				yield return StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.EntryPoint_StandbySkill_Multi(i, skillType, obj_new, m_UserId));
				Destroy(obj_new.gameObject);
				is_end = true;
			}
		}
		if (isCreate)
		{
			ActionMove(false);
			yield return StartCoroutine(MoveWait());
		}
	}

	public IEnumerator ShowActiveSkill(int index, System.Action endEvent)
	{
		//カットインの文字
		string skillName = m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[5].SkillParam.name;
		// Each player owns six consecutive labels; player 2, for example, uses labels 12..17, and
		// the active skill takes the first of them.
		int offset = 6 * m_PlayerId;
		UILabel label = SingletonMonoBehaviour<InGameManager>.Instance.m_MultiSkillLabels[offset];
		label.text = skillName;

		yield return StartCoroutine(PlayMotion_StandbySkillText(label, 5, false));
	}

	/// <summary>
	/// Acts only for special cards. A skill ID of 0 or below skips the cut-in but still invokes
	/// endEvent. Otherwise the label at index + 6 * m_PlayerId gets the skill name and its main and
	/// outline colours; for example, player 1 slot 3 uses label 9.
	/// </summary>
	public IEnumerator ShowStandbySkill(int index, bool isBuf, System.Action endEvent)
	{
		if (m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[index].IsSpecial)
		{
			StandBySkillMaster s_master;

			if (m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[index].m_IsMomonga)
				s_master = DataLoader.GetMasterData<MomongaSkill_S_Master>();
			else
				s_master = DataLoader.GetMasterData<StandBySkillMaster>();

			int skillID = m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[index].StandBySkillId;
			if (skillID > 0)
			{
				string name = s_master.sheets[0].list[skillID].name;
				int offset = 6 * m_PlayerId;
				LHDebug.Log("########### ShowStandbySkill offset "+offset+" m_PlayerId "+m_PlayerId);
				UILabel label = SingletonMonoBehaviour<InGameManager>.Instance.m_MultiSkillLabels[index + offset];
				label.text = name;	// カットインに表示されるスキル名
				
				Color col = default(Color);	//主色
				Color colOut = default(Color);	//副色
				SingletonMonoBehaviour<EffectController>.Instance.SkillCharaColor(ref col,ref colOut,s_master, skillID);
				label.color = col;
				label.effectColor = colOut;
				
				yield return StartCoroutine(PlayMotion_StandbySkillText(label, index, isBuf));
			}
			if (endEvent != null)
			{
				endEvent();
			}
		}
	}
	
	/// <summary>
	/// スキルのカットインを出す
	/// </summary>
	/// <returns>The standby skill text.</returns>
	public IEnumerator PlayMotion_StandbySkillText(UILabel label , int index , bool isBuf)
	{
		Vector3[] initPos = new Vector3[]{
			new Vector3(-170, -150, 0),
			new Vector3(-170, -150, 0),
			new Vector3(-170, -150, 0),
			new Vector3(-170, -150, 0),
			new Vector3(-170, -150, 0),
			new Vector3(-170, -150, 0),
		};
		label.gameObject.SetActive(true);
		label.SetAlpha(1.0f);
		
		float time_scale = 4.0f;
		float time_scale2 = 0.0f;
		
		switch(m_PlayerId)
		{
		case 1:
			for(int i = 0 ; i < initPos.Length ; i++)
			{
				initPos[i] += new Vector3(400,0,0);
			}
			break;
		case 2:
			for(int i = 0 ; i < initPos.Length ; i++)
			{
				initPos[i] += new Vector3(0,-300,0);
			}
			break;
		case 3:
			for(int i = 0 ; i < initPos.Length ; i++)
			{
				initPos[i] += new Vector3(400,-300,0);
			}
			break;
		}
		
		
		
		Vector3 pos1 = initPos[index];
		Vector3 pos3 = new Vector3(0, 100, 0);
		label.transform.localPosition	= pos1;
LHDebug.Log("######## label.transform.localPosition "+label.transform.localPosition+" pos1 "+pos1+" pos3 "+pos3);
		if(isBuf)
		{
			// MoveToY runs unawaited alongside the fade; only the fade is waited on before the
			// label is hidden.
			StartCoroutine(ExtendTransform.MoveToY(label.transform, -1, 1.0f * time_scale));
			yield return StartCoroutine(label.FadeOut(1.0f , 1.0f));
		}
		else
		{

			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(label.FadeOut(1.0f * time_scale2 , 1.0f));
		}
		label.gameObject.SetActive(false);
		
		
		
	}
	/// <summary>
	/// 攻撃演出
	/// </summary>
	/// <param name="isUp">If set to <c>true</c> is up.</param>
	public void ActiveSkillIconMove(bool isUp, int index)
	{
		Vector3 initPos = new Vector3(0, 0, 0);

		if (isUp)
		{
			initPos = new Vector3(m_Icon[index].gameObject.transform.localPosition.x,
			                      m_Icon[index].gameObject.transform.localPosition.y + 100,
			                      m_Icon[index].gameObject.transform.localPosition.z);
		}
		else
		{
			initPos = new Vector3(m_Icon[index].gameObject.transform.localPosition.x,
			                      m_Icon[index].gameObject.transform.localPosition.y - 100,
			                      m_Icon[index].gameObject.transform.localPosition.z);
		}
		
		m_Icon[index].gameObject.GetComponent<TweenPos>().Init(transform.localPosition, initPos, 0.1f, 0.0f);
	}
	/// <summary>
	/// 攻撃演出
	/// </summary>
	/// <param name="isUp">If set to <c>true</c> is up.</param>
	public void StandbySkillIconMove(bool isUp, int index)
	{
		Vector3 initPos = new Vector3(0, 0, 0);
		
		if (isUp)
		{
			initPos = new Vector3(m_Icon[index].gameObject.transform.localPosition.x,
			                      m_Icon[index].gameObject.transform.localPosition.y + 50,
			                      m_Icon[index].gameObject.transform.localPosition.z);
		}
		else
		{
			initPos = new Vector3(m_Icon[index].gameObject.transform.localPosition.x,
			                      m_Icon[index].gameObject.transform.localPosition.y - 50,
			                      m_Icon[index].gameObject.transform.localPosition.z);
		}
		LHDebug.Log("####### StandbySkillIconMove "+
		           " From "+m_Icon[index].gameObject.transform.localPosition +
		           " To "+initPos);
		m_Icon[index].gameObject.GetComponent<TweenPos>().Init(m_Icon[index].gameObject.transform.localPosition, initPos, 0.1f, 0.0f);
	}
	/// <summary>
	/// 初撃時の移動エフェクト
	/// </summary>
	/// <returns>The icon move.</returns>
	public IEnumerator StartIconMove()
	{

        for (int i = 0; i < m_Icon.Length; i++)
        {
            StartIconMoveOne(i);
            yield return 0;
            Appearance(i);
		}
		
		SortieBonusesEffect();
	}
	/// <summary>
	/// Places the icon 200 units below its current position and tweens it to the rest position from
	/// Start in 0.2 s. The completion callback counts it only if the card attacks.
	/// </summary>
	public void StartIconMoveOne(int index)
	{
		Vector3 initPos = new Vector3(0, 0, 0);
		initPos = new Vector3(m_Icon[index].gameObject.transform.localPosition.x,
		                      m_Icon[index].gameObject.transform.localPosition.y - 200,
		                      m_Icon[index].gameObject.transform.localPosition.z);

		m_Icon[index].gameObject.GetComponent<TweenPos>().Init(initPos, m_IconPos[index],
		                                                      0.2f, 0.0f, ()=> {
			if(m_Manager.GetMyPlyaerInfo(m_UserId).m_CardDatas[index].IsAttack)
				m_StartIconMoveCount++;
		});
	}

	/// <summary>
	/// Spawns a banner of the given type with the player's number sprite. Players 0 and 1 sit on
	/// the upper row at x = -200 and 200, and players 2 and 3 on the lower row.
	/// </summary>
	void CreateMultiBattleTextNum(int type)
	{
		Vector3[] positions = new Vector3[] {
			new Vector3(-200, -370, 0),
			new Vector3(200, -370, 0),
			new Vector3(-200, -580, 0),
			new Vector3(200, -580, 0),
		};
		MultiBattleTextNum startIcon = (MultiBattleTextNum)Instantiate(m_MultiBattleTextNumPre);
		startIcon.Init(m_MultiBattleTextSprites[type],m_MultiBattleTextNumSprites[m_PlayerId]);
		startIcon.transform.localPosition = positions[m_PlayerId];
	}


	public MultiPlay_PlayerInfo GetPlyaerInfo()
	{
		return m_Manager.GetMyPlyaerInfo(m_UserId);
	}


	/// <summary> 出撃ボーナスエフェクト再生 </summary>
	public void SortieBonusesEffect()
	{
		if( m_AttackCount > 0 )
		{
			// 6枚目以降には意味がないので、必ず +-6 で取れるように
			m_SortieBonusesEffect = SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(
				SingletonMonoBehaviour<EffectController>.Instance.effectList.sortieBonuses[m_AttackCount - 1 + 6],
				gameObject.transform, null);
			for(int i = 0 ; i < m_SortieBonusesEffect.Length ; i ++)
			{
				m_SortieBonusesEffect[i].gameObject.transform.localPosition	+= new Vector3(0,-290,0);
				m_SortieBonusesEffect[i].gameObject.transform.localScale	= new Vector3(1,1,1);
			}
		}
		else
		{
			m_SortieBonusesEffect = null;
		}
	}
	/// <summary> 出撃ボーナスエフェクト再生終了待ち </summary>
	public IEnumerator SortieBonusesEffectWait()
	{
		// Yields until EffectLoader reports the sortie effect parts destroyed.
		while( SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.IsDestroy(m_SortieBonusesEffect) == false )
		{
			yield return null;
		}
	}
	
	


	//=================================================================================================

	
	public void GetBoostCardEffect(int index)
	{
		int ballIndex = 0;
		switch(GetPlyaerInfo().m_CardDatas[index].StandBySkillParam.type)
		{
		case StandBySkillMaster.Type.Attack:		ballIndex = 0; break;
		case StandBySkillMaster.Type.Recovery:		ballIndex = 2; break;
		default:									ballIndex = 1; break;
		}
		CybeVex.CompositeEffect ce = SingletonMonoBehaviour<EffectController>.Instance.effectList.boostBall[ballIndex];
		m_BoostBallEffect[index] = SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call( ce, null);
		for(int i = 0 ; i < m_BoostBallEffect[index].Length ; i ++)
		{
			Animator anim = m_BoostBallEffect[index][i].GetComponent<Animator>();
			if(anim != null)
			{
				anim.Play("BoostCardStay");
				m_BoostBallEffect[index][i].transform.position = m_Icon[index].gameObject.transform.localPosition;
				m_BoostBallEffect[index][i].transform.parent = m_Icon[index].gameObject.transform;
			}
		}
	}

	/// <summary>
	/// Needs GetBoostCardEffect to have run for this index, because an unfilled slot is null;
	/// individual parts that were destroyed are skipped.
	/// </summary>
	public void BoostBallUp(int index)
	{
		for(int i = 0 ; i < m_BoostBallEffect[index].Length ; i ++)
		{
			if(m_BoostBallEffect[index][i] != null)
			{
				Animator anim = m_BoostBallEffect[index][i].GetComponent<Animator>();
				if(anim != null)
				{
					anim.Play("BoostCardAtkMulti");
				}
			}
		}
	}
}
