/*
 * Holds one enemy's battle state: HP, the countdown until it acts, base stats, the chosen skill
 * and a network snapshot. The constructor stores master and routine data, optionally instantiates
 * the sprite, and calls Init. Init sets the starting countdown, picks the first skill through
 * InitSkill and creates the four correction objects that GetATK, GetSkillPower and GetDefense run
 * the base stats through on every call. ReceiveDamage commits the new HP to afterHp and the
 * network data without touching curHp. ReduceHp and RecoverHp then tween the displayed curHp
 * toward a target, and CheckAttack decrements the countdown each round and resets it on zero.
 */
using UnityEngine;
using static DungeonNetWork;
using DebugMethods;
using System.Collections.Generic;

public class EnemyData {
   /// <summary>
   /// Compared against a fresh UserRandom.value in InitSkill; while paralyzed, a draw below this
   /// sets skill ID 0 for the next action.
   /// </summary>
   public const float PROBABILITY_PARARYZE_NOACTION = 0.5f;
   /// <summary>
   /// Without a routine, InitSkill tests skill 3, then 2, then 1, with a new draw each time. For an
   /// enemy with all three, skill 3 gets 0.1 and skill 2 gets 0.9 × 0.5 = 0.45. Skill 1 takes any
   /// draw below 1.0 of the rest.
   /// </summary>
   public const float PROBABILITY_ENEMY_SKILL3 = 0.1f  ; // [条件] スキル3を持つこと
   public const float PROBABILITY_ENEMY_SKILL2 = 0.5f  ; // [条件] スキル2を持つこと
   public const float PROBABILITY_ENEMY_SKILL1 = 1.0f; // [条件] スキル1を持つこと

   /// <summary>
   /// Passed to ReceiveDamage, where it picks which invalidation counter can zero the damage and
   /// which damagedInfo flag is set.
   /// </summary>
   public enum DamageType : int {
      Player_NormalAtttack = 0,
      Player_StandbySKillAtttack,
      Player_ActiveSkillAtttack,
      Other,
   }

   /// <summary>
   /// Selects which leader-skill attack correction GetATK applies before the shared corrections.
   /// </summary>
   public enum GetTiming : int {
      ON_NORMAL_ATTACK = 0,
      ON_SKILL_ATTACK,
      OTHER,
   }

   /// <summary>
   /// Record of what hit this enemy. ReceiveDamage sets the attack flags only when the final damage
   /// is positive, and Reset clears every flag and empties the list.
   /// </summary>
   public class DamagedInfo {
      public enum Element : int {
         None = 0,
         Fire,
         Water,
         Wood,
         Light,
         Dark,
         Max,
      }

      /// <summary>
      /// Pairs a damage type with an element taken from one of three different master enums. Which
      /// enum depends on the constructor used.
      /// </summary>
      public class DamagedData {
         public enum DamageType : int {
            NormalAttack,
            ActiveSkillAttack,
            StandbySkillAttack,
            Other,
         }

         public DamagedData(DamageType type, SkillMaster.Element element) {
            this.type = type;
            this.element = element;
         }

         public DamagedData(DamageType type, StandBySkillMaster.Element element) {
            this.type = type;
            this.element = element;
         }
         
         public DamagedData(DamageType type, CharaMaster.Element element) {
            this.type = type;
            this.element = element;
         }

         public DamageType type { get; private set; }

         /// <summary>
         /// Holds the boxed enum value from whichever constructor ran, so readers must test its
         /// runtime type before casting it back.
         /// </summary>
         public System.Object element { get; private set; }
      }

      public bool isDamaged_Attack;
      public bool isDamaged_NormalAttack;
      public bool isDamaged_ActiveSkillAttack;
      public bool isDamaged_StandbySkillAttack;
      public bool isDamagedElementNotWeak;
      /// <summary>
      /// One slot per Element value below Max. Reset and the constructor clear them.
      /// </summary>
      private bool[] isDamagedElement;
      public List<DamagedData> list = new List<DamagedData>();

      public DamagedInfo() {
         // GetHashCode on an int-backed enum returns its integer value, so the array gets Max = 6
         // slots, None through Dark.
         isDamagedElement = new bool[Element.Max.GetHashCode()];
         for(int i = 0;i < isDamagedElement.Length;i++) {
            isDamagedElement[i] = false;
         }
      }

      public void Register(DamagedData data) {
         list.Add(data);
      }

      public void Reset() {
         isDamaged_Attack = false;
         isDamaged_NormalAttack = false;
         isDamaged_ActiveSkillAttack = false;
         isDamaged_StandbySkillAttack = false;
         isDamagedElementNotWeak = false;
         for(int i = 0;i < isDamagedElement.Length;i++) {
            isDamagedElement[i] = false;
         }
         list.Clear();
      }
   }

   public class CounterAttackInfo {
      public bool isAttack;

      public CounterAttackInfo() {
         
      }

      public void Reset() {
         isAttack = false;
      }
   }

   public EnemySprite obj; // 敵本体の3Dモデル
   /// <summary>
   /// Skill chosen by InitSkill. 0 is written when paralysis skips the action, and the value is
   /// left unchanged when no branch in InitSkill matches.
   /// </summary>
   int _curSkillID;

   /// <summary>
   /// Slot order of this enemy. It labels debug viewer entries and staggers the turn-board
   /// animation by index × 0.08 s in CheckAttack.
   /// </summary>
   public int index = -1;

   public DamagedInfo damagedInfo = new DamagedInfo();
   public CounterAttackInfo counterAttackInfo = new CounterAttackInfo();

   /// <summary>
   /// Holds the countdown read by GetTurn and written by SetTurn, AddTurn, DecTurn's callback and
   /// Resume_SetTurn.
   /// </summary>
   private class Turn {
      public int turn;
   }


   EnemySkillManager.SkillExecutionData _e_data;

   bool _isAlive;

   /// <summary>
   /// Snapshot of HP, skill ID, state and alive flag. Init, InitSkill and ReceiveDamage keep it in
   /// step with the local fields.
   /// </summary>
   private NetWorkEnemyData m_NetWorkEnemyData = new NetWorkEnemyData();
   /// <summary>
   /// Turn interval from the constructor. Init may start the countdown at it, and CheckAttack
   /// resets the countdown to it after each attack.
   /// </summary>
   private int m_Trun = 1;
   private Turn _turn = new Turn();

   public int maxHp; // 最大HP
   /// <summary>
   /// GetATK applies corrections to this on every call. Network_SetBaseATK and Debug_SetBaseATK
   /// overwrite it.
   /// </summary>
   int base_atk; //★★★★★★★★★★★★★★★☆スキル補正込みの攻撃力ではない
   int base_skillPower; // スキル威力
   /// <summary>
   /// Raw defense. The defense property getter and GetDefense return the corrected value instead.
   /// </summary>
   int defense_;
   public LeaderSkillCorrectionParam leaderSkillCorrectionParam;
   public EnemySkillCorrectionParam enemySkillCorrectionParam;
   public ActiveSkillCorrectionParam activeSkillCorrectionParam;
   public StandbySkillCorrectionParam standbySkillCorrectionParam;
   /// <summary>
   /// Displayed HP that ReduceHp and RecoverHp tween. afterHp holds the HP ReceiveDamage already
   /// committed, so the two differ while a tween runs.
   /// </summary>
   int _curHp;
   public int afterHp;
   /// <summary>
   /// Duration in seconds of the HP bar tween used by ReduceHp and RecoverHp.
   /// </summary>
   float changeHpTime = 0.3f;

   TweenData tweenData;

   /// <summary>
   /// マスターデータ
   /// </summary>
   public int enemyId;
   public int enemyLv;
   public int enemyPos;

   // Server系初期化用----
   //敵の攻撃ルーチン---
   public DungeonNetWork.DungeonDATA.EnemyMasterDATA m_EnemyMasterDATA = new DungeonNetWork.DungeonDATA.EnemyMasterDATA();
   public DungeonNetWork.DungeonDATA.EnemyRoutineMasterDATA m_EnemyRoutineMasterDATA = new DungeonNetWork.DungeonDATA.EnemyRoutineMasterDATA();
   /// <summary>
   /// Cursor into the routine's m_Turn array for the next skill. InitSkill advances it and wraps it
   /// to 0.
   /// </summary>
   int m_RoutineTrunCount;

   /// <summary>
   /// アイテム用
   /// </summary>
   int m_DropItemType;
   int m_DropMoney;
   int m_DropMoneyMust;

   /// <summary>
   /// Stats are assigned before Init because Init reads maxHp and m_Trun and may overwrite maxHp in
   /// the tutorial. defense goes through the property setter, so it lands in defense_ uncorrected.
   /// </summary>
   public EnemyData(EnemySprite baseEnemy, int enemyId, int enemyLv, int enemyPos, int index, int dropItem, int dropMoney, int dropMoneyMust, int hp, int atk, int sp, int def, int turn, DungeonNetWork.DungeonDATA.EnemyMasterDATA enemyMasterDATA, DungeonNetWork.DungeonDATA.EnemyRoutineMasterDATA routineMasterDATA , bool isInstantiate = true) {
      m_EnemyMasterDATA = enemyMasterDATA;
      m_EnemyRoutineMasterDATA = routineMasterDATA;
      this.index = index;
      this.enemyId = enemyId;
      this.enemyLv = enemyLv;
      this.enemyPos = enemyPos;
      charaMaster = DataLoader.GetMasterData<CharaMaster>();
      unitTexName = m_EnemyMasterDATA.m_UnitTexName;
      // With isInstantiate false, obj stays null. statusAilement then logs an error and returns
      // null, so InitSkill skips the paralysis check and Init skips icon clearing and resume
      // restore.
      if(isInstantiate) {
         obj = Object.Instantiate(baseEnemy) as EnemySprite;
         obj.SetData(this, m_EnemyMasterDATA.m_UnitTexName);
      }

      m_DropItemType = dropItem;
      m_DropMoney = dropMoney;
      m_DropMoneyMust = dropMoneyMust;
      maxHp = hp;
      m_Trun = turn;
      curHp = afterHp = maxHp;
      base_atk = atk;
      base_skillPower = sp;
      defense = def;
      Init();

      // InitSkill inside Init already read entry 0 and advanced the cursor to 1. Resetting it here
      // makes the next InitSkill call pick entry 0 again.
      m_RoutineTrunCount = 0;
   }

   public Transform transform {
      get {
         return obj.transform;
      }
   }

   /// <summary>
   /// True when the countdown reads 1, one decrement from the zero at which CheckAttack reports an
   /// attack.
   /// </summary>
   public bool isAttack {
      get {
         return GetTurn() == 1;
      }
   }

   /// <summary>
   /// アクティブスキル無効が有効かどうか
   /// </summary>
   public bool IsInvalidActiveSkill() {
      // ReceiveDamage uses this to zero the damage of active-skill attacks.
      return e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.INVALID_ACTIVESKILL);
   }
   
   /// <summary>
   /// スタンバイスキル無効が有効かどうか
   /// </summary>
   public bool IsInvalidStandbySkill() {
      return e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.INVALID_STANDBYSKILL);
   }

   /// <summary>
   /// Creates the ailment object on first access and stores it on the sprite, so it lives as long
   /// as obj. Without obj it logs an error and returns null.
   /// </summary>
   public EnemyStatusAilement statusAilement {
      get {
         if(obj == null) {
            Debug.LogError("obj null");
            return null;
         }
         if(obj.statusAilement == null) {
            obj.statusAilement = new EnemyStatusAilement(this);
         } else {
         }

         return obj.statusAilement;
      }
   }
   
   /// <summary>
   /// An element changed by an enemy skill overrides the master element. DefenseCorrectionElement
   /// and AttackCorrectionElement compare against the master value directly, not this result.
   /// </summary>
   public EnemyMaster.Element GetElement() {
      if(e_data.isElementChanged) {
         return e_data.anotherElement;
      }
      return (EnemyMaster.Element)m_EnemyMasterDATA.m_Element;
   }
   public EnemyMaster.Type GetEnemyType() {
      return (EnemyMaster.Type)m_EnemyMasterDATA.m_Type;
   }

   public EnemyMaster.Tribe GetEnemyTribe() {
      return (EnemyMaster.Tribe)m_EnemyMasterDATA.m_Tribe;
   }


   /// <summary>
   /// Loaded once per instance in the constructor.
   /// </summary>
   public CharaMaster charaMaster {
      get; 
      private set; 
   }

   /// <summary>
   /// 敵のユニットテクスチャを外で使う用
   /// </summary>
   public string unitTexName {
      get;
      private set;
   }

   /// <summary>
   /// スキルを初期化するメソッド
   /// *****適当に攻撃をしないようにする*****
   /// </summary>
   public void InitSkill() {
      //ルーチンIDがあったら
      if(m_EnemyRoutineMasterDATA != null){
         LHDebug.LogWarning ("##### InitSkill m_RoutineIds["+m_RoutineTrunCount+"] = "+ m_EnemyRoutineMasterDATA.m_Turn [m_RoutineTrunCount]);

         //敵がマヒ中ならスキルによらず確率で攻撃をやめる
         if(statusAilement != null && statusAilement.IsAilement(EnemyStatusAilement.STATUS.PARALYZE) && UserRandom.value < PROBABILITY_PARARYZE_NOACTION) {
            // A paralysis skip leaves the routine cursor where it is, so the skipped entry is used
            // on the next call.
            curSkillID = 0;
         } else {
            // Takes the entry at the cursor, then advances. The cursor wraps after index 9 or when
            // the next entry is negative, so a routine starting [5, 7, -1] yields 5, 7, 5, 7.
            curSkillID = m_EnemyRoutineMasterDATA.m_Turn[m_RoutineTrunCount];
            //カウントを進める
            m_RoutineTrunCount++;

            //１０ターンに一周
            if(m_RoutineTrunCount > 9 || m_EnemyRoutineMasterDATA.m_Turn [m_RoutineTrunCount] < 0) {
               m_RoutineTrunCount = 0;
            }
         }
      }
      //ルーチンが無かったら
      else {
         //敵がマヒ中ならスキルによらず確率で攻撃をやめる
         if(statusAilement != null && statusAilement.IsAilement(EnemyStatusAilement.STATUS.PARALYZE) && UserRandom.value < PROBABILITY_PARARYZE_NOACTION) {
            curSkillID = 0;
         } else if(m_EnemyMasterDATA.m_SkillId_3 != 0 && UserRandom.value < PROBABILITY_ENEMY_SKILL3) {
            curSkillID = m_EnemyMasterDATA.m_SkillId_3;
         } else if(m_EnemyMasterDATA.m_SkillId_2 != 0 && UserRandom.value < PROBABILITY_ENEMY_SKILL2) {
            curSkillID = m_EnemyMasterDATA.m_SkillId_2;
         } else if(m_EnemyMasterDATA.m_SkillId_1 != 0 && UserRandom.value < PROBABILITY_ENEMY_SKILL1) {
            curSkillID = m_EnemyMasterDATA.m_SkillId_1;
         }
      }

      // Mirrors the chosen skill into the network snapshot on every call, including paralysis
      // skips.
      m_NetWorkEnemyData.m_SkillId = curSkillID;
   }

   public int curSkillID {
      get {
         return _curSkillID;
      }
      set {
         _curSkillID = value;
      }
   }

   /// <summary>
   /// Created on first access, so the getter always returns a non-null instance bound to this
   /// enemy.
   /// </summary>
   public EnemySkillManager.SkillExecutionData e_data {
      get {
         if(_e_data == null) {
            _e_data = new EnemySkillManager.SkillExecutionData(this);
         }
         return _e_data;
      }
      private set {
         _e_data = value;
      }
   }

   public bool isAlive {
      get {
         // With the isCheckEnemySkill debug setting on, every read reports alive, whatever was
         // stored.
         if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckEnemySkill) {
            return true;
         }
         return _isAlive;
      }
      set {
         _isAlive = value;
      }
   }

   /// <summary>
   /// The decrement runs inside the turn-board animation callback after waitTime, not on this call.
   /// It returns with no change when the freeze debug setting is on or obj is null.
   /// </summary>
   public void DecTurn(int dec = 1, float waitTime = 0.0f) {
      if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isFreezeEnemyTurn) {
         return;
      }
      if(obj == null) {
         return;
      }
      obj.PlayAnimator_TurnBoard(
         waitTime,
         0.25f,
         () => {
            // isFixNumber is raised around the SetTurn call and lowered before the countdown
            // coroutine starts on the turn counter.
            obj.enemyTurnCount.isFixNumber = true;
            SetTurn(GetTurn() - dec,false);
         },
         () => {
            obj.enemyTurnCount.isFixNumber = false;
            obj.enemyTurnCount.StartCoroutine(obj.enemyTurnCount.PlayCountDown(0.15f));
         }
      );
   }

   /// <summary>
   /// Changes the countdown directly with no animation, unlike DecTurn.
   /// </summary>
   public void AddTurn(int add = 1, bool refresh = true) {
      _turn.turn += add;
   }

   public void SetTurn(int turn, bool refresh = true) {
      _turn.turn = turn;
   }

   /// <summary>
   /// レジューム
   /// </summary>
   public void Resume_SetHP(int hp) {
      _curHp = afterHp = hp;
      if(curHp == 0) {
         isAlive = false;
      }
   }

   public void Debug_SetHP(int hp) {
   }
   /// <summary>
   /// レジューム
   /// </summary>
   public void Resume_SetTurn(int turn) {
      _turn.turn = turn;
   }

   public int GetTurn() {
      return _turn.turn;
   }

   public int GetBaseATK() {
      return base_atk;
   }

   /// <summary>
   /// Multiplies base_atk by the standby attack multiplier. It then applies the timing-specific
   /// leader correction, the enemy-skill self-attack correction and the general leader attack
   /// correction, and floors the result. For example, base_atk 100 with a standby multiplier of 1.5
   /// is 150 before the later corrections. An unknown timing logs an error and is treated like
   /// OTHER.
   /// </summary>
   public int GetATK(GetTiming timing) {
      float a = base_atk * standbySkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack);
      switch(timing) {
      case GetTiming.ON_NORMAL_ATTACK:
         a = leaderSkillCorrectionParam.Correction_Float(a, LeaderSkillCorrectionParamBase.ParamType.Attack_Normal);
         break;
      case GetTiming.ON_SKILL_ATTACK:
         a = leaderSkillCorrectionParam.Correction_Float(a, LeaderSkillCorrectionParamBase.ParamType.Attack_Skill);
         break;
      case GetTiming.OTHER:
         break;
      default:
         Debug.LogError("不正なtiming: timing = " + timing);
         break;
      }
      a = enemySkillCorrectionParam.Correction(EnemySkillCorrectionParam.Param.ATTACK_SELF, a, null);
      a = leaderSkillCorrectionParam.Correction_Int(a, LeaderSkillCorrectionParamBase.ParamType.Attack);
      return UnityEngine.Mathf.FloorToInt(a);
   }
   public void SetBaseSkillPower(int skillPower) {
      base_skillPower = skillPower;
   }

   /// <summary>
   /// Records the before and after values in the debug viewer. The leader
   /// Skill_CorrectionSkillPower correction is applied to the standby multiplier only when that
   /// multiplier is not exactly 1.0.
   /// </summary>
   public int GetSkillPower() {
      DebugMethods.ValueChangeViewerManager.GUIInfo guiInfo = new DebugMethods.ValueChangeViewerManager.GUIInfo("property skillPower", new string[]{GetType().ToString(), "Enemy" + index});
      DebugMethods.ValueChangeViewerManager.Add(base_skillPower, DebugMethods.ValueChangeViewerManager.ValueType.Before, guiInfo);

      int basePower = base_skillPower;
      
      float standByCorrection = standbySkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.SkillPower);
      bool isCalcedStandBy = (standByCorrection != 1.0f);
      if(isCalcedStandBy) {
         standByCorrection = leaderSkillCorrectionParam.Correction_Float(standByCorrection, LeaderSkillCorrectionParamBase.ParamType.Skill_CorrectionSkillPower);
      }
      
      // With a standby multiplier of 1.0 the leader step is skipped, so base 200 stays 200 here
      // before the enemy-skill and leader SkillPower corrections.
      float mixPower = basePower * standByCorrection;
      
      mixPower = enemySkillCorrectionParam.Correction(EnemySkillCorrectionParam.Param.SKILLPOWER_SELF, mixPower, null);
      mixPower = leaderSkillCorrectionParam.Correction_Int(mixPower, LeaderSkillCorrectionParamBase.ParamType.SkillPower);
      
      DebugMethods.ValueChangeViewerManager.Add(mixPower, DebugMethods.ValueChangeViewerManager.ValueType.After, guiInfo);
      
      return Mathf.FloorToInt(mixPower);
      
   }

   /// <summary>
   /// レジューム
   /// </summary>
   // 補正後のskillPower ( GetSkillPower() )
   public int GetRawSkillPower() {
      return base_skillPower;
   }



   /// <summary>
   /// The getter returns the corrected value and the setter writes the raw field. Assigning defense
   /// = defense would therefore store the corrections into defense_.
   /// </summary>
   public int defense {
      get {
         return GetDefense();
      }
      set {
         defense_ = value;
      }
   }

   public int GetRawDefense() {
      return defense_;
   }

   /// <summary>
   /// defense_を参照、代入しないこと。これで取得を
   /// 補正値を掛けたdefenseを取得
   /// </summary>
   public int GetDefense() {
      int defaultValue = defense_;
      DebugMethods.ValueChangeViewerManager.GUIInfo guiInfo = new DebugMethods.ValueChangeViewerManager.GUIInfo("GetDefense", new string[]{GetType().ToString(), "Enemy" + index});
      DebugMethods.ValueChangeViewerManager.Add(defaultValue, DebugMethods.ValueChangeViewerManager.ValueType.Before, guiInfo);

      float mixDefense;
      float standByCorrection = standbySkillCorrectionParam.GetDEF();
      float activeCorrection = activeSkillCorrectionParam.GetDEF();

      //先ずはスキルの部分からで。
      standByCorrection = leaderSkillCorrectionParam.Correction_Float(standByCorrection, LeaderSkillCorrectionParamBase.ParamType.Skill_CorrectionDefense);
      activeCorrection = leaderSkillCorrectionParam.Correction_Float(activeCorrection, LeaderSkillCorrectionParamBase.ParamType.Skill_CorrectionDefense);

      mixDefense = defaultValue * standByCorrection * activeCorrection;
      mixDefense = enemySkillCorrectionParam.Correction(EnemySkillCorrectionParam.Param.DEFENSE_SELF, mixDefense, null);
      mixDefense = leaderSkillCorrectionParam.Correction_Int(mixDefense, LeaderSkillCorrectionParamBase.ParamType.Defense);
      
      DebugMethods.ValueChangeViewerManager.Add(mixDefense, DebugMethods.ValueChangeViewerManager.ValueType.After, guiInfo);

      return Mathf.FloorToInt(mixDefense);
   }

   public int curHp {
      get {
         return _curHp;
      }
      set {
         // Under the isInfiniteEnemyHP debug setting, decreases are dropped while increases still
         // apply. This also blocks the downward steps of the HP tweens.
         if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isInfiniteEnemyHP && value < _curHp) {
            return;
         }
         _curHp = value;
      }
   }

   public float HpRate {
      get {
         // Uses the displayed curHp, so it lags afterHp during a tween. The float division gives
         // NaN or infinity when maxHp is 0.
         return (float)curHp / (float)maxHp;
      }
   }

   public Vector3 TargetPos {
      get {
         // A point half the renderer's bounds height above the render transform, in world space.
         // LocalTargetPos is the same offset without the position.
         return (obj.render.transform.position + (Vector3.up * obj.render.bounds.size.y * 0.5f));
      }
   }

   public Vector3 LocalTargetPos {
      get {
         return (Vector3.up * obj.render.bounds.size.y * 0.5f);
      }
   }

   public NetWorkEnemyData NetWorkEnemyData {
      get {
         return m_NetWorkEnemyData;
      }
      private set {
         m_NetWorkEnemyData = value;
      }
   }

   public int DropItemType {
      get {
         return m_DropItemType;
      }
      private set {
         m_DropItemType = value;
      }
   }
   public int DropMoney {
      get {
         return m_DropMoney;
      }
      private set {
         m_DropMoney = value;
      }
   }
   public int DropMoneyMust {
      get {
         return m_DropMoneyMust;
      }
      private set {
         m_DropMoneyMust = value;
      }
   }

   public int Trun {
      get {
         return m_Trun;
      }
   }

   /// <summary>
   /// Uses src.obj as the template, so a new sprite is instantiated. It passes raw stats, so
   /// corrections are not applied twice. Init runs again, giving the clone a fresh countdown,
   /// skill, correction objects and full HP.
   /// </summary>
   public static EnemyData CreateClone(EnemyData src) {
      return new EnemyData(src.obj, src.enemyId, src.enemyLv, src.enemyPos, src.index, src.DropItemType, src.DropMoney, src.DropMoneyMust, src.maxHp, src.GetBaseATK(), src.GetRawSkillPower(), src.GetRawDefense(), src.m_Trun, src.m_EnemyMasterDATA, src.m_EnemyRoutineMasterDATA);
   }

   /// <summary>
   /// Order matters. The countdown is set before InitSkill, the correction objects are created
   /// after it, and resume restore runs last so it overrides these defaults.
   /// </summary>
   void Init() {


      isAlive = true;

      if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial) {
         int tutorialHp = SingletonMonoBehaviour<InGameTutorialManager>.Instance.SetEnemyData();
         // The tutorial HP replaces maxHp, curHp and afterHp only when it is positive.
         if(tutorialHp > 0) {
            curHp = afterHp = maxHp = tutorialHp;
         }
      }
      // Priority for the starting countdown: multiplayer uses m_Trun, then the tutorial value,
      // then 1 under the skill-check debug setting, then m_Trun when a routine exists. Otherwise a
      // random value from UserRandom.Range.
      if(InGameNetWorkManager.IsMulti()) {
         SetTurn(m_Trun);
      } else if(SingletonMonoBehaviour<InGameTutorialManager>.Instance.isTutorial) {
            SetTurn(SingletonMonoBehaviour<InGameTutorialManager>.Instance.GetEnemyTurn());
      } else if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckEnemySkill) {
            SetTurn(1);
      } else if(m_EnemyRoutineMasterDATA != null) {
            SetTurn(m_Trun);
      } else {
         SetTurn(UserRandom.Range(1,m_Trun+1));
      }
      InitSkill();

      m_NetWorkEnemyData.m_Hp = maxHp;
      m_NetWorkEnemyData.m_SkillId = curSkillID;
      m_NetWorkEnemyData.m_State = 0;
      m_NetWorkEnemyData.m_IsAlive = true;

      leaderSkillCorrectionParam = new LeaderSkillCorrectionParam(this);
      standbySkillCorrectionParam = new StandbySkillCorrectionParam(this);
      enemySkillCorrectionParam = new EnemySkillCorrectionParam(this);
      activeSkillCorrectionParam = new ActiveSkillCorrectionParam(this);

      if(obj != null) {
         obj.ClearStateIcons();
         
         if(ResumeDataManager.isResume && ResumeDataManager.isOverwriteEnemyStatus) {
            ResumeDataManager.ResumeRestoreManager.RestoreEnemyData(this);
         }
      }
   }

   /// <summary>
   /// Returns the new committed HP and reports the final damage through damage_result. Negative
   /// damage_result means a heal. Only afterHp and the network HP change here; callers use ReduceHp
   /// or RecoverHp for the visible change.
   /// </summary>
   public int ReceiveDamage(int damage_base, out int damage_result, bool overKillFlag, DamageType damageType) {
      int id_nowAtk = SingletonMonoBehaviour<BattleLogic>.Instance.id_NowAttacker;
      // The attacker's card supplies the element used as the condition for the enemy-skill damage
      // correction below.
      CardData nowAtk_cardData = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(id_nowAtk);

      int damage = damage_base;
      
      DebugMethods.ValueChangeViewerManager.GUIInfo guiInfo = new DebugMethods.ValueChangeViewerManager.GUIInfo("ReceiveDamage", new string[]{GetType().ToString(), "Enemy" + index});
      DebugMethods.ValueChangeViewerManager.Add(damage, DebugMethods.ValueChangeViewerManager.ValueType.Before, guiInfo);

      //スタンバイ、アクティブの無効チェックを行う
      switch (damageType)
      {
         case DamageType.Player_NormalAtttack:
            break;

         case DamageType.Player_StandbySKillAtttack:
            if(IsInvalidStandbySkill()) 
            {
               damage = 0;
            }
            break;

         case DamageType.Player_ActiveSkillAtttack:
            if(IsInvalidActiveSkill()) 
            {
               damage = 0;
            }
            break;

         case DamageType.Other:
            break;

         default:
            Debug.LogError("不正なdamageType : damageType = " + damageType);
            break;
      }

      EnemySkillCorrectionParam.CorrectionData.ConditionData conditionData = new EnemySkillCorrectionParam.CorrectionData.ConditionData();
      conditionData.element = EnemySkillManager.ConvertElement(nowAtk_cardData.GetCharacterElement());
      // Runs after the invalidation check, so damage zeroed there stays 0 unless this correction
      // changes it.
      damage = Mathf.FloorToInt(enemySkillCorrectionParam.Correction(EnemySkillCorrectionParam.Param.DAMAGE_SELF, damage, conditionData));

      // Only one of these counters is consulted, and LOWDAMAGE_ZERO wins when both are active.
      // With HIGEDAMAGE_RECOVERY and a threshold of 1000, a 1200 hit becomes −1200 and heals.
      if(e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.LOWDAMAGE_ZERO)) {
         if(damage <= e_data.value_ZeroDamage) {
            damage = 0;
         }
      } else if(e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.HIGEDAMAGE_RECOVERY)) {
         if(damage >= e_data.value_OverDamageRecovery) {
            damage = -damage;
         }
      }

      // Negative damage heals up to maxHp. For example, afterHp 300, maxHp 500 and damage −1200
      // clamp to 500.
      int _afterHp = Mathf.Clamp(afterHp - damage, 0, maxHp);

      //HPが１残りのカウンターは小ダメージ、残り全部で死ぬ
      if(damage > 0 && e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.MINHP_1) && _afterHp == 0) {
         damage = afterHp - 1;
         _afterHp = 1;
      }

      //全ダメージ数の記録
      SingletonMonoBehaviour<EffectController>.Instance.TotalDamage_CurTurn += damage;

      //キャラの総ダメージ：WAVEごと
      if( damage > 0 )
      {
         KpiWave.AddEnemyDamage( damage );
      }

      if(damage > 0) 
      {
         damagedInfo.isDamaged_Attack = true;
         switch(damageType) 
         {
            case DamageType.Player_NormalAtttack:
               damagedInfo.isDamaged_NormalAttack = true;
               break;

            case DamageType.Player_ActiveSkillAtttack:
               damagedInfo.isDamaged_ActiveSkillAttack = true;
               break;

            case DamageType.Player_StandbySKillAtttack:
               damagedInfo.isDamaged_StandbySkillAttack = true;
               break;
         }
      }

      // Called on any hit that reaches 0 HP, even when the overkill path below leaves the enemy
      // alive.
      if(_afterHp == 0) {
         SingletonMonoBehaviour<DeckData>.Instance.OnEnemyKill();
      }

      // Without overKillFlag a zero-HP enemy dies at once. With it, only a non-last enemy dies
      // unconditionally.
      if(!overKillFlag) { 
         if(_afterHp == 0) 
         {
            isAlive = false;
            SingletonMonoBehaviour<EffectController>.Instance.EnemyDead = true;
            m_NetWorkEnemyData.m_IsAlive = isAlive;
         }
      }
      else       // オーバーキルを行う設定等の場合(パーティユニットがid_NowAttackerと一致して、アクティブスキル・スタンバイバフ以外の攻撃が呼ばれるとき)
      {
         if( _afterHp == 0 ) 
         {
            // 最後の敵じゃなかったら、そのまま撃破
            if( !SingletonMonoBehaviour<StageManager>.Instance.IsLastEenmy() )
            {
               isAlive = false;
               SingletonMonoBehaviour<EffectController>.Instance.EnemyDead = true;
               m_NetWorkEnemyData.m_IsAlive = isAlive;
            }
            else{
               // On the last enemy, death needs the current attacker to be the deck's last attack
               // unit and either not special or its standby skill type not Attack. This branch
               // never sets EffectController.EnemyDead.
               bool isAttackFlag      = false;  //攻撃できるかのFlag
               if(InGameNetWorkManager.IsMulti()) 
               {
                  int id = SingletonMonoBehaviour<BattleLogic>.Instance.id_NowAttacker;
                  if(id == SingletonMonoBehaviour<DeckData>.Instance.LastAttackUnitId) 
                  {
                     nowAtk_cardData = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameManager>.Instance.AttackUser).m_CardDatas[id];
                     if(!nowAtk_cardData.IsSpecial ||  (nowAtk_cardData.IsSpecial &&  nowAtk_cardData.StandBySkillParam.type != StandBySkillMaster.Type.Attack)) 
                     {
                        isAttackFlag = true;
                     }
                  }
               }
               else
               {
                  int id = SingletonMonoBehaviour<BattleLogic>.Instance.id_NowAttacker;
                  if(id == SingletonMonoBehaviour<DeckData>.Instance.LastAttackUnitId) 
                  {
                     nowAtk_cardData = SingletonMonoBehaviour<InGameCardManager>.Instance.SkillIcon[id].GetCardData();
                     if(!nowAtk_cardData.IsSpecial ||  (nowAtk_cardData.IsSpecial &&  nowAtk_cardData.StandBySkillParam.type != StandBySkillMaster.Type.Attack)) 
                     {
                        isAttackFlag = true;
                     }
                  }
               }
               if( isAttackFlag )
               {
                  isAlive = false;
                  m_NetWorkEnemyData.m_IsAlive = isAlive;
               }
            }
         }
      }
      // Written even when the overkill path leaves the enemy alive at 0 HP.
      afterHp = _afterHp;
      m_NetWorkEnemyData.m_Hp = _afterHp;

      if(e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.HIGEDAMAGE_RECOVERY)) {
         // A second recovery rule based on the uncorrected damage_base: if it meets both the
         // threshold and maxHp, HP is restored to full. The return value is still _afterHp, so it
         // can differ from afterHp.
         if (damage_base >= e_data.value_OverDamageRecovery && damage_base >= maxHp) {
            afterHp = maxHp;
            m_NetWorkEnemyData.m_Hp = maxHp;
         }
      }
      damage_result = damage;
      DebugMethods.ValueChangeViewerManager.Add(damage_result, DebugMethods.ValueChangeViewerManager.ValueType.After, guiInfo);
      return _afterHp;
   }

   //もともとのDecTurn()から移転
   public bool CheckAttack() {
      bool onMyAttack = false;
      if(!isAlive) {
         return false;
      }

      if(e_data == null) {
         return false;
      }

      //スキルによる行動なし（こおり状態）の判定
      if(e_data.IsCounterActive(EnemySkillManager.SkillExecutionData.CounterType.NO_ACTION)) {
         return false;
      }

      if(statusAilement.IsAilement(EnemyStatusAilement.STATUS.SLEEP) ||
         statusAilement.IsAilement(EnemyStatusAilement.STATUS.STUN)) {
         statusAilement.CountDown();
         return false;
      }

      statusAilement.CountDown();
      // The animation delay grows with index, so enemies tick in sequence. The zero check below
      // reads the countdown as DecTurn has left it by then.
      DecTurn(1, index * 0.08f);

      // On zero the countdown is reset at once: to 1 under the skill-check debug setting,
      // otherwise to m_Trun.
      if(GetTurn() == 0) {
         onMyAttack = true;
         if(SingletonMonoBehaviour<InGameCardManager>.Instance.debugSetting.isCheckEnemySkill) {
            SetTurn(1);
         } else {
            SetTurn(m_Trun);
         }
      }

      return onMyAttack;
   }

   /// <summary>
   /// Stops any running tween and eases curHp from the displayed value to the target over
   /// changeHpTime. It hides the HP bar once the value reaches 0 or less. The target is not clamped
   /// here.
   /// </summary>
   public void ReduceHp(int afterHp) {
      if(tweenData != null) {
         tweenData.Stop();
      }
      tweenData = new TweenData(
         TweenType.EaseOutExpo,
         changeHpTime,
         curHp,
         afterHp,
         (float val) => {
            curHp = Mathf.FloorToInt(val);
            if(curHp <= 0 && obj != null) {
               obj.HpBarEnable(false);
            }
         }
      );
      tweenData.Play(
         (TweenData d) => {
            // Clearing the reference on completion keeps the next call from stopping a finished
            // tween.
            tweenData = null;
         }
      );
   }

   public int RecoverHp(int afterHp) {
      if(tweenData != null) {
         tweenData.Stop();
      }
      // Only the upper bound is clamped. The clamped target is both tweened to and returned, so
      // 700 on maxHp 500 returns 500.
      if(afterHp > maxHp) {
         afterHp = maxHp;
      }
      tweenData = new TweenData(
         TweenType.EaseOutExpo,
         changeHpTime,
         curHp,
         afterHp,
         (float val) => {
            curHp = Mathf.FloorToInt(val);
            if(curHp <= 0 && obj != null) {
               obj.HpBarEnable(false);
            }
         }
      );
      tweenData.Play(
         (TweenData d) => {
            tweenData = null;
         }
      );
      return afterHp;
   }

   /// <summary>
   /// Adds to the standby DEF multiplier, which GetDefense reads on every call. A negative result
   /// logs an error and resets it, so 1.0 plus −1.5 ends back at the reset value.
   /// </summary>
   public void DefenseCorrection(float value) {
      DebugMethods.ValueChangeViewerManager.GUIInfo guiInfo = new DebugMethods.ValueChangeViewerManager.GUIInfo("DefenseCorrection", new string[]{GetType().ToString(), "Enemy" + index});
      DebugMethods.ValueChangeViewerManager.Add(standbySkillCorrectionParam.GetDEF(), DebugMethods.ValueChangeViewerManager.ValueType.Before, guiInfo);

      standbySkillCorrectionParam.AddDEF(value);
      if(standbySkillCorrectionParam.GetDEF() < 0.0f) {
         Debug.LogError("不正なdefense");
         standbySkillCorrectionParam.ResetDEF();
      }
      DebugMethods.ValueChangeViewerManager.Add(standbySkillCorrectionParam.GetDEF(), DebugMethods.ValueChangeViewerManager.ValueType.After, guiInfo);
   }

   /// <summary>
   /// Applies the correction at most once, for the first match in the order element, type, tribe1,
   /// tribe2, tribe3. An enemy matching both element and tribe is corrected only for the element.
   /// </summary>
   public void DefenseCorrections(float value, int element, int type, int tribe1, int tribe2, int tribe3) {
      bool changed = false;
      changed = DefenseCorrectionElement(value, element);
      if(changed) {
         return;
      }
      changed = DefenseCorrectionType(value, type);
      if(changed) {
         return;
      }
      changed = DefenseCorrectionTribe(value, tribe1);
      if(changed) {
         return;
      }
      changed = DefenseCorrectionTribe(value, tribe2);
      if(changed) {
         return;
      }
      changed = DefenseCorrectionTribe(value, tribe3);
   }

   public bool DefenseCorrectionElement(float value, int element) {
      bool changed = false;
      // Compares against the master element, not GetElement, so a skill-changed element does not
      // match here.
      if(element == m_EnemyMasterDATA.m_Element) {
         DefenseCorrection(value);
         changed = true;
      }
      return changed;
   }
   public bool DefenseCorrectionType(float value, int type) {
      bool changed = false;
      if(type == m_EnemyMasterDATA.m_Type) {
         DefenseCorrection(value);
         changed = true;
      }
      return changed;
   }

   public bool DefenseCorrectionTribe(float value, int tribe) {
      bool changed = false;
      if(tribe == m_EnemyMasterDATA.m_Tribe) {
         DefenseCorrection(value);
         changed = true;
      }
      return changed;
   }

   /// <summary>
   /// Clears the standby DEF multiplier built up by DefenseCorrection.
   /// </summary>
   public void DefenseCorrectionReset() {
      standbySkillCorrectionParam.ResetDEF();
   }

   /// <summary>
   /// With atk false the value goes to skill power. The debug viewer still records the attack
   /// multiplier before and after.
   /// </summary>
   public void AttackCorrection(float value, bool atk = true) {
      DebugMethods.ValueChangeViewerManager.GUIInfo guiInfo = new DebugMethods.ValueChangeViewerManager.GUIInfo("AttackCorrection", new string[]{GetType().ToString(), "Enemy" + index});
      DebugMethods.ValueChangeViewerManager.Add(standbySkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack), DebugMethods.ValueChangeViewerManager.ValueType.Before, guiInfo);

      if(atk) {
         standbySkillCorrectionParam.AddATK(value);
      } else {
         standbySkillCorrectionParam.AddSP(value);
      }
      DebugMethods.ValueChangeViewerManager.Add(standbySkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack), DebugMethods.ValueChangeViewerManager.ValueType.After, guiInfo);
   }

   /// <summary>
   /// Same first-match order as DefenseCorrections: one correction at most, with element checked
   /// first.
   /// </summary>
   public void AttackCorrections(float value, int element, int type, int tribe1, int tribe2, int tribe3, bool atk = true) {
      bool changed = false;
      changed = AttackCorrectionElement(value, element, atk);
      if(changed) {
         return;
      }
      changed = AttackCorrectionType(value, type, atk);
      if(changed) {
         return;
      }
      changed = AttackCorrectionTribe(value, tribe1, atk);
      if(changed) {
         return;
      }
      changed = AttackCorrectionTribe(value, tribe2, atk);
      if(changed) {
         return;
      }
      changed = AttackCorrectionTribe(value, tribe3, atk);
   }

   public bool AttackCorrectionElement(float value, int element, bool atk = true) {
      bool changed = false;
      if(element == m_EnemyMasterDATA.m_Element) {
         AttackCorrection(value, atk);
         changed = true;
      }
      return changed;
   }

   public bool AttackCorrectionType(float value, int type, bool atk = true) {
      bool changed = false;
      if(type == m_EnemyMasterDATA.m_Type) {
         AttackCorrection(value, atk);
         changed = true;
      }
      return changed;
   }

   public bool AttackCorrectionTribe(float value, int tribe, bool atk = true) {
      bool changed = false;
      if(tribe == m_EnemyMasterDATA.m_Tribe) {
         AttackCorrection(value, atk);
         changed = true;
      }
      return changed;
   }

   /// <summary>
   /// Resets both standby multipliers that AttackCorrection can change.
   /// </summary>
   public void AttackCorrectionReset() {
      standbySkillCorrectionParam.ResetATK();
      standbySkillCorrectionParam.ResetSP();
   }

   /// <summary>
   /// True only when paralysis is active and its effect value is positive.
   /// </summary>
   private bool IsInvocationParalysis() {
      if(!statusAilement.IsAilement(EnemyStatusAilement.STATUS.PARALYZE)) {
         return false;
      }

      return (0.0f < statusAilement.Datas[EnemyStatusAilement.STATUS.PARALYZE].ailementEffect());
   }

   /// <summary>
   /// Does nothing when the sprite was never instantiated.
   /// </summary>
   public void StatusIconEffect(EnemySprite.BuffType type) {
      if(obj != null) {
         obj.StatusIconEffect(type);
      }
   }

   /// <summary>
   /// The flags are not read. Every change just refreshes the buff icons on obj.
   /// </summary>
   public void OnCorrectionValueChanged_ActiveSkill(bool isUp_Attack,
                               bool isDown_Attack,
                               bool isUp_SkillPower,
                               bool isDown_SkillPower,
                               bool isUP_Skill,
                               bool isDown_Skill) {
      Debug.LogWarning("OnCorrectionValueChanged_EnemySkill");
      obj.UpdateBuffIcons();
   }


   public void OnCorrectionValueChanged_StandbySkill(bool isUp_Attack,
                                      bool isDown_Attack,
                                      bool isUp_SkillPower,
                                      bool isDown_SkillPower,
                                      bool isUP_Skill,
                                      bool isDown_Skill) {
      Debug.LogWarning("OnCorrectionValueChanged_StandbySkill");
      obj.UpdateBuffIcons();
   }

   public void OnCorrectionValueChanged_EnemySkill(bool isUP_Attack,
                                      bool isUP_Defense,
                                      bool isUP_SkillPower,
                                      bool isUP_DamageSelf,
                                      bool isUP_DamageTarget,
                                      bool isDown_Attack,
                                      bool isDown_Defense,
                                      bool isDown_SkillPower,
                                      bool isDown_DamageSelf,
                                      bool isDown_DamageTarget) {
      Debug.LogWarning("OnCorrectionValueChanged_EnemySkill");
      obj.UpdateBuffIcons();
   }

   /// <summary>
   /// Overwrites the base values without logging. The Debug_ variants below do the same after
   /// logging the old and new values as an error.
   /// </summary>
   public void Network_SetBaseATK(int atk) {
      base_atk = atk;
   }

   public void Network_SetBaseSkillPower(int skillPower) {
      base_skillPower = skillPower;
   }

   public int Network_GetBaseATK() {
      return base_atk;
   }
   public int Network_GetBaseSkillPower() {
      return base_skillPower;
   }

   public void Debug_SetBaseATK(int atk) {
      Debug.LogError("デバッグ\u3000base_atk上書き : " + base_atk + "->" + atk);
      base_atk = atk;
   }
   public void Debug_SetBaseSkillPower(int skillPower) {
      Debug.LogError("デバッグ\u3000base_skillPower上書き : " + base_skillPower + "->" + skillPower);
      base_skillPower = skillPower;
   }
}
