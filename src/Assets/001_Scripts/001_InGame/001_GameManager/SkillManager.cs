/*
 * Runs a unit's active skill in battle and keeps the per-battle card list that these skills read
 * and change. EntryPoint_ActiveSkill resets the card's skill count and plays the activation
 * effect. It then calls PlayEffect, which stores the card in curCardData, builds an
 * ActiveSkillTrace into skillTrace, and branches on its branch1 to an attack coroutine, a recovery
 * call or the _PlayEffect_Extra coroutine, which sets player or enemy status effects. Next-turn
 * attacks wait in nextTurnSkills until NextTurnSkill runs them, and trinity IDs wait in
 * trinityUseId until CheckTrinityAttack. Hit-time helpers scale power by HP ratio, turn damage
 * into healing and roll enemy ailments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CybeVex;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// バトルスキルクラス
/// </summary>
public class SkillManager : SingletonMonoBehaviour<SkillManager>
{
    /// <summary>
    /// バトルスキルID
    /// </summary>
    public enum SkillType
    {
        /// <summary>
        /// The numeric values are battle skill IDs: AddEffectToPlayer and AddEffectToEnemy cast
        /// SkillParam.id straight to SkillType, and CheckHPCorrectSkilled compares param.id with
        /// GetHashCode() of a member, which for an int enum is its numeric value. Renumbering a
        /// member therefore changes which master-data skill it matches. NONE (0) is also the case
        /// _PlayEffect_ExtraMomonga waits on before ending.
        /// </summary>
        NONE = 0, //なし
        DISABLE_ENEMY_LESS_DAMAGE = 1, //一定ダメージ以下を無効にする
        DISABLE_ENEMY_DEC_DAMAGE = 2, //ダメージを減算する
        REMOVE_FIELD_ONEROW = 3, //フィールドのカード1枚を取り除く
        DISTINCT_DUMMY_CARD = 4, //フィールドの特殊カードを判別する
        DELETE_DUMMY_CARD = 5, //フィールドの特殊カード(ダミー)を取り除く
        DELETE_TRAP_CARD = 6, //フィールドの特殊カード(トラップ)を取り除く
        DELETE_FIELD_RANDOM_NUMBER = 7, //選択したフィールドのカードを取り除く
        IMITATION_REMOVE = 8, //模倣エミュを発動させずに回収する
        /// <summary>
        /// LULLABY is passed as the ailment source by the Extra7_Sleep_Enemy case of
        /// _PlayEffect_Extra, whatever the casting card's own SkillID is.
        /// </summary>
        LULLABY = 9, // 眠りの歌
        FIND_OUT = 10,
        UNSET_ALL_STATUS = 11,
        DEATH_INVALID = 12,
        BEAR = 13,
        OPERATIONTIME_EXTENSION = 14,
        STOCK_OPEN = 15,
        FEVER_FIELD = 16,
        FIELD_DRAW_REMOVE_BOTH_SIDES = 17,
        BEDRAGON = 18,
        STAGE_INVALID = 19,
        CHARGE_RESETE = 20,
        TURN_EXTENSION = 21,
        SKILL22_Attack = 22,
        SKILL23_Attack = 23,
        SKILL24_Attack = 24,
        SKILL25_Attack = 25,
        SKILL26_Attack = 26,
        SKILL27_Attack = 27,
        SKILL28_Attack = 28,
        SKILL29_Attack = 29,
        SKILL30_Attack = 30,
        SKILL31_Attack = 31,
        SKILL32_Attack = 32,
        SKILL33_Attack = 33,
        SKILL34_Attack = 34,
        SKILL35_Attack = 35,
        SKILL36_Attack = 36,
        SKILL37_Attack = 37,
        SKILL38_Attack = 38,
        SKILL39_Attack = 39,
        SKILL40_Attack = 40,
        SKILL41_Attack = 41,
        POISON_FOG1 = 42,
        POISON_FOG2 = 43,
        FIRE_ATK_UP1 = 44,
        WATER_ATK_UP1 = 45,
        FOREST_ATK_UP1 = 46,
        LIGHT_ATK_UP1 = 47,
        DARK_ATK_UP1 = 48,
        FIRE_ATK_UP2 = 49,
        WATER_ATK_UP2 = 50,
        FOREST_ATK_UP2 = 51,
        LIGHT_ATK_UP2 = 52,
        DARK_ATK_UP2 = 53,
        TYPE_HP_ATK_UP1 = 54,
        TYPE_ATTACK_ATK_UP1 = 55,
        TYPE_RECOVERY_ATK_UP1 = 56,
        TYPE_SKILL_ATK_UP1 = 57,
        TYPE_SUPPORT_ATK_UP1 = 58,
        TYPE_HP_ATK_UP2 = 59,
        TYPE_ATTACK_ATK_UP2 = 60,
        TYPE_RECOVERY_ATK_UP2 = 61,
        TYPE_SKILL_ATK_UP2 = 62,
        TYPE_SUPPORT_ATK_UP2 = 63,
        STATUS_INVALID = 64,
        STATUS_INVALID_FIRE = 65,
        STATUS_INVALID_WATER = 66,
        STATUS_INVALID_FOREST = 67,
        STATUS_INVALID_LIGHT = 68,
        STATUS_INVALID_DARK = 69,
        DAMAGE_CUT2 = 70,
        FIRE_DAMAGE_CUT2 = 71,
        WATER_DAMAGE_CUT2 = 72,
        WIND_DAMAGE_CUT2 = 73,
        LIGHT_DAMAGE_CUT2 = 74,
        DARK_DAMAGE_CUT2 = 75,
        DAMAGE_CUT1 = 76,
        FIRE_DAMAGE_CUT1 = 77,
        WATER_DAMAGE_CUT1 = 78,
        WIND_DAMAGE_CUT1 = 79,
        LIGHT_DAMAGE_CUT1 = 80,
        DARK_DAMAGE_CUT1 = 81,
        FIRE_DEFENSE_INVALID = 82,
        WATER_DEFENSE_INVALID = 83,
        FOREST_DEFENSE_INVALID = 84,
        LIGHT_DEFENSE_INVALID = 85,
        DARK_DEFENSE_INVALID = 86,
        FIRE_DEFENSE_DOWN2 = 87,
        WATER_DEFENSE_DOWN2 = 88,
        FOREST_DEFENSE_DOWN2 = 89,
        LIGHT_DEFENSE_DOWN2 = 90,
        DARK_DEFENSE_DOWN2 = 91,
        FIRE_DEFENSE_DOWN1 = 92,
        WATER_DEFENSE_DOWN1 = 93,
        FOREST_DEFENSE_DOWN1 = 94,
        LIGHT_DEFENSE_DOWN1 = 95,
        DARK_DEFENSE_DOWN1 = 96,
        STRENGTH_DEFENSE_INVALID = 97,
        ATTACK_DEFENSE_INVALID = 98,
        RECOVERY_DEFENSE_INVALID = 99,
        SKILL_DEFENSE_INVALID = 100,
        SUPPORT_DEFENSE_INVALID = 101,
        STRENGTH_DEFENSE_DOWN2 = 102,
        ATTACK_DEFENSE_DOWN2 = 103,
        RECOVERY_DEFENSE_DOWN2 = 104,
        SKILL_DEFENSE_DOWN2 = 105,
        SUPPORT_DEFENSE_DOWN2 = 106,
        STRENGTH_DEFENSE_DOWN1 = 107,
        ATTACK_DEFENSE_DOWN1 = 108,
        RECOVERY_DEFENSE_DOWN1 = 109,
        SKILL_DEFENSE_DOWN1 = 110,
        SUPPORT_DEFENSE_DOWN1 = 111,
        SKILL112_StaticRecovery = 112,
        SKILL113_StaticRecovery = 113,
        SKILL114_StaticRecovery = 114,
        REGENERATE1 = 115,
        REGENERATE2 = 116,
        NUMBER_BONUS_UP1 = 117,
        FIRE_SP_UP1 = 118,
        WATER_SP_UP1 = 119,
        FOREST_SP_UP1 = 120,
        LIGHT_SP_UP1 = 121,
        DARK_SP_UP1 = 122,
        FIRE_SP_UP2 = 123,
        WATER_SP_UP2 = 124,
        FOREST_SP_UP2 = 125,
        LIGHT_SP_UP2 = 126,
        DARK_SP_UP2 = 127,
        TYPE_HP_SP_UP1 = 128,
        TYPE_ATTACK_SP_UP1 = 129,
        TYPE_RECOVERY_SP_UP1 = 130,
        /// <summary>
        /// LAST_BLOW is read by AddEffectToPlayer, which sets the attacker's IncapacitedTurn from
        /// the skill's turn value.
        /// </summary>
        TYPE_SKILL_SP_UP1 = 131,
        TYPE_SUPPORT_SP_UP1 = 132,
        TYPE_HP_SP_UP2 = 133,
        TYPE_ATTACK_SP_UP2 = 134,
        TYPE_RECOVERY_SP_UP2 = 135,
        TYPE_SKILL_SP_UP2 = 136,
        TYPE_SUPPORT_SP_UP2 = 137,
        /// <summary>
        /// ANGRY_BLOW and FLAME_HELL are the two IDs that CheckHPCorrectSkilled scales by the
        /// deck's current HP percentage.
        /// </summary>
        ATK_UP1 = 138,
        ATK_UP2 = 139,
        SP_UP1 = 140,
        SP_UP2 = 141,
        SUCK = 142,
        SLEEP = 143,
        PETIT_INTIMIDATION = 144,
        FIRE_INTIMIDATION = 145,
        FLAME_INTIMIDATION = 146,
        ICE_INTIMIDATION = 147,
        FREEZE_INTIMIDATION = 148,
        WIND_INTIMIDATION = 149,
        STORM_INTIMIDATION = 150,
        LAST_BLOW = 151,
        STUN_ATTACK = 152,
        DAMAGE_CUT_EXCEPTING_FIRE = 153,
        DAMAGE_CUT_EXCEPTING_WATER = 154,
        DAMAGE_CUT_EXCEPTING_FOREST = 155,
        DAMAGE_CUT_EXCEPTING_LIGHT = 156,
        DAMAGE_CUT_EXCEPTING_DARK = 157,
        ANGRY_BLOW = 158,
        FLAME_HELL = 159,
        HERO_PUNCH = 160,
        GEIBORUGU = 161,
        ABSOLUTE_SPEAR_GEIBORUGU = 162,
        GUNGUNIRU = 163,
        GUNGNIR = 164,
        GOD_SPEAR_GUNGNIR = 165,
        REBITH_FLAME = 166,
        FLAME_DEER_DIGNITY = 167,
        FIRE_ROLL_OVER = 168,
        WATER_ROLL_OVER = 169,
        FOREST_ROLL_OVER = 170,
        LIGHT_ROLL_OVER = 171,
        DARK_ROLL_OVER = 172,
        FIRE_YETI_ATTACK = 173,
        WATER_YETI_ATTACK = 174,
        FOREST_YETI_ATTACK = 175,
        LIGHT_YETI_ATTACK = 176,
        DARK_YETI_ATTACK = 177,
        SKILL178_Attack_at_Beggining_of_NextTurn = 178,
        DRAGON_WAVE = 179,
        TRUE_DRAGON_WAVE = 180,
        DEMON_WAVE = 181,
        DEVIL_KING_WAVE = 182,
        POISON_FANG = 183,
        CURSE_FANG = 184,
        MUGURAMOCHI_INTIMIDATION = 185,
        PARAIZE_PRESS = 186,
        CONFUSION = 187,
        GIRD = 188,
        STONE_POWER = 189,
        ROCK_POWER = 190,
        HEALING_CLOTHING = 191,
        BITE = 192,
        ANGRY_BITE = 193,
        DRAGON_GOD_WRATH = 194,
        INVINCIBLE = 195,
        VALKYRIE_PROTECT = 196,
        FENRIR_ATTACK = 197,
        FIERCE_GOD_JUDGMENT = 198,
        PARAIZE_NAIL = 199,
        UNICORN_PRAYING = 200,
        UNICORN_MIRACLE = 201,
        CARD_CONTROL = 202,
        STATUS_FIELD_MIX_JOKER = 203,
        LIGHT_CONCENTRATION = 204,
        SHINE_CONCENTRATION = 205,
        FLASH_CONCENTRATION = 206,
        DARK_CONCENTRATION = 207,
        SHADE_CONCENTRATION = 208,
        GLOOM_CONCENTRATION = 209,
        CURSE_BREATH = 210,
        CURSE_FLEA = 211,
        INFERNO_BREATH = 212,
        INFERNO_FLEA = 213,
        SUPER_NOVA = 214,
        FREEZE_BREATH = 215,
        FREEZE_FLEA = 216,
        ICE_AGE = 217,
        CYCLONE_BREATH = 218,
        CYCLONE_FLEA = 219,
        CYCLONE_DISASTER = 220,
        PLASMA_BREATH = 221,
        PLASMA_FLEA = 222,
        NUCLEAR_BOMB = 223,
        EVIL_BREATH = 224,
        EVIL_FLEA = 225,
        BLACK_HOLE = 226,
        FIRE_BEETLE_CANNONBALL = 227,
        WATER_BEETLE_CANNONBALL = 228,
        FOREST_BEETLE_CANNONBALL = 229,
        LIGHT_BEETLE_CANNONBALL = 230,
        DARK_BEETLE_CANNONBALL = 231,
        HEAT_SEED = 232,
        ICE_SEED = 233,
        SKILL234_StaticRecovery = 234,
        ANXIETY_SEED = 235,
        LEADER_TO_LOYALTY = 236,
        SECOND_ASSISTANCE = 237,
        THIRD_ASSISTANCE = 238,
        FOURTH_ASSISTANCE = 239,
        FIFTH_ASSISTANCE = 240,
        FRIEND_OATH = 241,
        CAPTAIN_CUT = 242,
        PRE_EMPT_ESSENTIAL = 243,
        TRINITY_ATTACK = 244,
        COOPERATION_ATTACK = 245,
        SKILL246_DynamicRecovery_UnitElement = 246,
        SKILL247_DynamicRecovery_UnitElement = 247,
        SKILL248_DynamicRecovery_UnitElement = 248,
        SKILL249_DynamicRecovery_UnitElement = 249,
        SKILL250_DynamicRecovery_UnitElement = 250,
        SKILL251_DynamicRecovery_UnitElement = 251,
        SKILL252_DynamicRecovery_UnitElement = 252,
        SKILL253_DynamicRecovery_UnitElement = 253,
        SKILL254_DynamicRecovery_UnitElement = 254,
        SKILL255_DynamicRecovery_UnitElement = 255,
        SKILL256_DynamicRecovery_UnitElement = 256,
        SKILL257_DynamicRecovery_UnitElement = 257,
        SKILL258_DynamicRecovery_UnitElement = 258,
        SKILL259_DynamicRecovery_UnitElement = 259,
        SKILL260_DynamicRecovery_UnitElement = 260,
        SKILL261_DynamicRecovery_UnitTribe = 261,
        SKILL262_DynamicRecovery_UnitTribe = 262,
        SKILL263_DynamicRecovery_UnitTribe = 263,
        SKILL264_DynamicRecovery_UnitTribe = 264,
        SKILL265_DynamicRecovery_UnitTribe = 265,
        SKILL266_DynamicRecovery_UnitTribe = 266,
        SKILL267_DynamicRecovery_UnitTribe = 267,
        SKILL268_DynamicRecovery_UnitTribe = 268,
        SKILL269_DynamicRecovery_UnitTribe = 269,
        SKILL270_DynamicRecovery_UnitTribe = 270,
        SKILL271_DynamicRecovery_UnitTribe = 271,
        SKILL272_DynamicRecovery_UnitTribe = 272,
        SKILL273_DynamicRecovery_UnitTribe = 273,
        SKILL274_DynamicRecovery_UnitTribe = 274,
        SKILL275_DynamicRecovery_UnitTribe = 275,
        SKILL276_DynamicRecovery_UnitTribe = 276,
        SKILL277_DynamicRecovery_UnitTribe = 277,
        SKILL278_DynamicRecovery_UnitTribe = 278,
        SKILL279_DynamicRecovery_UnitTribe = 279,
        SKILL280_DynamicRecovery_UnitTribe = 280,
        SKILL281_DynamicRecovery_UnitTribe = 281,
        SKILL282_DynamicRecovery_UnitTribe = 282,
        SKILL283_DynamicRecovery_UnitTribe = 283,
        SKILL284_DynamicRecovery_UnitTribe = 284,
        SKILL285_DynamicRecovery_UnitTribe = 285,
        SKILL286_DynamicRecovery_UnitTribe = 286,
        SKILL287_DynamicRecovery_UnitTribe = 287,
        SKILL288_DynamicRecovery_UnitTribe = 288,
        SKILL289_DynamicRecovery_UnitTribe = 289,
        SKILL290_DynamicRecovery_UnitTribe = 290,
        SKILL291_DynamicRecovery_UnitTribe = 291,
        SKILL292_DynamicRecovery_UnitTribe = 292,
        SKILL293_DynamicRecovery_UnitTribe = 293,
        //マスタデータ上のバトルスキルIDがアクティブスキル(Dragoramのスキルを含む)と双材待機スキルと被るため、バトルスキルIDを増やす際があればそれらを考慮して増やすこと
        SKILL294_AttackEnemy = 294,
        SKILL295_AttackEnemy = 295,
        SKILL296_AttackEnemy = 296,
        SKILL297_AttackEnemy = 297,
        SKILL298_AttackEnemy = 298,
        SKILL299_AttackEnemy = 299,
        SKILL300_AttackEnemy = 300,
        SKILL301_AttackEnemy = 301,
        SKILL302_ChangeEnemyDEF = 302,
        SKILL303_ChangeEnemyDEF = 303,
        SKILL304_AttackEnemy_ChangeEnemyStatus = 304,
        SKILL305_ChangeEnemyDEF = 305,
        SKILL306_ChangeEnemyDEF = 306,
        /// <summary>
        /// MAX is one past the last real value (307 here), so a range check against MAX stays
        /// correct only while new members are added before it.
        /// </summary>
        MAX,
    }
    
    /// <summary>
    /// モモンガ専用エフェクト用ID
    /// </summary>
    public enum SkillType_Momonga
    {
        /// <summary>
        /// These values are matched against SkillID and param.id only when the card's m_IsMomonga
        /// flag is set, as in CheckHPCorrectSkilled, where INDEX_7 shares the HP-scaling tiers with
        /// ANGRY_BLOW.
        /// </summary>
        NONE = 0, // なし
        INDEX_1 = 1,
        INDEX_2 = 2,
        INDEX_3 = 3,
        INDEX_4 = 4,
        INDEX_5 = 5,
        INDEX_6 = 6,
        INDEX_7 = 7,
        INDEX_8 = 8,
        INDEX_9 = 9,
        INDEX_10 = 10,
        /// <summary>
        /// MAX is 11 here, one past INDEX_10.
        /// </summary>
        MAX,
    }

    /// <summary>
    /// 現在使用しているカード状態
    /// </summary>
    [SerializeField]
    private CardData[] curCardDatas;

    /// <summary>
    /// 使用しているスキル詳細
    /// </summary>
    private CardData curCardData;
    
    /// <summary>
    /// スキル詳細アクセサ
    /// </summary>
    public ActiveSkillTrace skillTrace { get; private set; }

    /// <summary>
    /// マルチプレイか?
    /// </summary>
    public bool IsMulti()
    {
        // Delegates to the static InGameNetWorkManager.IsMulti, so every multi/single split in
        // this class follows the network manager's current mode.
        return InGameNetWorkManager.IsMulti();
    }
    
    /// <summary>
    /// 次ターンのスキル用フラグ
    /// </summary>
    private bool isNextTurnSkill;
    
    /// <summary>
    /// Plain access to isNextTurnSkill; NextTurnSkill resets it to false after draining the queued
    /// next-turn attacks.
    /// </summary>
    public bool IsNextTurnSkill
    {
        get { return isNextTurnSkill; }
        set { isNextTurnSkill = value; }
    }
    
    /// <summary>
    /// カードデータ一覧を取得
    /// </summary>
    /// <param name="isCur">
    /// true  = ゲーム中全体に渡って同じ情報を保つ情報
    /// false = 現在状態の情報(ゲーム内では可変するのでクローンを使用する)
    /// </param>
    /// <returns>カード情報詳細</returns>
    public CardData[] GetCurCardDatas(bool isCur = false)
    {
        // In multiplayer, the default (isCur false) returns the network player info's m_CardDatas
        // for this client's UserId, while isCur true returns the locally stored array; in single
        // player both return the local array.
        if (IsMulti())
        {
            if (!isCur)
            {
                // This looks up the player info by InGameNetWorkManager.Instance.UserId, whereas
                // GetCardData uses InGameManager.Instance.AttackUser, so the two can read
                // different players' cards.
                return InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameNetWorkManager.Instance.UserId).m_CardDatas;
            }
            return curCardDatas;
        }

        return curCardDatas;
    }
    
    /// <summary>
    /// カードデータ一覧を設定
    /// </summary>
    /// <param name="cardDatas">カード情報一覧</param>
    public void SetCurCardDatas(CardData[] cardDatas)
    {
        // Replaces the array reference only; unlike SetCardData it leaves each card's index_chara
        // as it was.
        curCardDatas = cardDatas;
    }
    
    /// <summary>
    /// 現在使用しているカードデータ取得
    /// </summary>
    /// <returns>カード詳細</returns>
    public CardData GetCurCardData()
    {
        // Holds the card last passed to PlayEffect or chosen by SetCurCardData, and is null until
        // one of them has run.
        return curCardData;
    }

    /// <summary>
    /// カード数を取得
    /// </summary>
    /// <returns>カード数</returns>
    public int GetCardData_Number() { return curCardDatas.Length; }
    
    /// <summary>
    /// 指定したカードデータの現在のアクティブスキルのIDを変更する
    /// </summary>
    /// <param name="id_cardData">カードID</param>
    /// <param name="skillId">アクティブスキルID</param>
    public void SetCardData_SkillID(int id_cardData, int skillId)
    {
        // Writes the ID both to CharaParam.id_activeSkill, which GetCardData_SkillID returns, and
        // to SkillParam.id, which the ActiveSkillTrace built in PlayEffect is made from, so the
        // getter and the skill that actually runs agree. An index outside curCardDatas throws
        // IndexOutOfRangeException.
        curCardDatas[id_cardData].CharaParam.id_activeSkill = skillId;
        curCardDatas[id_cardData].SkillParam.id = skillId;
    }
    
    /// <summary>
    /// 現在のアクティブスキルのIDを取得
    /// </summary>
    /// <param name="id_cardData">カードID</param>
    /// <returns>アクティブスキルID</returns>
    public int GetCardData_SkillID(int id_cardData) {
        // Reads the stored ID from CharaParam rather than SkillParam; SetCardData_SkillID keeps
        // both in step.
        return curCardDatas[id_cardData].CharaParam.id_activeSkill;
    }
    
    /// <summary>
    /// 指定した一のユニットのデータを取得する
    /// </summary>
    /// <param name="index_unit">指定の位置</param>
    /// <returns>カードテーブルにある指定の位置のユニットのデータ</returns>
    public CardData GetCardData(int index_unit)
    {
        if (IsMulti())
        {
            // In multiplayer the unit comes from the attacking user's network card list, so
            // index_unit is a slot in that player's team, not in curCardDatas.
            return InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameManager.Instance.AttackUser).m_CardDatas[index_unit];
        }

        return curCardDatas[index_unit];
    }
    
    /// <summary>
    /// 指定したユニットのドラゴラム状態を取得する
    /// </summary>
    /// <param name="id_card">取得したいユニットの位置</param>
    /// <returns>引数に指定した位置のユニットがドラゴラムになっているかどうか</returns>
    public bool GetIsDragoram(int id_card)
    {
        // Reads the local array in both modes, unlike GetCardData.
        return curCardDatas[id_card].isDragoram;
    }
    
    /// <summary>
    /// ユニット情報一覧を一括で設定する
    /// </summary>
    /// <param name="cardData">ユニット情報の一覧</param>
    public void SetCardData(CardData[] cardData)
    {
        // Takes the array reference as given; later writes through curCardDatas change the
        // caller's cards too.
        curCardDatas = cardData;

        for (int i = 0; i < curCardDatas.Length; i++)
        {
            // Renumbers index_chara to match the array position, so after this call card i always
            // reports index_chara i whatever it held before.
            curCardDatas[i].index_chara = i;
        }
    }

   
    /// <summary>
    /// 現在使用しているカードのスキル発動回数を減らす
    /// </summary>
    public void DecSkillCount()
    {
        //Multiだった時
        if (InGameNetWorkManager.IsMulti())
        {
            // In multiplayer the counts live on the cards behind CardMan.SkillIcon. A count of 0
            // or more drops by one and is clamped at 0, e.g. 3 becomes 2 and 0 stays 0; a negative
            // count is left as it is.
            for (int i = 0; i < InGameManager.Instance.CardMan.SkillIcon.Length; i++)
            {
                if (InGameManager.Instance.CardMan.SkillIcon[i].GetCardData().skillCount >= 0)
                {
                    int iSkillCount = InGameManager.Instance.CardMan.SkillIcon[i].GetCardData().skillCount;                    
                    InGameManager.Instance.CardMan.SkillIcon[i].GetCardData().skillCount = Mathf.Max(0, iSkillCount - 1);
                }
            }

            // Only slot 5 is copied back into the local curCardDatas after the decrement, so both
            // SkillIcon and curCardDatas need at least six entries here.
            curCardDatas[5].skillCount = InGameManager.Instance.CardMan.SkillIcon[5].GetCardData().skillCount;
            
        } else
        {
            // Single player applies the same rule to the local array: counts of 0 or more go down
            // by one with a floor of 0, and negative counts are not touched.
            foreach (var curCardData in curCardDatas)
            {
                if (curCardData.skillCount >= 0)
                {
                    curCardData.skillCount = Mathf.Max(0, curCardData.skillCount - 1);
                }
            }            
        }
    }
    
    /// <summary>
    /// スキル発動回数を追加する
    /// </summary>
    /// <param name="val">追加する回数</param>
    public void AddSkillCount(int val)
    {
        // Only counts above zero grow, so with val 2 a count of 3 becomes 5 while 0 and negative
        // counts stay unchanged.
        foreach (var curCardData in curCardDatas)
        {
            if (curCardData.skillCount > 0)
            {
                curCardData.skillCount += val;
            }
        }
    }
    
    //エントリーポイント(インゲーム)
    public void EntryPoint_ActiveSkill(CardData cardData, System.Action<bool> endEvent)
    {
        // Entry point for an in-game activation; cardData must already hold the SkillParam that
        // PlayEffect will trace.
        LHDebug.Log("EntryPoint_ActiveSkill");
        
        // The count is reset before the activation effect starts, so the card's count is already
        // back at its start value by the time any skill logic in PlayEffect runs.
        cardData.ResetSkillCount();
        
        // The skill's logic waits for the activation effect: PlayEffect runs only from this
        // callback, after EffectController has finished ActiveSkill.
        SingletonMonoBehaviour<EffectController>.Instance.ActiveSkill(cardData, () =>
        {
            PlayEffect(cardData, endEvent);
        });
    }

    /// <summary>
    /// ユニットの使用アクティブスキルに合わせて処理を変更
    /// </summary>
    /// <param name="cardData">ユニットのデータ</param>
    /// <param name="endEvent">全てのスキル発動が終わった時に実行する関数</param>
    private void PlayEffect(CardData cardData, System.Action<bool> endEvent)
    {
        // curCardData is shared state; BeDragon_Extend and GetCurCardData read whatever card was
        // set here last.
        curCardData = cardData;

        // Restarts the card's turns-since-charge counter at activation time, before any branch
        // runs.
        cardData.turn_sinceLastSkillCharge = 0;
        
        // スキル詳細取得
        skillTrace = new ActiveSkillTrace(curCardData.m_IsMomonga,curCardData.SkillParam);
        
        // スキルの効果適用
        switch (skillTrace.branch1)
        {
            // StartCoroutine runs PlayEffect_Attack up to its first yield straight away, so its
            // self-damage and branch2_attack switch happen before this method continues.
            case ActiveSkillTrace.Branch1.Attack:
                StartCoroutine(PlayEffect_Attack(cardData, endEvent));
                break;
            
            case ActiveSkillTrace.Branch1.Recovery:
                // Recovery is not a coroutine here; EffectController runs the effect and endEvent
                // fires from its callback.
                PlayEffect_Recovery(cardData, endEvent);
                break;
            
            // No effect is started for None, and endEvent is not invoked on this path.
            case ActiveSkillTrace.Branch1.None:
                break;
            
            case ActiveSkillTrace.Branch1.Extra:
                // Passes the real endEvent, so the extra coroutine both plays the extra effect
                // (single player) and reports completion through it.
                PlayEffect_Extra(cardData, endEvent, skillTrace.branch2_extra);
                break;
        
            default:
                // Any other branch1 value only logs; endEvent is not called for it.
                Debug.LogError("不正な branch1 : branch1=" + skillTrace.branch1);
                break;
        }
        
        // The tutorial hook and the resume save below run as soon as the branch has started, not
        // after the skill's coroutines finish.
        if (InGameTutorialManager.Instance.isTutorial)
        {
            //MultiでもTutorialを考慮するためにBlockingの有無を該当メソッド内で考慮する
            InGameTutorialManager.Instance.OnActiveSkillRun();
        }
        
        // Records the resume point ACTIVESKILL_START; _PlayEffect_Extra saves ACTIVESKILL_END when
        // its switch is done.
        ResumeDataManager.Save(ResumeDataManager.SavePoint.ACTIVESKILL_START);
    }

    // ==================================================
    // 攻撃スキル
    // ==================================================

    //コルーチンに変更
    IEnumerator PlayEffect_Attack(CardData cardData, System.Action<bool> endEvent)
    {
        // extra defaults to None, so after the attack no extra effect runs unless a branch2_attack
        // case sets it.
        var extra = ActiveSkillTrace.Branch2_Extra.None;
        bool isNextTurnAttack = false;
        
        // The sound and the start effect are keyed by SkillID's numeric value (GetHashCode of the
        // enum) and are anchored to the card's skill icon.
        SingletonMonoBehaviour<EffectController>.Instance.PlaySE_ActiveSkill( cardData.SkillID.GetHashCode(), SoundEffectController.SETiming.Start, cardData.m_IsMomonga );

        SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_ActiveSkill(cardData.SkillID.GetHashCode(), EffectController.EffectTiming.Start, cardData), cardData.skillIcon.transform);
        
        // 使用者自身にかかる効果(効果ごとの処理は本メソッド内ではなく、別メソッドPlayEffect_Extra内に記述)
        if (cardData.SkillParam.atkSrc == SkillMaster.AttackSource.TotalHp)
        {
            // HPの数に応じた威力計算(現在のHP割合に応じた威力増減ではない)
            int damage = Mathf.FloorToInt(cardData.SkillParam.subValue1 * SingletonMonoBehaviour<DeckData>.Instance.totalHp);
            // Self-damage for TotalHp-sourced skills: with subValue1 0.1 and totalHp 5000 the deck
            // takes FloorToInt(500.0) = 500 damage, no matter how much HP is currently left.
            SingletonMonoBehaviour<DeckData>.Instance.ReceiveDamage(damage, SingletonMonoBehaviour<EffectController>.Instance.damageSpritePos2, 0, 0, false);
        }
        
        
           // Reads the skillTrace that PlayEffect built just before starting this coroutine; the
           // switch runs before the first yield.
           switch (skillTrace.branch2_attack)
        {
            case ActiveSkillTrace.Branch2_Attack.Group22_Normal:
                break;

            // Sets extra to ChangeEnemyStatus, so once the attack coroutine ends the enemy-status
            // part runs through PlayEffect_Extra.
            case ActiveSkillTrace.Branch2_Attack.Group160_Attack_And_ChangeEnemyStatus:
                Debug.LogError("ActiveSkillTrace.Branch2_Attack.Group160_Attack_And_ChangeEnemyStatus 未実装");
                extra = ActiveSkillTrace.Branch2_Extra.ChangeEnemyStatus;
                break;
            
            // Defers the attack to the start of the next turn: the closure keeps cardData and
            // endEvent, and NextTurnSkill runs it later.
            case ActiveSkillTrace.Branch2_Attack.Group178_Attack_at_Beggining_of_NextTurn:
                isNextTurnAttack = true;
                NextTurn nextattack = () =>
                {
                    return SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillAttack(cardData, endEvent);
                };
                nextTurnSkills.Add(nextattack);
                // The caller is told right away that the skill finished and the card manager
                // leaves skill mode, because the attack itself only happens when the queued
                // closure runs.
                endEvent(false);
                InGameCardManager.Instance.isActiveSkill = false;
                break;
            
            // An unknown attack group only logs its IDs; isNextTurnAttack stays false, so the
            // normal attack below still plays.
            case ActiveSkillTrace.Branch2_Attack.Other:
                int skillID = cardData.SkillParam.id;
                int groupID = cardData.SkillParam.groupID;
                Debug.LogError("存在しない攻撃スキル : スキルID = " + skillID + " groupID = " + groupID);
                break;
        }
        
        if (!isNextTurnAttack)
        {
            // Waits for the whole attack coroutine, which receives endEvent, before any extra
            // effect, so the enemy-status change follows the damage.
            yield return StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillAttack(cardData, endEvent));
            switch (extra)
            {
                case ActiveSkillTrace.Branch2_Extra.ChangeEnemyStatus:
                    // endEvent is passed as null, so endEventWrapper inside _PlayEffect_Extra does
                    // nothing and the attack's own endEvent remains the completion signal.
                    PlayEffect_Extra( cardData, null, extra );
                    break;
            }
        }
    }

    /// <summary>
    /// Starts the attack coroutine directly, with none of the sound, start effect or self-damage
    /// steps that PlayEffect_Attack runs first.
    /// </summary>
    void  PlayEffect_AttackMomonga(CardData cardData, System.Action<bool> endEvent)
    {
        StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillAttack(cardData, endEvent));
    }

    // ==================================================
    // 回復スキル
    // ==================================================
    
    // 回復スキルの発動
    void PlayEffect_Recovery(CardData cardData, System.Action<bool> endEvent)
    {
        // endEvent fires with false from EffectController's completion callback once the recovery
        // effect is done.
        SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillRecovery(cardData, () =>
        {
            // コールバック関数
            endEvent(false);
        });
    }

    //パラレルworld_主人公追加コードモモンガ追加

    // 回復スキルの発動
    void PlayEffect_RecoveryMomonga(CardData cardData, System.Action<bool> endEvent)
    {
        // Same flow as PlayEffect_Recovery: the recovery effect runs and its callback invokes
        // endEvent(false).
        SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillRecovery(cardData, () =>
        {
            // コールバック関数
            endEvent(false);
        });
    }
    //パラレルworld_主人公追加コードモモンガ追加

    // ==================================================
    // 特殊スキル
    // ==================================================

    void PlayEffect_ExtraMomonga(CardData cardData, System.Action<bool> endEvent)
    {
        // Starts the coroutine and returns at once.
        StartCoroutine(_PlayEffect_ExtraMomonga(cardData, endEvent));
    }

    //バフ(スキル)発動の管理
    //コルーチンに変更
    IEnumerator _PlayEffect_ExtraMomonga(CardData cardData, System.Action<bool> endEvent)
    {
        // The extra effect is started without waiting; its callback invokes endEvent when the
        // effect ends while the switch below runs alongside it.
        SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillExtra(cardData, () =>
        {
            // コールバック関数
            endEvent(false);
        });
        
        // Cases compare SkillID with SkillType values 0, 3 and 4; any other value skips straight
        // to the final yield.
        switch (cardData.SkillID)
        {
            // どれでもない
            case SkillType.NONE:
                yield return new WaitForSeconds(0.5f);
                endEvent(false);
                break;

            // 攻撃力アップ
            case SkillType.REMOVE_FIELD_ONEROW:
                yield return new WaitForSeconds(0.5f);
                
                // Sets MOMONGA_ATTACKUP1 for SkillParam.turn turns at SkillParam.value, with
                // correction info that targets this unit's Attack parameter through index_unit.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.MOMONGA_ATTACKUP1, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.SkillParam.value, null, false, null,
                    PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(PlayerStatusAilement.BaseData.CorrectTarget.UNIT, cardData.SkillParam, ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack, cardData.index_unit));
                
                endEvent(false);
                break;

            // ダメージカット
            case SkillType.DISTINCT_DUMMY_CARD:
                yield return new WaitForSeconds(0.5f);
                // The cut is passed as 1 minus value: a value of 0.3 sends 0.7 to DAMAGE_CUT.
                float cutValue = 1.0f - cardData.SkillParam.value;
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.DAMAGE_CUT, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cutValue);
                endEvent(false);
                break;
        }

        // Ends the coroutine one frame later on every path.
        yield return null;
    }
    



    /// <summary>
    /// スキル処理に応じた適応を行う
    /// </summary>
    /// <param name="cardData">ユニットのデータ</param>
    /// <param name="endEvent">現在実行しているスキルの処理が終了した時に呼ばれる関数</param>
    /// <param name="branch2_extra">発動したスキルのスキル処理</param>
    void PlayEffect_Extra(CardData cardData, System.Action<bool> endEvent, ActiveSkillTrace.Branch2_Extra branch2_extra)
    {
        // Callers return right away; the effect and its waits run as a coroutine on this
        // component.
        StartCoroutine(_PlayEffect_Extra(cardData, endEvent, branch2_extra));
    }

    /// <summary>
    /// 発動したスキルの対象となるプレイヤー以外のステータスを取得する関数
    /// </summary>
    /// <param name="range">スキルの発動レンジ</param>
    /// <returns>対象となる敵</returns>
    private EnemyData[] TargetEnemys(SkillMaster.Range range)
    {
        // Targets are picked from the skill's range: All and Fixed_All take every current enemy,
        // and One or any other range takes one enemy.
        switch (range)
        {
            // ALLかFixed_ALLのどちらか
            case SkillMaster.Range.All:
            case SkillMaster.Range.Fixed_All:
                // ToArray copies the list, so enemies added or removed from CurEnemyDatas while
                // the coroutine waits do not change who is affected.
                return StageManager.Instance.CurEnemyDatas.ToArray();
            
            // ONE
            case SkillMaster.Range.One:
            default:
                // 沼コラと通常では取得の仕方が違っているので条件分岐
                EnemyData targetData =  IsMulti()
                    ? InGameCardManager.Instance.MultiSelectEnemy
                    : InGameCardManager.Instance.SelectEnemy;

                if (targetData == null)
                {
                    // With no selected enemy the leftmost one from InGameCardManager is used
                    // instead.
                    targetData = InGameCardManager.Instance.GetLeftEnemy();
                }

                // Always an array, so callers can loop over the targets for single and all ranges
                // alike.
                return new []{targetData};
        }
    }

    /// <summary>
    /// スキル処理に応じた適応を行うコルーチン
    /// </summary>
    /// <param name="cardData">ユニットのデータ</param>
    /// <param name="endEvent">終了時に呼ばれるコールバック</param>
    /// <param name="branch2_extra">スキル処理(デバフ付与?、スキル回数軽減?など)</param>
    /// <returns></returns>
    IEnumerator _PlayEffect_Extra(CardData cardData, System.Action<bool> endEvent, ActiveSkillTrace.Branch2_Extra branch2_extra)
    {
        //スキル発動後の処理を保持
        System.Action<bool> endEventWrapper = b =>
        {
            //endEventがNullでなければ、実行
            if( endEvent != null ) endEvent( b );
        };

        //マルチの時は、異常を付与しないので、endEventが渡されない
        if (IsMulti())
        {
            //何もない
        }
        //endEventがNullでなければ
        else if ( endEvent != null )
        {
            //何で使用アクティブスキルをこうかにして、その効果を発動させているのかは不明。
            SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillExtra(cardData, () =>
            {
                // コールバック関数
                endEvent(false);
            });
        }

        //状態異常定数
        EnemyStatusAilement.STATUS ailement = EnemyStatusAilement.STATUS.NONE;
        //エフェクト
        GameObject[] calledEffect = null;
        // Always true here and passed to every status Set below as the flag for a player-used
        // skill.
        bool isPlayerUseSkill = true;

        // The card's skill as a plain int, used as the skill ID in recovery effects and
        // heal-conversion statuses.
        int id_skill = cardData.SkillID.GetHashCode();

        // Targets are resolved once, before any wait, so a later change of selected enemy does not
        // redirect this skill.
        EnemyData[] targetEnemys = TargetEnemys( cardData.SkillParam.range );

        // One variable is shared by the three correction lambdas and the ChangeEnemyStatus case;
        // each one overwrites it before calling Set.
        PlayerStatusAilement.ActiveSkillCorrectionInfo c_info;
        
        // Player-wide correction: builds PLAYER-target info with no SkillParam, marks SkillState,
        // sets CHANGE_PLAYER_STATUS for SkillParam.turn turns, then reports completion through
        // endEventWrapper.
        System.Action<ActiveSkillStandbySkillCorrectionParamBase.ParamType, float> cbCorrectionPlayer = (param_correction, value) =>
        {
            int index_unit = 0; // 0をつける理由は、PlayerStatusAilement.BaseData.CorrectTarget.PLAYERであり必要ないから。
            c_info = PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(PlayerStatusAilement.BaseData.CorrectTarget.PLAYER,
                null, param_correction, index_unit);
            
            // SkillState takes the card's SkillTypeId, which marks the card as having an active
            // effect of that type.
            cardData.SkillState = cardData.SkillTypeId;

            PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.CHANGE_PLAYER_STATUS, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, value, null, isPlayerUseSkill, null, c_info);
            
            endEventWrapper(false);
        };
        
        
        // Unit correction with an explicit parameter type (Attack, SkillPower, ...), tied to this
        // card by index_unit, then CHANGE_UNIT_STATUS for SkillParam.turn turns.
        System.Action<ActiveSkillStandbySkillCorrectionParamBase.ParamType, float> cbCorrectionUnit1 = (param_correction, value) =>
        {
            c_info = PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(
                PlayerStatusAilement.BaseData.CorrectTarget.UNIT, cardData.SkillParam, param_correction,
                cardData.index_unit);
            
            cardData.SkillState = cardData.SkillTypeId;

            PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.CHANGE_UNIT_STATUS, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, value, null, isPlayerUseSkill, null, c_info);

           
            endEventWrapper(false);
        };
        
        // Same as cbCorrectionUnit1 but builds the info without a ParamType, for ChangeUnitStatus.
        System.Action<float> cbCorrectionUnit2 = value =>
        {
            c_info = PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(
                PlayerStatusAilement.BaseData.CorrectTarget.UNIT, cardData.SkillParam, cardData.index_unit);
           
            cardData.SkillState = cardData.SkillTypeId;

            PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.CHANGE_UNIT_STATUS, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, value, null, isPlayerUseSkill, null, c_info);

            
            endEventWrapper(false);
        };

        // スキルの種類ごとに処理
        switch (branch2_extra)
        {
            // Every case keeps the same shape: an optional wait, the effect, then usually
            // endEventWrapper(false); in single player endEvent is also invoked by the
            // ActiveSkillExtra callback started above.
            case ActiveSkillTrace.Branch2_Extra.None:
                yield return new WaitForSeconds(0.5f);
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra1_Remove_EnemySkillEffect_ReduceDamage:
                yield return new WaitForSeconds(0.5f);
                //プレイヤー以外の強攻撃低下系スキルを解除
                foreach (EnemyData enemy in targetEnemys)
                {
                    // Ends damage-reduction skills on each targeted enemy's side.
                    enemy.e_data.StopSkill_DamageDec();
                }
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra2_Remove_FieldCard_OneRow:
                yield return new WaitForSeconds(0.5f);
                // PlayEffect_SkillRemoveOneRow waits its own default 0.5 s, so the row goes about
                // 1 s after this case starts and endEventWrapper fires before the removal has run.
                PlayEffect_SkillRemoveOneRow();
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra3_Find_DummyFieldCard:
                yield return new WaitForSeconds(0.5f);
                // Marks every dummy card on the field so it can be told apart.
                InGameCardManager.Instance.DistinctAllDummyCard();
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra4_Remove_DummyFieldCard:
                yield return new WaitForSeconds(0.5f);
                // Removes the FIELD_MIX_DUMMY player status, which takes the dummy cards off the
                // field.
                PlayerStatusAilement.Instance.UnSet( PlayerStatusAilement.STATUS.FIELD_MIX_DUMMY );
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra5_Remove_TrapCard:
                yield return new WaitForSeconds(0.5f);
                PlayerStatusAilement.Instance.UnSet(PlayerStatusAilement.STATUS.FIELD_MIX_TRAP);
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra6_Remove_RandomNumberFieldCard:
                yield return new WaitForSeconds(0.5f);
                // The number to clear comes from UserRandom.Range(1, 14).
                InGameCardManager.Instance.RemoveFieldCard_TargetNumber(UserRandom.Range(1, 14));
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra7_Sleep_Enemy:
                yield return new WaitForSeconds(0.5f);
                
                //プレイヤー以外眠り付与
                foreach (EnemyData enemy in targetEnemys)
                {
                    // Puts every targeted enemy to sleep, with LULLABY as the source skill rather
                    // than the card's own SkillID.
                    enemy.statusAilement.SetAilement(EnemyStatusAilement.STATUS.SLEEP, SkillType.LULLABY, cardData);
                }
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra8_Remove_EnemyBuff_AttackUP:
                yield return new WaitForSeconds(0.2f);
                //プレイヤー以外の高攻撃系バフスキルを1つ解除、エフェクト処理のみ
                foreach (EnemyData enemy in targetEnemys)
                {
                    // Plays the Hit-timing effect on each enemy and keeps the returned objects in
                    // calledEffect, which the Vague check after the switch tests.
                    calledEffect = SingletonMonoBehaviour<EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_ActiveSkill(cardData.SkillID.GetHashCode(), EffectController.EffectTiming.Hit, cardData), enemy.obj.transform);
                    // Ends the enemy's attack-up skills.
                    enemy.e_data.StopSkillsPowerUP();
                }
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra9_Remove_EnemyBuff_DefenseUP:
                yield return new WaitForSeconds(0.2f);
                //プレイヤー以外の高防御系バフスキルを解除、エフェクト処理のみ
                foreach (EnemyData enemy in targetEnemys)
                {
                    calledEffect = SingletonMonoBehaviour<EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_ActiveSkill(cardData.SkillID.GetHashCode(), EffectController.EffectTiming.Hit, cardData), enemy.obj.transform);
                    // Ends the enemy's defense-up skills.
                    enemy.e_data.StopSkillsDeffenceUP();
                }
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra10_Remove_EnemyBuff:
                yield return new WaitForSeconds(0.2f);
                //プレイヤー以外のバフスキルを解除、エフェクト処理のみ
                foreach (EnemyData enemy in targetEnemys)
                {
                    calledEffect = SingletonMonoBehaviour<EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_ActiveSkill(cardData.SkillID.GetHashCode(), EffectController.EffectTiming.Hit, cardData), enemy.obj.transform);
                    // Ends every running skill of the enemy.
                    enemy.e_data.StopAllSkill();
                }
                endEventWrapper(false);
                break;
            
            // ターン伸長
            case ActiveSkillTrace.Branch2_Extra.Extra11_Extend_Time:
                // Has no wait and ignores SkillParam.turn: EXTEND_TIME is set for a fixed 1 turn
                // with value 1.0.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.EXTEND_TIME, CommonDataManager.Instance.m_UserID, 1, false, 1.0f, null, isPlayerUseSkill);
                cardData.SkillState = cardData.SkillTypeId;
                
                endEventWrapper(false);
                break;

            // ストックオープン
            case ActiveSkillTrace.Branch2_Extra.Extra12_Open_Stock:
                yield return new WaitForSeconds(0.5f);
                
                // STOCK_OPEN is set for a fixed 4 turns rather than SkillParam.turn.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.STOCK_OPEN, CommonDataManager.Instance.m_UserID, 4, false, 1.0f, null, isPlayerUseSkill);
                cardData.SkillState = cardData.SkillTypeId;
                
                endEventWrapper(false);
                break;

            // フィールドフィーバー、フィールドをターン経過の度に直列に消す
            case ActiveSkillTrace.Branch2_Extra.Extra13_Field_Serial:
                yield return new WaitForSeconds(0.1f);
                
                // FIELD_FEVER gets -1 as its turn count instead of SkillParam.turn.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.FIELD_FEVER, CommonDataManager.Instance.m_UserID, -1, false, 1.0f, null, isPlayerUseSkill);
                cardData.SkillState = cardData.SkillTypeId;
                
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra14_Remove_BothSidesCard_When_Get_FieldCard:
                yield return new WaitForSeconds(0.5f);
                
                // Lasts SkillParam.turn turns; the effect itself is resolved by
                // PlayerStatusAilement when field cards are taken.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.FIELD_DRAW_REMOVE_BOTH_SIDES, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                cardData.SkillState = cardData.SkillTypeId;

                endEventWrapper(false);
                break;

            //エネミーの状態異常全体付与
            case ActiveSkillTrace.Branch2_Extra.Extra15_Extend_Enemy_Turn:
                yield return new WaitForSeconds(0.3f);
                
                // Sets the player-side ENEMY_TURN_INCREASE status and also pushes each living
                // target's turn counter directly.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.ENEMY_TURN_INCREASE, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                cardData.SkillState = cardData.SkillTypeId;
                
                foreach (EnemyData enemy in targetEnemys)
                {
                    if (enemy.isAlive)
                    {
                        calledEffect = SingletonMonoBehaviour<EffectLoader>.Instance.Call(
                            SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_ActiveSkill(
                                cardData.SkillID.GetHashCode(), EffectController.EffectTiming.Hit, cardData),
                            enemy.obj.transform);
                        // The cast truncates: a value of 2.9 adds 2 turns and a value under 1 adds
                        // none.
                        enemy.AddTurn((int) cardData.SkillParam.value, true);
                    }
                }
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra16_Poison_Enemy_All:
                yield return new WaitForSeconds(0.3f);
                // Only picks the ailement; it is applied to the targets in the block after the
                // switch, which also calls endEventWrapper.
                ailement = EnemyStatusAilement.STATUS.POISON;
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra17_Paralyze_Enemy_All:
                yield return new WaitForSeconds(0.3f);
                // Same deferred path as poison, with PARALYZE.
                ailement = EnemyStatusAilement.STATUS.PARALYZE;
                break;

            //指定した数字のドロー値を強化
            case ActiveSkillTrace.Branch2_Extra.Extra18_DrawConnectNumber:
                // No wait here; the status lasts SkillParam.turn turns with value 1.0.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.DRAW_CERTAIN_CONNECTION, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                cardData.SkillState = cardData.SkillTypeId;
                
                break;

            //ジョーカーを全体に適応させる
            case ActiveSkillTrace.Branch2_Extra.Extra19_MixJoker:
                // Mixes jokers into the field for SkillParam.turn turns, with no wait.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.FIELD_MIX_JOKER, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                cardData.SkillState = cardData.SkillTypeId;

                break;

            case ActiveSkillTrace.Branch2_Extra.ChangeUnitStatus:
                yield return new WaitForSeconds(0.5f);
                // Applies SkillParam.value through the correction without a parameter type.
                cbCorrectionUnit2(cardData.SkillParam.value);
                endEventWrapper(false);
                break;
            
            // 特殊相関
            case ActiveSkillTrace.Branch2_Extra.Extra20_UP_Attack:
            // All these attack-up variants share one path; the master data's SkillParam decides
            // the amount and the scope.
            case ActiveSkillTrace.Branch2_Extra.Extra21_UP_Attack:
            case ActiveSkillTrace.Branch2_Extra.Extra22_UP_Attack:
            case ActiveSkillTrace.Branch2_Extra.Extra23_UP_Attack:
            case ActiveSkillTrace.Branch2_Extra.Extra56_UP_AttackAll:
            case ActiveSkillTrace.Branch2_Extra.Extra57_UP_AttackAll:
                yield return new WaitForSeconds(0.5f);
                // Raises the Attack parameter of this unit by SkillParam.value for SkillParam.turn
                // turns.
                cbCorrectionUnit1( ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack,
                    cardData.SkillParam.value );
                endEventWrapper(false);
                break;
            
            // 特殊相関
            case ActiveSkillTrace.Branch2_Extra.Extra24_UP_SkillPower:
            // Skill-power variants share this path and differ only in SkillParam.
            case ActiveSkillTrace.Branch2_Extra.Extra25_UP_SkillPower:
            case ActiveSkillTrace.Branch2_Extra.Extra26_UP_SkillPower:
            case ActiveSkillTrace.Branch2_Extra.Extra58_UP_SkillPowerAll:
                yield return new WaitForSeconds(0.5f);
                // Same correction as the attack cases, on the SkillPower parameter.
                cbCorrectionUnit1( ActiveSkillStandbySkillCorrectionParamBase.ParamType.SkillPower,
                    cardData.SkillParam.value );
                endEventWrapper(false);
                break;
            
            // プレイヤー相関
            case ActiveSkillTrace.Branch2_Extra.Extra27_DamageCut:
            // All damage-cut and no-damage variants go through the player-wide correction on
            // DamageSelf.
            case ActiveSkillTrace.Branch2_Extra.Extra28_DamageCut:
            case ActiveSkillTrace.Branch2_Extra.Extra29_NoDamage:
            case ActiveSkillTrace.Branch2_Extra.Extra30_NoDamage_Fire:
            case ActiveSkillTrace.Branch2_Extra.Extra31_NoDamage_Water:
            case ActiveSkillTrace.Branch2_Extra.Extra32_NoDamage_Wood:
            case ActiveSkillTrace.Branch2_Extra.Extra33_NoDamage_Light:
                yield return new WaitForSeconds(0.5f);
                
                float damageRate = 1.0f - cardData.SkillParam.value;
                // The raw SkillParam.value is what is passed, so the size of the cut comes from
                // how CHANGE_PLAYER_STATUS reads that value.
                cbCorrectionPlayer( ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageSelf,
                    cardData.SkillParam.value );
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra35_UP_NumberBonus:
                yield return new WaitForSeconds(0.5f);
                
                // NUMBER_BONUS_UP1 for SkillParam.turn turns, value 1.0.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.NUMBER_BONUS_UP1, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                cardData.SkillState = cardData.SkillTypeId;
                
                endEventWrapper(false);
                break;

            //炎の与ダメ減を失く
            case ActiveSkillTrace.Branch2_Extra.Extra36_NoDefense_Fire:
                // SkillState is set before the wait here, while Extra59 sets it after its wait.
                cardData.SkillState = cardData.SkillTypeId;
                
                yield return new WaitForSeconds(0.5f);
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.ENEMY_FIRE_DEFENSE_INVALID, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                
                endEventWrapper(false);
                break;

            //水の与ダメ減を失く
            case ActiveSkillTrace.Branch2_Extra.Extra37_NoDefense_Water:
                cardData.SkillState = cardData.SkillTypeId;
                
                yield return new WaitForSeconds(0.5f);
                
                // Water variant: ENEMY_WATER_DEFENSE_INVALID for SkillParam.turn turns.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.ENEMY_WATER_DEFENSE_INVALID, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                
                endEventWrapper(false);
                break;

            //木の与ダメ減を失く
            case ActiveSkillTrace.Branch2_Extra.Extra38_NoDefense_Wood:
                cardData.SkillState = cardData.SkillTypeId;
                
                yield return new WaitForSeconds(0.5f);
                // The Wood case sets the WIND-named status.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.ENEMY_WIND_DEFENSE_INVALID, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                
                endEventWrapper(false);
                break;

            //光の与ダメ減を失く
            case ActiveSkillTrace.Branch2_Extra.Extra39_NoDefense_Light:
                cardData.SkillState = cardData.SkillTypeId;
                
                // 光
                yield return new WaitForSeconds(0.5f);
                // Light variant: ENEMY_LIGHT_DEFENSE_INVALID.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.ENEMY_LIGHT_DEFENSE_INVALID, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                
                endEventWrapper(false);
                break;

            //闇の与ダメ減を失く
            case ActiveSkillTrace.Branch2_Extra.Extra40_NoDefense_Dark:
                cardData.SkillState = cardData.SkillTypeId;
                
                yield return new WaitForSeconds(0.5f);
                // Dark variant: ENEMY_DARK_DEFENSE_INVALID.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.ENEMY_DARK_DEFENSE_INVALID, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra59_DefenseDown:
                yield return new WaitForSeconds(0.5f);
                cardData.SkillState = cardData.SkillTypeId;

                // Sets all five element defense-invalid statuses at once, each for the same
                // SkillParam.turn turns.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.ENEMY_FIRE_DEFENSE_INVALID,
                    CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.ENEMY_WATER_DEFENSE_INVALID,
                    CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.ENEMY_WIND_DEFENSE_INVALID,
                    CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.ENEMY_LIGHT_DEFENSE_INVALID,
                    CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.ENEMY_DARK_DEFENSE_INVALID,
                    CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);

                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra41_Recovery_On_PhaseFirst:
                yield return new WaitForSeconds(0.3f);
                // Regeneration strength is the card's SKILLPOWER damage source times value: 2000 ×
                // 0.1 gives 200, kept for SkillParam.turn turns.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.REGENERATE, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.DamageSrc[CardData.DamageSrcType.SKILLPOWER.GetHashCode()].Get() * cardData.SkillParam.value, null, isPlayerUseSkill);
                
                cardData.SkillState = cardData.SkillTypeId;
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra42_Recovery_On_PhaseFirst:
                // Two heals: first an immediate one of FloorToInt(source × value), e.g. 1500 ×
                // 0.25 = 375, shown 0.3 s later at healPos.
                float src = cardData.GetActiveSkillSource();
                int healPower = Mathf.FloorToInt(src * cardData.SkillParam.value);
                
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillOptionalRecovery(healPower, id_skill, SingletonMonoBehaviour<EffectController>.Instance.healPos, cardData, 0.1f,0.1f));

                // healPower is then reused for the REBIRTH_FLAME status, based on max HP: totalHp
                // 5000 × subValue1 0.05 = 250.
                healPower = Mathf.FloorToInt(
                    SingletonMonoBehaviour<DeckData>.Instance.totalHp * cardData.SkillParam.subValue1);
                
                cardData.SkillState = cardData.SkillTypeId;
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.REBIRTH_FLAME, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, healPower, null, isPlayerUseSkill);
                
                endEventWrapper(false);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra43_Convert_EnemyDamage_To_PlayerRecovery:
                cardData.SkillState = cardData.SkillTypeId;

                // No wait; the status gets id_skill so the heal it makes later can be tied to this
                // skill.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.ATTACK_DAMAGE_CHANGE_HEALPOWER, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false,
                    cardData.SkillParam.value, null, isPlayerUseSkill, id_skill);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra44_Remove_Compatibility_ReduceDamageEffect:
                cardData.SkillState = cardData.SkillTypeId;

                // All three weaken statuses are set together for SkillParam.turn turns with value
                // 1.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.WATER_COMPATIBILITY_WEAKEN, CommonDataManager.Instance.m_UserID,
                    cardData.SkillParam.turn, false, 1, false, isPlayerUseSkill);
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.WIND_COMPATIBILITY_WEAKEN, CommonDataManager.Instance.m_UserID,
                    cardData.SkillParam.turn, false, 1, false, isPlayerUseSkill);
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.FIRE_COMPATIBILITY_WEAKEN, CommonDataManager.Instance.m_UserID,
                    cardData.SkillParam.turn, false, 1, false, isPlayerUseSkill);

                break;

            case ActiveSkillTrace.Branch2_Extra.Extra45_Remove_WaterCompatibility_ReduceDamageEffect_AgainstFire:
                cardData.SkillState = cardData.SkillTypeId;

                // Water-only variant of Extra44.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.WATER_COMPATIBILITY_WEAKEN, CommonDataManager.Instance.m_UserID,
                    cardData.SkillParam.turn, false, 1, false, isPlayerUseSkill);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra46_Remove_WoodCompatibility_ReduceDamageEffect_AgainstWater:
                cardData.SkillState = cardData.SkillTypeId;

                // Wood-named variant sets the WIND status.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.WIND_COMPATIBILITY_WEAKEN, CommonDataManager.Instance.m_UserID,
                    cardData.SkillParam.turn, false, 1, false, isPlayerUseSkill);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra47_Remove_FireCompatibility_ReduceDamageEffect_AgainstWood:
                cardData.SkillState = cardData.SkillTypeId;

                // Fire-only variant.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.FIRE_COMPATIBILITY_WEAKEN, CommonDataManager.Instance.m_UserID,
                    cardData.SkillParam.turn, false, 1, false,
                    isPlayerUseSkill);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra48_Increase_DarkCompatibility_AgainstLight:
                cardData.SkillState = cardData.SkillTypeId;

                // Raises the light compatibility correction by SkillParam.value for
                // SkillParam.turn turns.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.COMPATIBILITY_CORRECT_VALUE_UP_LIGHT,
                    CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.SkillParam.value,
                    false, isPlayerUseSkill);
                break;

            case ActiveSkillTrace.Branch2_Extra.Extra49_Increase_LightCompatibility_AgainstDark:
                cardData.SkillState = cardData.SkillTypeId;

                // Dark counterpart of Extra48.
                PlayerStatusAilement.Instance.Set(
                    PlayerStatusAilement.STATUS.COMPATIBILITY_CORRECT_VALUE_UP_DARK, CommonDataManager.Instance.m_UserID,
                    cardData.SkillParam.turn, false, cardData.SkillParam.value, false, isPlayerUseSkill);
                break;
            
            case ActiveSkillTrace.Branch2_Extra.Extra50:
                // The cut is again 1 minus value: value 0.2 sends 0.8 to DAMAGE_CUT.
                float sleepCut = 1.0f - cardData.SkillParam.value;

                cardData.SkillState = cardData.SkillTypeId;
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.DAMAGE_CUT, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, sleepCut, null, isPlayerUseSkill);

                // Plus an immediate heal of FloorToInt(totalHp × subValue1), e.g. 5000 × 0.2 =
                // 1000.
                int heal = Mathf.FloorToInt(SingletonMonoBehaviour<DeckData>.Instance.totalHp *
                                            cardData.SkillParam.subValue1);
                StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillOptionalRecovery(heal, id_skill, SingletonMonoBehaviour<EffectController>.Instance.healPos,cardData, 0.1f,0.1f));
                break;
            
            case ActiveSkillTrace.Branch2_Extra.Extra51_UP_Attack_And_UP_Critical_Only_FireUnit:
                // Two correction infos for the same unit, one for Attack and one for Critical, so
                // each status is tied to its parameter.
                PlayerStatusAilement.ActiveSkillCorrectionInfo c_info_atk =
                    PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(
                        PlayerStatusAilement.BaseData.CorrectTarget.UNIT, cardData.SkillParam,
                        ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack, cardData.index_unit);
                
                PlayerStatusAilement.ActiveSkillCorrectionInfo c_info_critical =
                    PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(
                        PlayerStatusAilement.BaseData.CorrectTarget.UNIT, cardData.SkillParam,
                        ActiveSkillStandbySkillCorrectionParamBase.ParamType.Critical, cardData.index_unit);

                Debug.LogWarning(       "炎鹿の威厳"
                );
                
                cardData.SkillState = cardData.SkillTypeId;

                // FIRE_ATK_UP uses value and FIRE_CRITICAL_UP uses subValue1, both for
                // SkillParam.turn turns.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.FIRE_ATK_UP, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.SkillParam.value, null, isPlayerUseSkill, null, c_info_atk);
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.FIRE_CRITICAL_UP, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.SkillParam.subValue1, null, isPlayerUseSkill, null, c_info_critical);
                break;
            
            case ActiveSkillTrace.Branch2_Extra.Extra52_DOWN_DEFENSE_AND_ADD_TURN:
                yield return new WaitForSeconds(0.3f);
                
                PlayerStatusAilement.ActiveSkillCorrectionInfo c_info_def =
                    PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(
                        PlayerStatusAilement.BaseData.CorrectTarget.ENEMY, cardData.SkillParam,
                        ActiveSkillStandbySkillCorrectionParamBase.ParamType.Defense, cardData.index_unit);

                // Each target gets the Hit effect, a DEFFENCE_DOWN ailement from this card, and
                // its turn counter pushed by the truncated subValue1.
                foreach (EnemyData enemy in targetEnemys)
                {
                    calledEffect = SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_ActiveSkill(cardData.SkillID.GetHashCode(), EffectController.EffectTiming.Hit, cardData), enemy.obj.transform);

                    enemy.statusAilement.SetAilement(EnemyStatusAilement.STATUS.DEFFENCE_DOWN, cardData.SkillID, cardData);
                    enemy.AddTurn((int) cardData.SkillParam.subValue1, true);
                }
                endEventWrapper(false);
                break;
            
            case ActiveSkillTrace.Branch2_Extra.Extra53_Invincible_And_UP_Recovery:
                cardData.SkillState = cardData.SkillTypeId;
                
                // 無敵と回復量アップを付与する
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.INVINCIBLE, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, 1.0f, null, isPlayerUseSkill);
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.HEALING_RATE_UP, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn - 1, false, cardData.SkillParam.value, null, isPlayerUseSkill);
                // The card itself is then out of action for FloorToInt(turn) turns, e.g. 3.
                cardData.IncapacitedTurn = Mathf.FloorToInt(cardData.SkillParam.turn);
                break;
            
            case ActiveSkillTrace.Branch2_Extra.DamageCut_And_Convert_EnemyDamage_To_PlayerRecovery:
                cardData.SkillState = cardData.SkillTypeId;
                
                // Unlike Extra50 the raw value goes to DAMAGE_CUT, and subValue1 sets the share of
                // damage turned into healing.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.DAMAGE_CUT, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.SkillParam.value, null, isPlayerUseSkill);
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.ATTACK_DAMAGE_CHANGE_HEALPOWER, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.SkillParam.subValue1, null, isPlayerUseSkill);
                break;
            
            case ActiveSkillTrace.Branch2_Extra.DamageCut_And_Convert_PlayerDamage_To_PlayerRecovery:
                cardData.SkillState = cardData.SkillTypeId;
                
                PlayerStatusAilement.ActiveSkillCorrectionInfo c_info_DamageSelf =
                    PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(
                        PlayerStatusAilement.BaseData.CorrectTarget.PLAYER, cardData.SkillParam,
                        ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageSelf, cardData.index_unit);
                
                // The cut carries DamageSelf correction info for this card; the heal conversion is
                // tagged with the skill's ID.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.DAMAGE_CUT, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.SkillParam.value, null, isPlayerUseSkill, null, c_info_DamageSelf);
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.PLAYER_DAMAGE_CHANGE_HEALPOWER, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.SkillParam.subValue1, null, isPlayerUseSkill, cardData.SkillParam.id);
                break;
            
            
            case ActiveSkillTrace.Branch2_Extra.Extra55_SelfCritical_And_BothSidesCritical:
                // Records the touched skill icon's ID; CheckTrinityAttack uses it at the next
                // normal-attack correction to check the icon and its two neighbours.
                trinityUseId.Add(InGameCardManager.Instance.TouchSkillId);
                break; 
            
            case ActiveSkillTrace.Branch2_Extra.ChangeEnemyStatus:
                // Hit effects play on every target first, then after 0.5 s the correction type
                // picks which enemy parameter changes.
                foreach (EnemyData enemy in targetEnemys)
                {
                    calledEffect = SingletonMonoBehaviour<EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_ActiveSkill(cardData.SkillID.GetHashCode(), EffectController.EffectTiming.Hit, cardData), enemy.obj.transform);
                }
                yield return new WaitForSeconds(0.5f);
                cardData.SkillState = cardData.SkillTypeId;
                switch (cardData.SkillParam.correctionType)
                {
                    case SkillMaster.CorrectionType.Attack:
                        c_info = PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(
                            PlayerStatusAilement.BaseData.CorrectTarget.ENEMY, cardData.SkillParam,
                            ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack, cardData.index_unit);
                        break;
                    case SkillMaster.CorrectionType.Defense:
                        c_info = PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(
                            PlayerStatusAilement.BaseData.CorrectTarget.ENEMY, cardData.SkillParam,
                            ActiveSkillStandbySkillCorrectionParamBase.ParamType.Defense, cardData.index_unit);
                        break;
                    case SkillMaster.CorrectionType.SkillPower:
                        c_info = PlayerStatusAilement.ActiveSkillCorrectionInfo.CreateInstance(
                            PlayerStatusAilement.BaseData.CorrectTarget.ENEMY, cardData.SkillParam,
                            ActiveSkillStandbySkillCorrectionParamBase.ParamType.SkillPower, cardData.index_unit);
                        break;
                    default:
                        Debug.LogError("不正なtype : type=" + cardData.SkillParam.correctionType);
                        // An unknown correction type leaves c_info null, yet the status is still
                        // set.
                        c_info = null;
                        break;
                }

                // The change uses subValue1 as its amount for SkillParam.turn turns.
                PlayerStatusAilement.Instance.Set(PlayerStatusAilement.STATUS.CHANGE_ENEMY_STATUS, CommonDataManager.Instance.m_UserID, cardData.SkillParam.turn, false, cardData.SkillParam.subValue1, null, isPlayerUseSkill, null, c_info);
                endEventWrapper(false);
                break;
            
            case ActiveSkillTrace.Branch2_Extra.Other:
                endEventWrapper(false);
                break;

            default:
                // Logs the branch2_extra held in the skillTrace field.
                Debug.LogError("不正な branch2_extra : branch2_extra=" + skillTrace.branch2_extra);
                break;
        }

        //エネミーの状態異常を絡めたスキルの場合
        if (ailement != EnemyStatusAilement.STATUS.NONE)
        {
            // Applies the poison or paralysis picked above, skipping dead enemies and ones that
            // already have that ailement.
            foreach (EnemyData enemy in targetEnemys)
            {
                if (enemy.isAlive && enemy.statusAilement.Datas[ailement].enabled == false)
                {
                    calledEffect = SingletonMonoBehaviour<EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_ActiveSkill(cardData.SkillID.GetHashCode(), EffectController.EffectTiming.Hit, cardData), enemy.obj.transform);
                    enemy.statusAilement.SetAilement(ailement, cardData.SkillID, cardData);
                }
            }
            // Called once whether or not any enemy was affected.
            endEventWrapper(false);
        }

        //呼び出されたエフェクトがなく、曖昧系スキルの場合は
        if (calledEffect == null && cardData.SkillParam.correctionType == SkillMaster.CorrectionType.Vague)
        {
            // Vague skills that spawned no Hit effect get one here, with no parent transform.
            calledEffect = SingletonMonoBehaviour<EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.GetMasterEffect_ActiveSkill(cardData.SkillID.GetHashCode(), EffectController.EffectTiming.Hit, cardData));
        }

        // The count goes up on every path through the switch, including unknown and error cases.
        cardData.cnt_skill++;
        // Buff icons are refreshed because many cases above changed enemy state.
        InGameManager.Instance.EnemyBufIconUpdate();

        // Marks the resume point at the end, paired with ACTIVESKILL_START in PlayEffect.
        ResumeDataManager.Save(ResumeDataManager.SavePoint.ACTIVESKILL_END);
    }
    

    /// <summary>
    /// Returns right away; after time_wait seconds it starts InGameCardManager's row-removal
    /// coroutine on this component.
    /// </summary>
    public void PlayEffect_SkillRemoveOneRow(float time_wait = 0.5f)
    {
        StartCoroutine(Helper.WaitAction(time_wait, () =>
        {
            StartCoroutine(InGameCardManager.Instance.RemoveFieldCard_OneRow());
        }));
    }

    /// <summary>
    /// Slides the stock layout to its target along a curve, pulses the draw counter, then snaps the
    /// stock back.
    /// </summary>
    IEnumerator Effect_IncreaseDrawCount() {
        Transform target = InGameCardManager.Instance.LayoutStock.transform;
        AnimationCurveCustom curve = InGameCardManager.Instance.curve_StockMoveIncreaseDrawCount;
        Vector3 pos_from = InGameCardManager.Instance.LayoutStock.transform.position;
        Vector3 pos_to = InGameCardManager.Instance.posTo_LayoutStock_IncreaseDrawCount.position;

        float t = 0;
        // Length is the time of the curve's last key; t grows by deltaTime × scale_time, so last
        // key 1.0 and scale_time 2 takes about 0.5 s.
        float timelen = curve.curve[curve.curve.length - 1].time;
        while (t < timelen) {
            t += Time.deltaTime * curve.scale_time;
            float val = curve.curve.Evaluate(t);

            target.position = Vector3.Lerp(pos_from, pos_to, val);
            yield return null;
        }
        // Snaps to the exact target, since the loop can stop a little short of or past it.
        target.position = pos_to;
        yield return new WaitForSeconds(0.2f);

        
        //目標枚数まで増やす
        yield return StartCoroutine(Effect_DrawNumber());

        yield return new WaitForSeconds(0.5f);
        // Restores the first position after the pulse and a 0.5 s hold.
        target.position = pos_from;

        //最後に決められた時間待って終了する
        yield return new WaitForSeconds(0.07f);
    }

    /// <summary>
    /// Pulses the draw-count object's scale along a curve, then plays the number's spread effect.
    /// </summary>
    IEnumerator Effect_DrawNumber() {
        AnimationCurveCustom curve = InGameCardManager.Instance.curveDrawCountObject;
        GameObject target = InGameCardManager.Instance.DrawCountObject.gameObject;

        float t = 0;
        float timelen = curve.curve[curve.curve.length - 1].time;

        Vector3 scale_first = target.transform.localScale;
        while (t < timelen) {
            t += Time.deltaTime * curve.scale_time;
            // Scale factor = curve × scale_amp + 1: curve 0.5 and amp 0.4 give 1.2× the first
            // scale.
            float val = curve.curve.Evaluate(t) * curve.scale_amp + 1f;

            target.transform.localScale = scale_first * val;
            yield return null;
        }
        // Restores the exact first scale so rounding in the loop leaves no drift.
        target.transform.localScale = scale_first;

        SpreadSprite.Play(target, InGameCardManager.Instance.curve_DrawCountNumber);
    }

    /// <summary>
    /// HP割合によって補正
    /// </summary>
    /// <param name="power"></param>
    public void CheckHPCorrectSkilled(ref int power, SkillMaster.Param param, CardData data)
    {
        // Works in float and floors once at the end, so the tier multipliers are not rounded
        // twice.
        float powerB = power;
        
        // HPの割合を求める
        float hpPercent =
            (float) SingletonMonoBehaviour<DeckData>.Instance.curHp / (float) SingletonMonoBehaviour<DeckData>.Instance.totalHp * 100.0f;

        //主人公はIDが異なるため処理を条件分岐
        if (param.id == SkillType.ANGRY_BLOW.GetHashCode() ||
            (data.m_IsMomonga && param.id == SkillType_Momonga.INDEX_7.GetHashCode()))
        {
            // Thresholds are checked from the lowest up: 40 % HP (1200 of 3000) fails < 30 but
            // passes < 50, so power × subValue1; 70 % or more leaves power unchanged.
            if (hpPercent < 30.0f)
            {
                powerB = powerB * param.subValue2;
            }
            else if (hpPercent < 50.0f)
            {
                powerB = powerB * param.subValue1;
            }
            else if (hpPercent < 70.0f)
            {
                powerB = powerB * param.value;
            }
        }
        else if (param.id == SkillType.FLAME_HELL.GetHashCode())
        {
            // Fixed tiers: at 25 % HP a power of 1000 becomes 1500; at 80 % or more no change. A
            // totalHp of 0 makes hpPercent infinite or NaN, so no tier matches.
            if (hpPercent < 10.0f)
            {
                powerB = powerB * 2.0f;
            }
            else if (hpPercent < 30.0f)
            {
                powerB = powerB * 1.5f;
            }
            else if (hpPercent < 40.0f)
            {
                powerB = powerB * 1.4f;
            }
            else if (hpPercent < 60.0f)
            {
                powerB = powerB * 1.3f;
            }
            else if (hpPercent < 80.0f)
            {
                powerB = powerB * 1.2f;
            }
        }

        // FloorToInt truncates the fraction: 1234.9 becomes 1234.
        power = Mathf.FloorToInt(powerB);
    }

    public void AddEffectToPlayer( BattleLogic.AttackInfo info, SkillMaster.Param param, Vector3 pos )
    {
        //攻撃情報から攻撃効果を確認
        SkillType skill = (SkillType)param.id;
        // Only a few skill IDs have player-side hit effects; all others do nothing.
        switch( skill )
        {
            //捨て身演習
            case SkillType.LAST_BLOW:
                // The attacker is out of action for FloorToInt(turn) turns after the blow.
                info.attacker.IncapacitedTurn = Mathf.FloorToInt( param.turn );
                break;
            //絶対必中導具グリエルグ
            case SkillType.ABSOLUTE_SPEAR_GEIBORUGU:
            case SkillType.GOD_SPEAR_GUNGNIR:
            case SkillType.SUCK:
            case SkillType.ICE_SEED:
                // Stores the skill ID on PlayerStatusAilement before the heal starts, so the
                // optional recovery can be traced to this skill.
                PlayerStatusAilement.Instance.id_activeSkill_AttackOptionalRecovery = param.id;
                AbsorptionHP(info.damage, param, pos, info.attacker );
                break;
            default:
                break;
        }
    }

    // ダメージが当たった時に毒や麻痺を付与する可能性チェック
    public void AddEffectToEnemy(BattleLogic.AttackInfo info, SkillMaster.Param param)
    {
        // Starts from the master data's probability and changes it with the target enemy's
        // leader-skill corrections.
        var enemyAilement = EnemyStatusAilement.STATUS.NONE;
        var skill = (SkillType) param.id;
        var enemy = info.target;
        var sucsessBadProbability = param.probability;
        
        switch (skill)
        {
            // Polson
            case SkillType.POISON_FANG:
            case SkillType.CURSE_FANG:
            case SkillType.ANXIETY_SEED:
                enemyAilement = EnemyStatusAilement.STATUS.POISON;
                // Per-ailement correction comes first; the all-ailement correction is then applied
                // to the result.
                sucsessBadProbability = enemy.leaderSkillCorrectionParam.Correction_Float(sucsessBadProbability,LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Poison);
                break;
            
            // Paralyze
            case SkillType.CURSE_BREATH:
            case SkillType.CURSE_FLEA:
                enemyAilement = EnemyStatusAilement.STATUS.PARALYZE;
                sucsessBadProbability = enemy.leaderSkillCorrectionParam.Correction_Float(sucsessBadProbability,LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Paralyze);
                break;
            
            // Stun
            case SkillType.BITE:
            case SkillType.ANGRY_BITE:
            case SkillType.STUN_ATTACK:
            case SkillType.PARAIZE_NAIL:
                enemyAilement = EnemyStatusAilement.STATUS.STUN;
                sucsessBadProbability = enemy.leaderSkillCorrectionParam.Correction_Float(sucsessBadProbability,LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Stun);  
                break;
            
            default:
                break;
        }
        
        // Runs for every skill, even ones with no ailement, which then return on the next line.
        sucsessBadProbability = enemy.leaderSkillCorrectionParam.Correction_Float(sucsessBadProbability,LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_All);
        
        if( enemyAilement == EnemyStatusAilement.STATUS.NONE ) return;
        
        // The final roll and the skip for enemies already afflicted happen in AddAilement.
        AddAilement( enemyAilement, info, sucsessBadProbability ); 
    }

    /// <summary>
    /// 攻撃で吸収したHPをプレイヤーに付与する関数
    /// </summary>
    /// <param name="damage">プレイヤーが「取り出した」与えたダメージ</param>
    /// <param name="param">スキルパラメータ</param>
    /// <param name="pos">取得した回復場所</param>
    /// <param name="data">スキル発動者の情報</param>
    private void AbsorptionHP(int damage, SkillMaster.Param param, Vector3 pos, CardData data)
    {
        // Heals a share of the damage dealt: 800 × subValue1 0.25 = 200, floored.
        int heal = Mathf.FloorToInt(damage * param.subValue1);
        StartCoroutine(SingletonMonoBehaviour<EffectController>.Instance.ActiveSkillOptionalRecovery(heal, param.id, pos, data, 0.1f,0.1f));
    }

    private void AddAilement(EnemyStatusAilement.STATUS ailement, BattleLogic.AttackInfo info, float probability )
    {
        // An enemy that already has this ailement is not rolled again, so the effect is not
        // refreshed.
        if( info.target.statusAilement.IsAilement( ailement ) ) return;
        
        EnemyData enemy = info.target;
        
        // The ailement lands when the roll is below probability, e.g. with 0.3 a roll of 0.25
        // succeeds and 0.3 does not.
        var poserValue = UserRandom.Range(0.0f, 1.0f);
        if (poserValue < probability)
        {
            // The ailement records the attacker's SkillID and card as its source.
            info.target.statusAilement.SetAilement(ailement,info.attacker.SkillID,info.attacker);
        }
    }
    
    /// <summary>
    /// 竜化時に使用するスキル効果の延長
    /// </summary>
    public void BeDragon_Extend()
    {
        // Needs curCardData set by PlayEffect or SetCurCardData; with none set this throws
        // NullReferenceException. Adds exactly 3 turns.
        curCardData.skillData.turn_left += 3;
    }
    
    /// <summary>
    /// 現在使用しているスキルの残りスキルターンを一つ減らす
    /// </summary>
    public void CountDown()
    {
        // Counts down every card in the local array, not only the one in use.
        foreach (var cardData in curCardDatas)
        {
            cardData.skillData.CountDown();
        }
    }
    
    /// <summary>
    /// カードデータを設定
    /// </summary>
    /// <param name="index">カード配列番号</param>
    public void SetCurCardData(int index)
    {
        // Picks by array position; an index outside curCardDatas throws IndexOutOfRangeException.
        curCardData = curCardDatas[index];
    }

    #region 再チャージ(一度ターンが起こるまで再チャージ不可)
    
    /// <summary>
    /// Each entry returns a coroutine, so NextTurnSkill can wait for one deferred attack before
    /// starting the next.
    /// </summary>
    public delegate IEnumerator NextTurn();
    /// <summary>
    /// Filled by the Group178 attack branch and emptied only by NextTurnSkill.
    /// </summary>
    public List<NextTurn> nextTurnSkills = new List<NextTurn>();
    #endregion

    public IEnumerator NextTurnSkill()
    {
        // Runs queued attacks one after another in the order queued; adding to the list during
        // this loop would make the List enumerator throw InvalidOperationException.
        foreach (var action in nextTurnSkills)
        {
            yield return StartCoroutine(action());
        }

        // Entries are nulled before Clear, so each queued closure, with the card and callback it
        // holds, is released.
        for (int i = 0; i < nextTurnSkills.Count; i++)
        {
            nextTurnSkills[i] = null;
        }
        nextTurnSkills.Clear();

        // Reset only after every queued attack has finished.
        IsNextTurnSkill = false;

        yield return null;
    }

    //通常攻撃補正系-------------------------------------------------------
    
    /// <summary>
    /// アクティブスキルによる通常攻撃補正
    /// </summary>
    public void NormalAttackCorrectionBySkill()
    {
        // The only normal-attack correction here is the trinity check.
        CheckTrinityAttack();
    }
    
    /// <summary>
    /// Icon IDs recorded by Extra55, waiting for the next CheckTrinityAttack.
    /// </summary>
    private List<int> trinityUseId = new List<int>();
    
    public void CheckTrinityAttack()
    {
        foreach (var v in trinityUseId)
        {
            // Only IDs 1 to 4 have both neighbours: ID 2 checks icons 1, 2 and 3; IDs 0 and 5 or
            // more are ignored.
            if (0 < v && v < 5)
            {
                // ID 4 reaches icon 5, so SkillIcon needs at least six entries.
                int[] target = new[] {v - 1, v, v + 1};
                List<CardData> useCardData = new List<CardData>();
                foreach (var t in target)
                {
                    if (InGameCardManager.Instance.SkillIcon[t].GetCardData().IsAttack)
                    {
                        useCardData.Add(InGameCardManager.Instance.SkillIcon[t].GetCardData());
                    }
                }

                // Criticals are given only if all three icons hold attack cards; with two of three
                // nobody gets one.
                if (useCardData.Count == target.Count())
                {
                    foreach (var u in useCardData)
                    {
                        u.SetCritical(true);
                    }
                }
            }
        }

        // The list is emptied after every check, so each recorded ID gives at most one bonus; a
        // duplicated ID is checked twice in that same pass.
        trinityUseId.RemoveAll(x => true);
        trinityUseId.Clear();
    }
}
