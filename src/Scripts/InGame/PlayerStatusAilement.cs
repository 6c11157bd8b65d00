using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerStatusAilement : SingletonMonoBehaviour<PlayerStatusAilement>
{
    #region - InnerClass -
    public class Data
    {
        public STATUS type;
        public float val;
        public int turnleft;
        public Data(STATUS type)
        {
            this.type = type;
        }
    }

    public class ActiveSkillCorrectionInfo
    {
        public BaseData.CorrectTarget target;
        public ActiveSkillStandbySkillCorrectionParamBase.ParamType correction_param;
        public SkillMaster.Param skillParam;
        public int index;

        private ActiveSkillCorrectionInfo() { }

        public SkillMaster.Range range { get; private set; }
        public SkillMaster.Element element { get; private set; }
        public SkillMaster.Tribe tribe { get; private set; }
        public SkillMaster.CharaType type_chara { get; private set; }
        private void Init(BaseData.CorrectTarget target, SkillMaster.Param sParam, ActiveSkillStandbySkillCorrectionParamBase.ParamType? paramType, int index)
        {
            ActiveSkillStandbySkillCorrectionParamBase.ParamType param_type;
            if (paramType == null)
            {
                param_type = ActiveSkillStandbySkillCorrectionParamBase.GetParamType(sParam.correctionType);
            }
            else
            {
                param_type = paramType.Value;
            }
            if (!IsValid(target, param_type))
            { Debug.LogError("不正な値です target = " + target.ToString() + " , correction_param = " + param_type.ToString()); }
            this.target = target;
            this.correction_param = param_type;
            this.index = index;
            skillParam = sParam;
            if (sParam == null)
            {
                this.range = SkillMaster.Range.None;
                this.element = SkillMaster.Element.None;
                this.tribe = SkillMaster.Tribe.None;
                this.type_chara = SkillMaster.CharaType.None;
            }
            else
            {
                this.range = sParam.range;
                this.element = sParam.element;
                this.tribe = sParam.tribe;
                this.type_chara = sParam.charaType;
            }
        }
        public static ActiveSkillCorrectionInfo CreateInstance(BaseData.CorrectTarget target, SkillMaster.Param sParam, int index)
        {
            ActiveSkillCorrectionInfo instance = new ActiveSkillCorrectionInfo();
            instance.Init(target, sParam, null, index);
            return instance;
        }
        public static ActiveSkillCorrectionInfo CreateInstance(BaseData.CorrectTarget target, SkillMaster.Param sParam, ActiveSkillStandbySkillCorrectionParamBase.ParamType type_param, int index)
        {
            ActiveSkillCorrectionInfo instance = new ActiveSkillCorrectionInfo();
            instance.Init(target, sParam, type_param, index);
            return instance;
        }

        public static bool IsValid(BaseData.CorrectTarget target, ActiveSkillStandbySkillCorrectionParamBase.ParamType type_param)
        {
            bool isValid;
            switch (target)
            {
                case BaseData.CorrectTarget.UNIT:
                    switch (type_param)
                    {
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.SkillPower:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Skill:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageTarget:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.RecoveryTarget:
                            isValid = true;
                            break;
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Critical:
                            Debug.LogError("クリティカル率の補正処理　未実装です");
                            isValid = true;
                            break;
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Defense:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageSelf:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.RecoverySelf:
                            isValid = false;
                            break;
                        default:
                            isValid = false;
                            Debug.LogError("存在しないtype_param : type_param=" + type_param.ToString());
                            break;
                    }
                    break;
                case BaseData.CorrectTarget.ENEMY:
                    switch (type_param)
                    {
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.SkillPower:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Defense:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Skill:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageSelf:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageTarget:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.RecoverySelf:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.RecoveryTarget:
                            isValid = true;
                            break;
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Critical:
                            isValid = false;
                            break;
                        default:
                            isValid = false;
                            Debug.LogError("存在しないtype_param : type_param=" + type_param.ToString());
                            break;
                    }
                    break;
                case BaseData.CorrectTarget.PLAYER:
                    switch (type_param)
                    {
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageSelf:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.RecoverySelf:
                            isValid = true;
                            break;
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.SkillPower:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Defense:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Skill:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageTarget:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.Critical:
                        case ActiveSkillStandbySkillCorrectionParamBase.ParamType.RecoveryTarget:
                            isValid = false;
                            break;
                        default:
                            isValid = false;
                            Debug.LogError("存在しないtype_param : type_param=" + type_param.ToString());
                            break;
                    }
                    break;
                default:
                    isValid = false;
                    Debug.LogError("存在しないtarget : target = " + target);
                    break;
            }
            return isValid;
        }
    }
    /// <summary>
    /// 状態異常種類
    /// </summary>
    public enum STATUS
    {
        NONE = 0,       // 状態異常無し
        DRAW_DECREASE_DAMAGE_ENEMY = 1,     //EM-05　山札が消費される毎に、敵が5000しか攻撃してこない
        DRAW_MORE_4CARD_LESS_DAMAGE_ENEMY = 2, //EM-06　山札が攻撃されると敵が攻撃してこない。山札が残り４枚になると敵が５０００ダメを与える
        DRAW_NO_DAMAGE_ENEMY = 3, //EM-07　山札が攻撃されると敵が攻撃してこない。
        DRAW_MORE_6CARD_NO_DAMAGE_ENEMY = 4,    //EM-08　山札が攻撃されると敵が攻撃してこない。山札が７枚以下になると敵が攻撃してこない。
        LIMIT_DRAW_3 = 5,   //EM-09　プレイヤーが引けるカードが残り３枚になると敵が攻撃してこない
        DARK = 6,           //EM-11　場札全体が暗転
        FIELD_DARKNESS_CARD = 7,    //EM-12　場札全体にエンブレムが見えなくなる
        FIELD_DARKNESS_NUMBER = 8,    //EM-13　場札全体に数字が見えなくなる
        CONSTRAINT_DRAW_CRADNUMBER = 9,  //EM-14　山札を消費すると、残りの山札から上の４枚の数字が同じに。（これ以降は、山札を消費する度に一番上にあるカードの数字が４枚の山札を書き換える）
        CONSTRAINT_FIELD_CRADNUMBER = 10,  //EM-15　場札の消費が開始されると。（全てのラインに対して）消費する予定のカード４枚の数字が同じに(消費するカードがキャラの場合、対象外、空カードの場合、その数字は同じカードがくるまで継続)
        ADD_FIELD_ONEROW = 11,  //EM-16　場札の中で、大きい数字と小さい数字を交互に配置する※既存のラインの下に１ライン増加して配置
        SEAL_FIELD_LINE = 12,   //EM-17　場札の横３つのラインのうち、排出できる（※消費するカードのライン）ラインが１つランダムで交換不可に
        SEAL_CHARACTER = 13,    //EM-18　キャラを除く、場札が使用不能になる
        SEAL_BOOSTCARD = 14,    //EM-19　「ブロストカードが封印される
        FIELD_MIX_DUMMY = 15,   //EM-20　場札（出現時ｘ交換毎）に15%の確率でダミーのカードが混入
        CARD_TEXTURE_KANJI = 16,    //EM-21　場札（出現時ｘ交換毎）のカードの数字が漢数字になります
        MIRRORCARD = 17,
        DRAW_DECREASE_ENEMYTURN = 18,   //EM-24　山札が残り4枚になると、敵が行動しなくなる
        DRAW_ADD_ENEMY_ATK = 19,    //EM-25　山札消費の都度、１０％の確率で敵の攻撃力が２０％増加する。山札を消費した分以上に増加
        FIELD_LESS_CONNECTION = 20, //EM-27　場札の数字が無作為に、そろい難くなる
        FIELD_MIX_TRAP = 21,        //EM-28　場札（出現時ｘ交換毎）に8割の確率でOOOが混入(※出現率約25％(トラップの名前のみ)　トラップの内容はそのウェーブの間、そのまま残留)
        STOCK_PARALYZE = 22,    // EM-29　山札消費時　DUEL～３連続で麻痺する（排出失敗）
        FIELD_PARALYZE = 23,    //EM-30　場札の交換の都度、排出できない場札が１つ増加
        POISON_FIELD=24,        //EM-31　毒　場札を作成する度、最大HPの1%最小数10を１回攻撃する
        POISON_STOCK=25,        //EM-32　毒　山札消費する度、最大HPの1%最小数10を１回攻撃する
        SLOW = 26,          //EM-33　敵の行動順が毎ターン１低下　(時間か消費し易くなる)
        FIELD_SAME_NUMBER = 27, //EM-35　場札全体が選択したカードの数字と同じになる
        DAMAGE_STAGE = 28, //EM-36　ステージ効果が敵味方双方にダメージ(OOO 10000 固定値ダメージ効果)
        DAMAGE_STAGE_FIRE = 29, //EM-37　ステージ効果（炎属性のみ攻撃範囲内なら）
        DAMAGE_STAGE_WATER = 30, //EM-38　ステージ効果（水属性のみ攻撃範囲内なら）
        DAMAGE_STAGE_WOOD = 31, //EM-39　ステージ効果（風属性のみ攻撃範囲内なら）
        DAMAGE_STAGE_LIGHT = 32, //EM-40　ステージ効果（光属性のみ攻撃範囲内なら）
        DAMAGE_STAGE_DARK = 33,  //EM-41　ステージ効果（闇属性のみ攻撃範囲内なら）
        CARD_PETRIFY = 34,          //EM-42　場札が30%硬化(作成時、単体固定で場札のカード数×30%の枚数を硬化(重複なし。キャラ、硬化済のカードは硬化対象外))
        CARD_TEXTURE_CONFUSION = 35,//EM-43　場札のカードのアイコンと文字が逆転(場投入時のビジュアルのみ)
        CARD_TEXTURE_ROMA = 36,     //EM-44　場札の数字がローマ数字になります
        FIELD_OPEN_BOOST_CARD = 37, //EM-45　ブロスト召喚のカードが中に浮きます　キャラカードのブロスト召喚カードの色を薄くする
        EXTEND_TIME = 38,           //EM-46　制限時間が他者依らず20秒に設定されます
        DRAW_CERTAIN_CONNECTION = 39,   //EM-47　山札が、強制的に繋がる様になります。「1組」で繋がるように設定されます
        STOCK_OPEN = 40,            //EM-48　山札か見れる様になります。
        FIELD_MIX_JOKER = 41,         //EM-49　場札（出現時ｘ交換毎）に3割の確率でジョーカーが混入   
        SUPPORT_GET_FIELD_CARD = 42,  //EM-50　サポート効果が【山札指定併用】 (山札を攻撃する度に全ての場札のカードが表になり、山札を消費する”次”の行だけ受け取ることが出来る)
        FIELD_1_TO_6_ONLY = 43,         //EM-51　場札（出現時ｘ交換毎）に6以下のカードは混入しなくなる
        DRAW_1_TO_6_ONLY = 44,          //EM-52　山札が、６以下のみ引くことが出来る状態になります(既存の場札への影響はなし)(引き直し不可)
        CARDNUMBER_1_TO_6_ONLY = 45,    //EM-53　山札＋場札が、6以下のカードしか存在しなくなる
        FIELD_FEVER=46,                 //EM-54　場全部のカードを排出した場合、1カード2倍のスコアとなる。1カード目排出で倍数起動、5カードまで加算
        FIELD_DRAW_REMOVE_BOTH_SIDES = 47,  //EM-55　山札を消費した際に、その列の左右隣の列も同じカードが消滅する
        REGENERATE = 48, //EM-71　リジェネ状態
        REBIRTH_FLAME = 49, //EM-72　蘇り状態(判定がないため字は出ません)
        DRAGON_DEF_DOWN1=50, //EM-87　ドラゴンの防御力ダウン１
        DRAGON_DEF_DOWN2=51, //EM-88　ドラゴンの防御力ダウン２
        INVINCIBLE = 52,    //超絶無敵
        DAMAGE_INVALID = 53, // ダメージ無効
        DAMAGE_INVALID_FIRE = 54, // ダメージ無効　炎属性
        DAMAGE_INVALID_WATER = 55, // ダメージ無効　水属性
        DAMAGE_INVALID_FOREST = 56, // ダメージ無効　森属性
        DAMAGE_INVALID_LIGHT = 57, // ダメージ無効　光属性
        DAMAGE_INVALID_DARK = 58,// ダメージ無効　闇属性
        ENEMY_DEFENSE_INVALID = 59, // 敵の防御力無効化状態
        ENEMY_FIRE_DEFENSE_INVALID = 60, // 敵の防御力無効化状態　炎属性
        ENEMY_WATER_DEFENSE_INVALID = 61, // 敵の防御力無効化状態　水属性
        ENEMY_WIND_DEFENSE_INVALID = 62, // 敵の防御力無効化状態　森属性
        ENEMY_LIGHT_DEFENSE_INVALID = 63, // 敵の防御力無効化状態　光属性
        ENEMY_DARK_DEFENSE_INVALID = 64, // 敵の防御力無効化状態　闇属性

        FIRE_ATK_UP = 65, // 自身の攻撃力上昇　炎属性
        WATER_ATK_UP = 66, // 自身の攻撃力上昇　水属性
        WIND_ATK_UP = 67, // 自身の攻撃力上昇　森属性
        LIGHT_ATK_UP = 68, // 自身の攻撃力上昇　光属性
        DARK_ATK_UP = 69,// 自身の攻撃力上昇　闇属性
        TYPE_HP_ATK_UP = 70, // 自身の攻撃力上昇　体力タイプ
        TYPE_ATTACK_ATK_UP = 71, // 自身の攻撃力上昇　攻撃タイプ
        TYPE_RECOVERY_ATK_UP = 72, // 自身の攻撃力上昇　回復タイプ
        TYPE_SKILL_ATK_UP = 73, // 自身の攻撃力上昇　技能タイプ
        TYPE_SUPPORT_ATK_UP = 74, // 自身の攻撃力上昇　補助タイプ

        FIRE_ATK_UP2 = 75, // 自身の攻撃力上昇　炎属性　上昇率大
        WATER_ATK_UP2 = 76, // 自身の攻撃力上昇　水属性　上昇率大
        WIND_ATK_UP2 = 77, // 自身の攻撃力上昇　森属性　上昇率大
        LIGHT_ATK_UP2 = 78, // 自身の攻撃力上昇　光属性　上昇率大
        DARK_ATK_UP2 = 79,// 自身の攻撃力上昇　闇属性　上昇率大
        TYPE_HP_ATK_UP2 = 80, // 自身の攻撃力上昇　体力タイプ　上昇率大
        TYPE_ATTACK_ATK_UP2 = 81, // 自身の攻撃力上昇　攻撃タイプ　上昇率大
        TYPE_RECOVERY_ATK_UP2 = 82, // 自身の攻撃力上昇　回復タイプ　上昇率大
        TYPE_SKILL_ATK_UP2 = 83, // 自身の攻撃力上昇　技能タイプ　上昇率大
        TYPE_SUPPORT_ATK_UP2 = 84, // 自身の攻撃力上昇　補助タイプ　上昇率大

        FIRE_SP_UP = 85, // 自身のスキルパワー上昇　炎属性
        WATER_SP_UP = 86, // 自身のスキルパワー上昇　水属性
        WIND_SP_UP = 87, // 自身のスキルパワー上昇　森属性
        LIGHT_SP_UP = 88, // 自身のスキルパワー上昇　光属性
        DARK_SP_UP = 89,// 自身のスキルパワー上昇　闇属性
        TYPE_HP_SP_UP = 90, // 自身のスキルパワー上昇　体力タイプ
        TYPE_ATTACK_SP_UP = 91, // 自身のスキルパワー上昇　攻撃タイプ
        TYPE_RECOVERY_SP_UP = 92, // 自身のスキルパワー上昇　回復タイプ
        TYPE_SKILL_SP_UP = 93, // 自身のスキルパワー上昇　技能タイプ
        TYPE_SUPPORT_SP_UP = 94, // 自身のスキルパワー上昇　補助タイプ

        FIRE_SP_UP2 = 95, // 自身のスキルパワー上昇　炎属性　上昇率大
        WATER_SP_UP2 = 96, // 自身のスキルパワー上昇　水属性　上昇率大
        WIND_SP_UP2 = 97, // 自身のスキルパワー上昇　森属性　上昇率大
        LIGHT_SP_UP2 = 98, // 自身のスキルパワー上昇　光属性　上昇率大
        DARK_SP_UP2 = 99,// 自身のスキルパワー上昇　闇属性　上昇率大
        TYPE_HP_SP_UP2 = 100, // 自身のスキルパワー上昇　体力タイプ　上昇率大
        TYPE_ATTACK_SP_UP2 = 101, // 自身のスキルパワー上昇　攻撃タイプ　上昇率大
        TYPE_RECOVERY_SP_UP2 = 102, // 自身のスキルパワー上昇　回復タイプ　上昇率大
        TYPE_SKILL_SP_UP2 = 103, // 自身のスキルパワー上昇　技能タイプ　上昇率大
        TYPE_SUPPORT_SP_UP2 = 104, // 自身のスキルパワー上昇　補助タイプ　上昇率大

        DAMAGE_CUT = 105, // ダメージカット
        FIRE_DAMAGE_CUT = 106, // ダメージカット　炎属性
        WATER_DAMAGE_CUT = 107, // ダメージカット　水属性
        WIND_DAMAGE_CUT = 108, // ダメージカット　森属性
        LIGHT_DAMAGE_CUT = 109, // ダメージカット　光属性
        DARK_DAMAGE_CUT = 110, // ダメージカット　闇属性
        DAMAGE_CUT2 = 111, // ダメージカット　上昇率大
        FIRE_DAMAGE_CUT2 = 112, // ダメージカット　炎属性　上昇率大
        WATER_DAMAGE_CUT2 = 113, // ダメージカット　水属性　上昇率大
        WIND_DAMAGE_CUT2 = 114, // ダメージカット　森属性　上昇率大
        LIGHT_DAMAGE_CUT2 = 115, // ダメージカット　光属性　上昇率大
        DARK_DAMAGE_CUT2 = 116,// ダメージカット　闇属性　上昇率大
        CANCEL_AILEMENT_ENEMYSKILL = 117, //敵のスキルによる状態異常無効化
        RESISTANCE_AILEMENT_ENEMYSKILL = 118, //敵のスキルによる状態異常耐性
        RESISTANCE_POISON = 119, //毒の状態異常耐性
        RESISTANCE_PARALYZE = 120, //麻痺の状態異常耐性
        RESISTANCE_PETRIFY = 121, //石化の状態異常耐性
        RESISTANCE_SEAL = 122, //封印の状態異常耐性
        FIRE_COMPATIBILITY_WEAKEN = 123,	//敵の相性補正値減少　炎
        WATER_COMPATIBILITY_WEAKEN = 124,	//敵の相性補正値減少　水
        WIND_COMPATIBILITY_WEAKEN = 125,	//敵の相性補正値減少　風
        ENEMY_TURN_INCREASE = 126,	//敵による行動までのターン増加
        COMPATIBILITY_CORRECT_VALUE_UP_LIGHT = 127,	//相性補正値上昇　光
        COMPATIBILITY_CORRECT_VALUE_UP_DARK = 128,	//相性補正値上昇　闇
        HEALING_RATE_UP = 129,	//回復スキルの数値上昇
        CRITICAL_UP = 130,	//クリティカル率上昇
        FIRE_CRITICAL_UP = 131,	//クリティカル率上昇　炎
        WATER_CRITICAL_UP = 132,	//クリティカル率上昇　水
        FOREST_CRITICAL_UP = 133,	//クリティカル率上昇　森
        LIGHT_CRITICAL_UP = 134,	//クリティカル率上昇　光
        DARK_CRITICAL_UP = 135,	//クリティカル率上昇　闇
        ATTACK_DAMAGE_CHANGE_HEALPOWER = 136,	//与えたダメージ分のHP回復　炎,水,風,光,闇共通
        PLAYER_DAMAGE_CHANGE_HEALPOWER = 137,	//プレイヤーが受けたダメージ分を回復　翠玉,紅玉,蒼玉,黒玉,白玉共通
        DRAW_FIELD_SAME_CARD = 138,	//山札及び場札のカードを、同じカードにする。
                                    //プレイヤー操作により、山札及び場札の配置が変更できなくなる
        NUMBER_BONUS_UP1 = 139, //数択増加倍率を3倍に上書きする
        REDUCE_TIME = 140, //十連カットイン以外で一部能力が発動しても時間を3秒短縮する
        DRAW_LESS_CONNECTION = 141, //山札が繋がり難くなる
        SHUFFLE = 142, //シャッフルカード
        MOMONGA_ATTACKUP1 = 143, //攻撃がUPする
        MOMONGA_DAMAGECUT1 = 144, //受けるダメージが減る

        DRAW_FIELD_OVER6_OR_UNDER5 = 145, //EM-56 场上6以下或5以上数字的卡不会被消除
        STUN_PLAYER = 146,   //EM-57 眩晕 随机属性 持续一回合
        CHANGE_ENEMY_STATUS = 147,//EM-58 使全场的怪物解除属性弱点反应
        CHANGE_UNIT_STATUS = 148, //EM-59 与本状态相反
        CHANGE_PLAYER_STATUS = 149, //EM-60 使玩家卡组出现 5个随机属性卡（加入场上） 重复可以同类属性增加伤害比率


        MAX,
    }
    #endregion

    #region - Public Methods -
    /// <summary>
    /// 敵の攻撃力自分にアップ状態であるか？
    /// </summary>
    /// <param name="isInvalid">ダメージ値補正状態か？= true</param>
    /// <returns></returns>
    public bool IsUP_Attack_Enemy(EnemyData enemy)
    {
        return enemy.activeSkillCorrectionParam.isUP_Attack;
    }

    /// <summary>
    /// 敵のスキルパワーアップ状態であるか？
    /// </summary>
    /// <param name="enemy"></param>
    /// <returns></returns>
    public bool IsUP_SkillPower_Enemy(EnemyData enemy)
    {
        return enemy.activeSkillCorrectionParam.isUP_SkillPower;
    }

    /// <summary>
    /// 敵の防御力アップ状態であるか？
    /// </summary>
    /// <param name="enemy"></param>
    /// <returns></returns>
    public bool IsUP_Defense_Enemy(EnemyData enemy)
    {
        return enemy.activeSkillCorrectionParam.isUP_Defense;
    }

    /// <summary>
    /// 敵の攻撃力ダウン状態であるか？
    /// </summary>
    /// <param name="isInvalid">ダメージ値補正状態か？= true</param>
    /// <returns></returns>
    public bool IsDown_Attack_Enemy(EnemyData enemy)
    {
        return enemy.activeSkillCorrectionParam.isDown_Attack;
    }

    /// <summary>
    /// 敵のスキルパワーダウン状態であるか？
    /// </summary>
    /// <param name="enemy"></param>
    /// <returns></returns>
    public bool IsDown_SkillPower_Enemy(EnemyData enemy)
    {
        return enemy.activeSkillCorrectionParam.isDown_SkillPower;
    }

    /// <summary>
    /// 敵の防御力ダウン状態であるか？
    /// </summary>
    /// <param name="enemy"></param>
    /// <returns></returns>
    public bool IsDown_Defense_Enemy(EnemyData enemy)
    {
        return enemy.activeSkillCorrectionParam.isDown_Defense;
    }

    /// <summary>
    /// ユニットの攻撃力自分にアップ状態であるか？
    /// </summary>
    /// <param name="isInvalid">ダメージ値補正状態か？= true</param>
    /// <returns></returns>
    public bool IsUP_Attack_Unit(CardData unit)
    {
        return unit.activeSkillCorrectionParam.isUP_Attack;
    }

    /// <summary>
    /// ユニットのスキルパワーアップ状態であるか？
    /// </summary>
    /// <param name="enemy"></param>
    /// <returns></returns>
    public bool IsUP_SkillPower_Unit(CardData unit)
    {
        return unit.activeSkillCorrectionParam.isUP_SkillPower;
    }

    /// <summary>
    /// ユニットの攻撃力ダウン状態であるか？
    /// </summary>
    /// <param name="isInvalid">ダメージ値補正状態か？= true</param>
    /// <returns></returns>
    public bool IsDown_Attack_Unit(CardData unit)
    {
        return unit.activeSkillCorrectionParam.isDown_Attack;
    }

    /// <summary>
    /// ユニットのスキルパワーダウン状態であるか？
    /// </summary>
    /// <param name="enemy"></param>
    /// <returns></returns>
    public bool IsDown_SkillPower_Unit(CardData unit)
    {
        return unit.activeSkillCorrectionParam.isDown_SkillPower;
    }

    public bool IsBadStatus(PlayerStatusAilement.STATUS status)
    {
        PlayerStatusAilementMaster.Param param = master.sheets[0].list[(int)status];
        return param.category == PlayerStatusAilementMaster.Category.Bad;
    }

    public bool IsMulti()
    {
        return InGameNetWorkManager.IsMulti();
    }

    private PlayerStatusAilementMaster master = DataLoader.GetMasterData<PlayerStatusAilementMaster>();
    public static readonly STATUS[] statusPoisonArray = { STATUS.POISON_FIELD , STATUS.POISON_STOCK };
    public static readonly STATUS[] statusParalyzeArray = { STATUS.FIELD_PARALYZE , STATUS.STOCK_PARALYZE };
    public static readonly STATUS[] statusDarkArray = { STATUS.FIELD_DARKNESS_CARD, STATUS.FIELD_DARKNESS_NUMBER , STATUS.DARK };
    public static readonly STATUS[] statusSealArray = { STATUS.SEAL_BOOSTCARD , STATUS.SEAL_CHARACTER , STATUS.SEAL_FIELD_LINE };
    public static readonly STATUS[] statusPetrifyArray = { STATUS.CARD_PETRIFY, };
    public float GetProbability(STATUS status)
    {
        float val;
        if (IsInclude(statusDarkArray, status))
        { val = this.probability_dark; val = DeckData.Instance.leaderSkillCorrectionParam.Correction_Float(val, LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Dark); }
        else if (IsInclude(statusParalyzeArray, status))
        { val = this.probability_paralyze; val = DeckData.Instance.leaderSkillCorrectionParam.Correction_Float(val, LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Paralyze); }
        else if (IsInclude(statusPetrifyArray, status))
        { val = this.probability_petrify; val = DeckData.Instance.leaderSkillCorrectionParam.Correction_Float(val, LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Petrify); }
        else if (IsInclude(statusPoisonArray, status))
        { val = this.probability_poison; val = DeckData.Instance.leaderSkillCorrectionParam.Correction_Float(val, LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Poison); }
        else if (IsInclude(statusSealArray, status))
        { val = this.probability_seal; val = DeckData.Instance.leaderSkillCorrectionParam.Correction_Float(val, LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_Seal); }
        else
        { val = 1f; }
        return val;
    }
    private static bool IsInclude<T>(T[] array, T item)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].Equals(item)) return true;
        }
        return false;
    }
    public int damage_poison_stock
    {
        get
        { return Mathf.FloorToInt(baseData[(int)PlayerStatusAilement.STATUS.POISON_STOCK].GetValue(null)) ; }
    }
    public int damage_poison_field
    {
        get
        { return Mathf.FloorToInt(baseData[(int)PlayerStatusAilement.STATUS.POISON_FIELD].GetValue(null)); }
    }

    /// <summary>
    /// 全状態異常の値を元に戻す
    /// </summary>
    public void Init()
    {
        //遅延初期化を避けるには　遅くする
        cnt_RunData = new Dictionary<STATUS, int>();

        baseData = new BaseData[(int)STATUS.MAX];
        for (int i = 0; i < baseData.Length; i++)
        {
            baseData[i] = new BaseData();
            baseData[i].Init((STATUS)i);
        }

        baseData[(int)STATUS.DARK].action_first_late = () => {
            CoroutineManager.Start(Helper.WaitAction(0.5f, () => { InGameCardManager.Instance.TurnUpFieldCards_toReversed(1); }));
        };
        baseData[(int)STATUS.DARK].action_end_late = () => {
            InGameCardManager.Instance.TurnUpFieldCards_toNotReversed();
        };

        baseData[(int)STATUS.MIRRORCARD].action_beforeCreateField = () =>
        {
            InGameManager.Instance.MirrorAllCard(true);
        };
        baseData[(int)STATUS.MIRRORCARD].action_end = () =>
        {
            InGameManager.Instance.MirrorAllCard(false);
        };

        baseData[(int)STATUS.FIELD_DARKNESS_CARD].action_afterCreateField = () =>
        {
            foreach (var line in InGameCardManager.Instance.FieldCardInfos)
            {
                int numOpen = 0;
                int numClose = line.cards.Count - 1;
                if (numClose > 0)
                {//空カードの数が最大列なら起こりうる
                    for (int i = numOpen; i < numClose; i++) InGameCardManager.Instance.DarkCard(line.cards[i], 0.18f);
                    for (int i = numClose; i < line.cards.Count; i++) InGameCardManager.Instance.BrightCard(line.cards[i]);
                }
            }
        };
        baseData[(int)STATUS.FIELD_DARKNESS_CARD].action_end = () => {
            InGameCardManager.Instance.BrightCard_All();
        };

        baseData[(int)STATUS.FIELD_DARKNESS_NUMBER].action_first_late = () =>{
            InGameCardManager.Instance.SetBlackBoard_All(true);
        };
        baseData[(int)STATUS.FIELD_DARKNESS_NUMBER].action_end = () =>
        {
            InGameCardManager.Instance.SetBlackBoard_All(false);
        };

        baseData[(int)PlayerStatusAilement.STATUS.POISON_FIELD].action_draw_field = () =>
        {
            LHDebug.Log("毒(場札) damage_poison_field=" + damage_poison_field);
            CoroutineManager.Start(EnemySkillManager.PoisonDamage(damage_poison_field));
            CoroutineManager.Start(InGameManager.Instance.CheckPlayerDead());
        };

        baseData[(int)STATUS.POISON_STOCK].action_countdown = () =>
        {
            if (IsMulti()) { }
            else
            {
                StockPoisonEffect();
            }
        };
        baseData[(int)STATUS.POISON_STOCK].action_play_end = () =>
        {
            EffectLoader_Extension.DestroyEffect(SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance, effect_stockPoison, 0f);
        };
        baseData[(int)STATUS.POISON_STOCK].action_set = () =>
        {
        };
        baseData[(int)STATUS.POISON_STOCK].action_unset = () =>
        {
            EffectLoader_Extension.DestroyEffect(SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance, effect_stockPoison, 0f);
            SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.stockPoison_Remove, SingletonMonoBehaviour<InGameLayoutStock>.Instance.gameObject.transform);
        };
        baseData[(int)PlayerStatusAilement.STATUS.POISON_STOCK].action_draw_stock = () =>
        {
            LHDebug.Log("毒(山札)");
            CoroutineManager.Start(EnemySkillManager.PoisonDamage(damage_poison_stock));
            CoroutineManager.Start(InGameManager.Instance.CheckPlayerDead());
        };

        baseData[(int)PlayerStatusAilement.STATUS.DRAW_DECREASE_ENEMYTURN].action_draw_stock = () =>{
            foreach (var eneData in InGameCardManager.Instance.EnemyWave)
            {
                if (eneData.GetTurn() > 1)
                {
                    eneData.DecTurn(1, 0f);
                }
            }
        };
        baseData[(int)PlayerStatusAilement.STATUS.SLOW].action_draw_stock = () =>{
            SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.m_Buff_TimeSlowEffect, SingletonMonoBehaviour<InGameLayoutStock>.Instance.gameObject.transform);
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_MIX_JOKER].action_set = baseData[(int)STATUS.FIELD_MIX_JOKER].action_beforeCreateField = () =>{
            foreach (var card in InGameCardManager.Instance.Cards)
            {
                if (card.isCharacter || card.isSpecial) continue;
                if (UserRandom.Range(0.0f, 1.0f) < 0.3f)
                {
                    card.IsJoker = true;
                    card.CardObj.SetCardInfo_Joker();
                }
                else
                {
                    card.IsJoker = false;
                }
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_MIX_JOKER].action_unset = () =>
        {
            foreach (var card in InGameCardManager.Instance.Cards)
            {
                if (card.isCharacter || card.isSpecial) continue;
                card.IsJoker = false;
                card.SetCardInfo(card.Number);
            }
        };
        baseData[(int)PlayerStatusAilement.STATUS.FIELD_MIX_DUMMY].action_beforeCreateField = () =>
        {
            foreach (var card in InGameCardManager.Instance.Cards)
            {
                if (card.isCharacter ) continue;
                if (UserRandom.Range(0.0f, 1.0f) < 0.4f)
                {
                    card.isDummy = true;
                }
                else
                {
                    card.isDummy = false;
                }
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_MIX_DUMMY].action_unset = () =>
        {
            foreach (var card in InGameCardManager.Instance.Cards)
            {
                card.isDummy = false;
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_MIX_TRAP].action_beforeCreateField = () =>
        {
            foreach (var card in InGameCardManager.Instance.Cards)
            {
                if (card.isCharacter) continue;
                if (UserRandom.Range(0, 1.0f) < 0.8f)
                {
                    InGameCardManager.Instance.TrapCard(card, true);
                }
                else
                {
                    InGameCardManager.Instance.TrapCard(card, false);
                }
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_MIX_TRAP].action_unset = () =>
        {
            foreach(var card in InGameCardManager.Instance.Cards)
            {
                InGameCardManager.Instance.TrapCard(card, false);
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_MIX_TRAP].action_draw_field = () =>
        {
            if (InGameCardManager.Instance.SelectCard.isTrapCard == true)
            {
                LHDebug.LogWarning("トラップカード取得");
            }
        };            //EM-28　場札（出現時ｘ交換毎）に8割の確率でOOOが混入(※出現率約25％(トラップの名前のみ)　トラップの内容はそのウェーブの間、そのまま残留)

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_LESS_CONNECTION].action_first_late = () =>
        {
            foreach (var line in InGameCardManager.Instance.FieldCardInfos)
            {
                line.card_now.SetNumber(UserRandom.Range(1, 3));
                line.card_next.SetNumber((line.card_now.Number + UnityEngine.Random.Range(4, 11) - 1) % 13 + 1);
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_SAME_NUMBER].action_first_late = () =>
        {
            var num = UnityEngine.Random.Range(1, 14);
            foreach (var line in InGameCardManager.Instance.FieldCardInfos)
            {
                foreach(var c_card in line.cards)
                {
                    if (c_card.isCharacter) continue;
                    c_card.SetNumber(num);
                }
            }
        };           //EM-35　場札全体が選択したカードの数字と同じになる

        baseData[(int)PlayerStatusAilement.STATUS.CARD_TEXTURE_CONFUSION].action_first_late = () =>
        {
        };

        baseData[(int)PlayerStatusAilement.STATUS.SEAL_FIELD_LINE].action_first_late = () =>
        {
            InGameCardManager.Instance.SealCard_Line(UserRandom.Range(0, InGameCardManager.Instance.FieldCardInfos.Length));
        };
        baseData[(int)PlayerStatusAilement.STATUS.SEAL_FIELD_LINE].action_end = () =>
        {
            InGameCardManager.Instance.UnSealCard_All();
        };        //EM-17　場札の横３つのラインのうち、排出できる（※消費するカードのライン）ラインが１つランダムで交換不可に

        baseData[(int)PlayerStatusAilement.STATUS.SEAL_BOOSTCARD].action_afterCreateField = () =>
        {
            InGameCardManager.Instance.SealCard_Boost();
        };
        baseData[(int)PlayerStatusAilement.STATUS.SEAL_BOOSTCARD].action_first_late = () =>
        {
        };
        baseData[(int)PlayerStatusAilement.STATUS.SEAL_BOOSTCARD].action_end = () =>
        {
            InGameCardManager.Instance.UnSealCard_All();
        };        //EM-19　「ブロストカードが封印される

        baseData[(int)PlayerStatusAilement.STATUS.SEAL_CHARACTER].action_beforeCreateField = () =>
        {
            InGameCardManager.Instance.SealCard_Character();
        };
        baseData[(int)PlayerStatusAilement.STATUS.SEAL_CHARACTER].action_first_late = () =>
        {
        };
        baseData[(int)PlayerStatusAilement.STATUS.SEAL_CHARACTER].action_end = () =>
        {
            InGameCardManager.Instance.UnSealCard_All();
        };        //EM-18　キャラを除く、場札が使用不能になる

        baseData[(int)PlayerStatusAilement.STATUS.CARD_PETRIFY].action_afterCreateField = () =>
        {
            InGameCardManager.Instance.PetrifyCard_Random(5);
        };
        baseData[(int)PlayerStatusAilement.STATUS.CARD_PETRIFY].action_first_late = () =>
        {
        };
        baseData[(int)PlayerStatusAilement.STATUS.CARD_PETRIFY].action_end = () =>
        {
            InGameCardManager.Instance.UnPetrifyCard_All();
        };

        baseData[(int)PlayerStatusAilement.STATUS.DRAW_ADD_ENEMY_ATK].action_draw_stock = () =>
        {
            Debug.LogError("廃止");
        };

        //----------------
        // その他
        //----------------

        baseData[(int)PlayerStatusAilement.STATUS.STOCK_PARALYZE].action_first_late = () =>{
            SingletonMonoBehaviour<InGameLayoutStock>.Instance.DisableClick();
        };
        baseData[(int)PlayerStatusAilement.STATUS.STOCK_PARALYZE].action_end = () =>
        {
            SingletonMonoBehaviour<InGameLayoutStock>.Instance.EnableClick();
        };
        baseData[(int)PlayerStatusAilement.STATUS.FIELD_PARALYZE].action_first_late = () =>
        {
            foreach (var card in InGameCardManager.Instance.Cards)
            {
                if (card.isCharacter == false)
                {
                    card.cnt_paralyze = 3;
                }
            }
        };
        baseData[(int)PlayerStatusAilement.STATUS.FIELD_PARALYZE].action_end_late = () =>
        {
            foreach (var card in InGameCardManager.Instance.Cards)
            {
                card.cnt_paralyze = 0;
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.SUPPORT_GET_FIELD_CARD].action_draw_field = baseData[(int)STATUS.SUPPORT_GET_FIELD_CARD].action_draw_stock_late = () =>
        {
            InGameCardManager.Instance.DarkCard_FieldAll();
            InGameCardManager.Instance.BrightCard_Field_NextSelectCard();
        };
        baseData[(int)PlayerStatusAilement.STATUS.SUPPORT_GET_FIELD_CARD].action_first_late = () =>
        {
            InGameCardManager.Instance.BrightCard_All();
        };

        baseData[(int)PlayerStatusAilement.STATUS.CONSTRAINT_DRAW_CRADNUMBER].action_stockCardReset = () =>
        {
            InGameCardManager.Instance.RemoveStock(new int[] { 5, 6 });
        };

        baseData[(int)PlayerStatusAilement.STATUS.CONSTRAINT_DRAW_CRADNUMBER].action_draw_stock = () =>
        {
        };

        baseData[(int)PlayerStatusAilement.STATUS.DRAW_LESS_CONNECTION].action_draw_stock = () =>
        {
            bool flag = UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f;
            if (flag)
            {
                int num = 1;
                List<int> subnum = new List<int>();
                for( int i=1;i<=13;i++)
                {
                    subnum.Add(i);
                }
                foreach(var card in InGameCardManager.Instance.FieldCardInfos)
                {
                    int n=card.card_now.Number+1;
                    if (n == 14)
                    {
                        n = 1;
                    }
                    subnum.Remove(n);
                    n = card.card_now.Number - 1;
                    if (n == 0)
                    {
                        n = 13;
                    }
                    subnum.Remove(n);
                }
                num = subnum[UserRandom.Range(0,subnum.Count)];
                InGameCardManager.Instance.lastGetCard.SetNumber(num);
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.DRAW_CERTAIN_CONNECTION].action_draw_stock = () =>
        {
            bool flag = true;
            if (flag)
            {
                int num = 1;
                int linenum = UserRandom.Range(0, InGameCardManager.Instance.GetLineNum());
                var line=InGameCardManager.Instance.GetLine(linenum, -1);

                num = line.card_now.Number + 1;
                if (num == 14){num = 1;}
                InGameCardManager.Instance.lastGetCard.SetNumber(num);
                SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.m_YamafudaArtificial, SingletonMonoBehaviour<InGameLayoutStock>.Instance.gameObject.transform);
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_1_TO_6_ONLY].action_first_late = () =>
        {
            foreach (var card in InGameCardManager.Instance.Cards)
            {
                if (card.isCharacter || card.IsJoker) continue;
                card.SetNumber(UserRandom.Range(1, 7));
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.DRAW_1_TO_6_ONLY].action_draw_stock = () =>{
            InGameCardManager.Instance.lastGetCard.SetNumber(UserRandom.Range(1, 7));
        };
        baseData[(int)PlayerStatusAilement.STATUS.CARDNUMBER_1_TO_6_ONLY].action_beforeCreateField = () =>
        {
            Set(STATUS.DRAW_1_TO_6_ONLY, CommonDataManager.Instance.m_UserID, 0);
            Set(STATUS.FIELD_1_TO_6_ONLY, CommonDataManager.Instance.m_UserID, 0);
        };
        baseData[(int)PlayerStatusAilement.STATUS.FIELD_FEVER].action_set = baseData[(int)PlayerStatusAilement.STATUS.FIELD_FEVER].action_first_late = () =>{
            int N = 1, M = 0;
            for(bool firstFlag=false; firstFlag == false;M++)
            {
                firstFlag = true;
                foreach (var line in InGameCardManager.Instance.FieldCardInfos)
                {
                    if (M > line.cards.Count-1) continue;
                    firstFlag = false;
                    if (line.GetCardsReverse(M).isCharacter)continue;
                    line.GetCardsReverse(M).SetNumber(N);
                    ++N;
                    if (N == 14) { N = 1; }
                }
                if (firstFlag) break;
                int lineCount = InGameCardManager.Instance.FieldCardInfos.Length;
                int a = UnityEngine.Random.Range(0, lineCount);
                int b = (a + UnityEngine.Random.Range(1, 5)) % lineCount;
                if (M > InGameCardManager.Instance.FieldCardInfos[a].cards.Count - 1 || M > InGameCardManager.Instance.FieldCardInfos[b].cards.Count - 1) continue;
                var aCardInfo = InGameCardManager.Instance.FieldCardInfos[a].GetCardsReverse(M);
                var bCardInfo= InGameCardManager.Instance.FieldCardInfos[b].GetCardsReverse(M);
                if (aCardInfo.isCharacter == true ||bCardInfo.isCharacter==true)continue;
                var anum = aCardInfo.Number;
                var unum = bCardInfo.Number;
                aCardInfo.SetNumber(unum);
                bCardInfo.SetNumber(anum);
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_OPEN_BOOST_CARD].action_first_late = () =>
        {
            foreach (var lineinfo in InGameCardManager.Instance.FieldCardInfos)
            {
                foreach (var card in lineinfo.cards)
                {
                    if (card.isCharacter)
                    {
                        card.CardObj.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
                        card.CardObj.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
                    }
                }
            }
        };
        baseData[(int)PlayerStatusAilement.STATUS.FIELD_OPEN_BOOST_CARD].action_end_late = () =>
        {
            foreach (var lineinfo in InGameCardManager.Instance.FieldCardInfos)
            {
                foreach (var card in lineinfo.cards)
                {
                    if (card.isCharacter)
                    {
                        card.CardObj.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1.0f);
                        card.CardObj.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1.0f);
                    }
                }
            }
        };


        baseData[(int)PlayerStatusAilement.STATUS.STOCK_OPEN].action_first_late = () =>{
            if (InGameCardManager.Instance.nextCard != null)
            {
                InGameCardManager.Instance.nextCard.Object.SetActive(true);
            }
        };
        baseData[(int)PlayerStatusAilement.STATUS.STOCK_OPEN].action_draw_field = baseData[(int)PlayerStatusAilement.STATUS.STOCK_OPEN].action_draw_stock_late = () =>{
            if (InGameCardManager.Instance.nextCard==null)
            {
                InGameCardManager.Instance.nextCard = new InGameCardManager.CardInfo();
                InGameCardManager.Instance.nextCard.Init(InGameCardManager.Instance.CardPrefab,
                SingletonMonoBehaviour<InGameLayoutStock>.Instance.gameObject.transform.position,
                    SingletonMonoBehaviour<InGameLayoutStock>.Instance.gameObject.transform.localScale, 100);
                InGameCardManager.Instance.nextCard.Object.transform.parent = SingletonMonoBehaviour<InGameLayoutStock>.Instance.yamafuda_cardback01.transform;
            }
            InGameCardManager.Instance.nextCard.Object.SetActive(true);
            InGameCardManager.Instance.nextCard.SetNumber(InGameCardManager.Instance.NextCardNumber);
        };

        baseData[(int)PlayerStatusAilement.STATUS.STOCK_OPEN].action_end = () =>{
            if (InGameCardManager.Instance.nextCard != null)
            {
                InGameCardManager.Instance.nextCard.Object.SetActive(false);
            }
        };

        baseData[(int)PlayerStatusAilement.STATUS.FIELD_DRAW_REMOVE_BOTH_SIDES].action_draw_field = () =>
        {
            int linenum = InGameCardManager.Instance.SelectCard.line_index;

            InGameCardManager.CardInfo card;
            InGameCardManager.CardInfo charaCard;

            if (linenum > 0 && InGameCardManager.Instance.FieldCardInfos[linenum - 1].card_now != null)
            {
                card = InGameCardManager.Instance.FieldCardInfos[linenum - 1].card_now;
                charaCard = InGameCardManager.Instance.FieldCardInfos[linenum - 1].card_next;
                if (charaCard != null && charaCard.isCharacter == true)
                {
                    InGameCardManager.Instance.OnGetCharacterAttackCard(charaCard, linenum - 1);
                    GameObject.Destroy(charaCard.Object);
                    InGameCardManager.Instance.FieldCardInfos[linenum - 1].cards.Remove(charaCard);
                }
                GameObject.Destroy(card.Object);
                InGameCardManager.Instance.FieldCardInfos[linenum - 1].cards.Remove(card);
            }
            if (linenum < InGameCardManager.Instance.FieldCardInfos.Length-1 && InGameCardManager.Instance.FieldCardInfos[linenum+1].card_now != null)
            {
                card = InGameCardManager.Instance.FieldCardInfos[linenum + 1].card_now;
                charaCard = InGameCardManager.Instance.FieldCardInfos[linenum + 1].card_next;
                if (charaCard != null && charaCard.isCharacter == true)
                {
                    InGameCardManager.Instance.OnGetCharacterAttackCard(charaCard, linenum + 1);
                    GameObject.Destroy(charaCard.Object);
                    InGameCardManager.Instance.FieldCardInfos[linenum + 1].cards.Remove(charaCard);
                }
                GameObject.Destroy(card.Object);
                InGameCardManager.Instance.FieldCardInfos[linenum + 1].cards.Remove(card);
            }
            UnSet(PlayerStatusAilement.STATUS.FIELD_DRAW_REMOVE_BOTH_SIDES);
        };


        { // 廃止
            var dummyState = new STATUS[] { STATUS.DAMAGE_STAGE, STATUS.DAMAGE_STAGE_FIRE, STATUS.DAMAGE_STAGE_WATER, STATUS.DAMAGE_STAGE_WOOD, STATUS.DAMAGE_STAGE_LIGHT, STATUS.DAMAGE_STAGE_DARK };
            foreach (var state in dummyState)
            {
                baseData[(int)state].action_first_late = () =>{
                    Debug.LogError("廃止");
                };
            }
        }

        baseData[(int)PlayerStatusAilement.STATUS.EXTEND_TIME].action_set = () =>{
            SingletonMonoBehaviour<InGameTimerUI>.Instance.Refresh(InGameCardManager.Instance.GAME_PLAY_TIME_EXTEND);
        };

        //耐性コンプリート
        baseData[(int)PlayerStatusAilement.STATUS.RESISTANCE_PETRIFY].action_set = () =>
        {
            probability_petrify = 0.5f;
        };
        baseData[(int)PlayerStatusAilement.STATUS.RESISTANCE_PETRIFY].action_unset = () =>
        {
            probability_petrify = 1.0f;
        };
        baseData[(int)PlayerStatusAilement.STATUS.RESISTANCE_PARALYZE].action_set = () =>
        {
            probability_paralyze = 0.5f;
        };
        baseData[(int)PlayerStatusAilement.STATUS.RESISTANCE_PARALYZE].action_unset = () =>
        {
            probability_paralyze = 1.0f;
        };
        baseData[(int)PlayerStatusAilement.STATUS.RESISTANCE_POISON].action_set = () =>
        {
            probability_poison = 0.5f;
        };
        baseData[(int)PlayerStatusAilement.STATUS.RESISTANCE_POISON].action_unset = () =>
        {
            probability_poison = 1.0f;
        };

        baseData[(int)PlayerStatusAilement.STATUS.RESISTANCE_SEAL].action_set = () =>
        {
            probability_seal = 0.0f;
        };
        baseData[(int)PlayerStatusAilement.STATUS.RESISTANCE_SEAL].action_unset = () =>
        {
            probability_seal = 1.0f;
        };

        baseData[(int)PlayerStatusAilement.STATUS.INVINCIBLE].action_set = () =>{
            Set(STATUS.DAMAGE_INVALID, CommonDataManager.Instance.m_UserID, baseData[(int)PlayerStatusAilement.STATUS.INVINCIBLE].turnleft);
            Set(STATUS.CANCEL_AILEMENT_ENEMYSKILL, CommonDataManager.Instance.m_UserID, baseData[(int)PlayerStatusAilement.STATUS.INVINCIBLE].turnleft);
        };
        baseData[(int)PlayerStatusAilement.STATUS.STUN_PLAYER].action_set = () =>
        {
            int num = UserRandom.Range(0, 6);
            InGameCardManager.Instance.StunUnit(num, true);
        };

        baseData[(int)PlayerStatusAilement.STATUS.STUN_PLAYER].action_afterCreateField = () =>
        {
            InGameCardManager.Instance.UnSetStunAllCard();
            InGameCardManager.Instance.StunCardLine(InGameCardManager.Instance.index_unit_stun, true);
        };

        baseData[(int)PlayerStatusAilement.STATUS.STUN_PLAYER].action_unset = () =>
        {
            InGameCardManager.Instance.UnSetStunAllCard();
        };

        baseData[(int)PlayerStatusAilement.STATUS.CARD_TEXTURE_ROMA].action_first = () =>{
            InGameCardManager.Instance.SetFieldCardTextureRoman(8);
        };

        baseData[(int)PlayerStatusAilement.STATUS.CARD_TEXTURE_ROMA].action_end = () =>{
            foreach (var card in InGameCardManager.Instance.Cards)
            {
                card.isRomanTexture = false;
            }
        };
#if true
        if (this.firstStatus != STATUS.NONE)
        {
            Set( firstStatus, CommonDataManager.Instance.m_UserID );
        }
#endif
    }

    [NonSerialized] public STATUS firstStatus = STATUS.NONE;
    [NonSerialized] public int id_activeSkill_AttackOptionalRecovery;
    public int turnleft
    {
        get
        {
            int turn = 0;
            foreach (var data in baseData)
            {
                if (turn < data.turnleft) turn = data.turnleft;
            }
            return turn;
        }
    }

    /// <summary>
    /// 毒状態か
    /// </summary>
    /// <returns></returns>
    public bool isPoison{ get { return isPoisonField || isPoisonStock; } }
    public bool isPoisonField { get { return baseData[(int)STATUS.POISON_FIELD].enabled; }}
    public bool isPoisonStock { get { return baseData[(int)STATUS.POISON_STOCK].enabled; } }
    public bool isDark { get { return baseData[(int)STATUS.DARK].enabled; } }
    public bool isSlow { get { return baseData[(int)STATUS.SLOW].enabled; }}

    /// <summary>
    /// 状態異常の実行を無効にします
    /// </summary>
    public void SetDisabled(STATUS status, bool disabled)
    {
        baseData[(int)status].isDisabled = disabled;
    }

    /// <summary>
    /// マルチプレイ：他のプレイヤーの状態を受け取る時に使用
    /// </summary>
    public void Multi_Set(STATUS status, string userId, int turn = 1, bool isEndNextWave = false, float val = 1.0f,  bool isParmament = false, bool isPlayerSkill = false, float value1 = 0.0f, float value2 = 0.0f, float value3 = 0.0f, ActiveSkillCorrectionInfo c_info = null)
    {
        Debug.LogWarning("MULTI プレイヤー状態変化　セット :  " + status);
        if (baseData[(int)status].isDisabled) return;
        if (baseData[(int)status].enabled)//==true状態状態変化している場合かける
        {
            baseData[(int)status].SetValue(c_info, baseData[(int)status].GetValue(c_info) * val);
            if (baseData[(int)status].GetValue(c_info) > val * val) { baseData[(int)status].SetValue(c_info, val * val); }
        }
        else//　通常の状態異常
        {
            baseData[(int)status].SetValue(c_info, val);
        }
        if (status != STATUS.NONE)
        {
            baseData[(int)status].turnleft = turn;
            if (isPlayerSkill)
            {// 効果が発生したターンにもターン数が減るのを防ぐ為に　追加
                --baseData[(int)status].turnleft;
            }
            baseData[(int)status].isEndNextWave = isEndNextWave;
            if (isEndNextWave)
            {
                baseData[(int)status].turnleft = 99;
            }
        }
        baseData[(int)status].isParmament = isParmament;
        baseData[(int)status].ExecAction_Set();
        if (userId == string.Empty) { return; }
        InGameNetWorkManager.Instance.GetMyPlyaerInfo(userId).SendStatusAilmentIndex((int)status);
    }

    /// <summary>
    /// シーン復帰時にデバフ状態を復帰させる
    /// </summary>
    /// <param name="status"></param>
    /// <param name="val"></param>
    public void Resume_SetAilement(STATUS[] types, int[] turn, float[] value, ActiveSkillCorrectionInfo c_info = null)
    {
        for (int i = 0; i < types.Length; i++)
        {
            STATUS status = types[i];
            baseData[(int)status].turnleft = turn[i];
            baseData[(int)status].SetValue(c_info, value[i]);

            if (cnt_RunData.ContainsKey(status))
            {
                cnt_RunData[status] = cnt_RunData[status] + 1;
            }
            else
            {
                cnt_RunData.Add(status, 1);
            }
        }
    }

    /// <summary>
    /// デバフ状態にセット
    /// </summary>
    /// <param name="status">状態異常</param>
    /// <param name="val">能力の倍率</param>
    public void Set(STATUS status, string userId, int turn = 1, bool isEndNextWave = false, float val = 1.0f, bool? isParmament = null, bool isPlayerSkill = false, int? id_activeSkill_AttackOptionalRecovery = null, ActiveSkillCorrectionInfo c_info = null)
    {
        if (status == STATUS.POISON_FIELD || status == STATUS.POISON_STOCK 
            || status == STATUS.STUN_PLAYER
            || status == STATUS.CARD_PETRIFY 
            || status == STATUS.CARD_TEXTURE_CONFUSION 
            || status == STATUS.SEAL_FIELD_LINE 
            || status == STATUS.SEAL_CHARACTER 
            || status == STATUS.SEAL_BOOSTCARD 
            || status == STATUS.SLOW
            || status == STATUS.FIELD_DARKNESS_CARD)
        {
            SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.m_Buff_Curse, (System.Action)null);
        }

        if (id_activeSkill_AttackOptionalRecovery != null)
        {
            this.id_activeSkill_AttackOptionalRecovery = id_activeSkill_AttackOptionalRecovery.Value;
        }

        bool b_免疫 = status == STATUS.POISON_FIELD || status == STATUS.POISON_STOCK;

        float prob_bad = GetProbability(status);
        float prob_ail = this.probability_ailement;
        if (prob_bad < 1.0f && UserRandom.Range(0.0f, 1.0f) > prob_bad) 
        { LHDebug.LogWarning("A　リーダースキル効果 状態異常発動無効化 : " + status); return; }
        if (prob_ail < 1.0f && UserRandom.Range(0.0f, 1.0f) > prob_ail) 
        { LHDebug.LogWarning("B　リーダースキル効果 状態異常発動無効化 : " + status); return; }
        if (this.IsBadStatus(status))
        { 
            float prob = DeckData.Instance.leaderSkillCorrectionParam.Correction_Float(this.probability_badstatus, LeaderSkillCorrectionParamBaseBase.ParamType.Probability_Status_Bad_All);
            if (prob < 1.0f && UserRandom.Range(0.0f, 1.0f) > prob) { LHDebug.LogWarning("C リーダースキル効果 状態異常発動無効化 : " + status); return; }
        }
        if (b_免疫)
        {
            baseData[(int)status].SetValue(c_info, val);
        }
        else
        { 
            if (baseData[(int)status].enabled)//==true状態状態変化している場合かける
            {
                baseData[(int)status].SetValue(c_info, baseData[(int)status].GetValue(c_info) * val);
                if (baseData[(int)status].GetValue(c_info) > val * val) { baseData[(int)status].SetValue(c_info, val * val); }
            }
            else//　通常の状態異常
            {
                baseData[(int)status].SetValue(c_info, val);
            }
        }
        if (status != STATUS.NONE)
        {
            baseData[(int)status].turnleft = turn;
            if (isPlayerSkill)
            {// 効果が発生したターンにもターン数が減るのを防ぐ為に　追加
                --baseData[(int)status].turnleft;
            }
            baseData[(int)status].isEndNextWave = isEndNextWave;
            if (isEndNextWave) 
            {
                baseData[(int)status].turnleft = 99;
            }
        }
        if (isParmament != null)
        {
            baseData[(int)status].isParmament = isParmament.Value;
        }
        baseData[(int)status].ExecAction_Set();
        if (cnt_RunData.ContainsKey(status))
        {
            cnt_RunData[status] = cnt_RunData[status] + 1;
        }
        else
        {
            cnt_RunData.Add(status, 1);
        }
        if (InGameNetWorkManager.IsMulti()) { }
    }

    /// <summary>
    ///状態異常時解除
    /// </summary>
    /// <param name="types"></param>
    public void UnSet(STATUS status)
    {
        cnt_RunData[status] = 0;
        BaseData data = baseData[(int)status];
        if (data.enabled)
        {
            data.turnleft = -1;
            data.ExecAction_End();
            data.isWait_Action_EndLate = true;
        }
    }

    /// <summary>
    /// 全ての状態異常を解除する
    /// </summary>
    public void UnSetAll()
    {
        foreach (var data in baseData)
        {
            UnSet(data.type);
        }
        cnt_RunData.Clear();
    }

    /// <summary>
    /// ターン経過させる
    /// </summary>
    public void ReduceTurn(PlayerStatusAilementMaster.CountDownTiming timing)
    {
        foreach (BaseData data in baseData)
        {
            if (data.enabled && timing == GetTurnLeftTiming(data.type))
            {
                data.ReduceTurn();
            }
            else
            {
            }
        }
    }

    /// <summary>
    /// 【共通処理】「場札を構成する前」のタイミング・場札が純粋なランダムに決められた直後
    /// </summary>
    public void ExecAction_BeforeCreateField()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_BeforeCreateField();
            }
        }
    }
    /// <summary>
    /// 【共通処理】「場札を構成した後」/ 次の場札にセットするタイミング
    /// </summary>
    public void ExecAction_AfterCreateField()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_AfterCreateField();
            }
        }
    }
    /// <summary>
    /// 【共通処理】「山札が再生成される」ときのみの特殊処理
    /// </summary>
    public void ExecAction_StockCardReset()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_StockCardReset();
            }
        }
    }
    /// <summary>
    /// 「第一局面」の終わり/ 各ボスのウェーブ開始時演出前
    /// </summary>
    public void ExecAction_AtEndFirstPhase()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_FirstLate();
            }
            else if(data.isWait_Action_EndLate == true)
            {
                data.isWait_Action_EndLate = false;
                data.ExecAction_EndLate();
            }
        }
    }
    /// <summary>
    /// 【共通処理】「演出開始（毒演出前）」/ 次の場札から山札に切り替わるときに放置
    /// </summary>
    public void ExecAction_First()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_First();
            }
        }
    }
    /// <summary>
    /// 【共通処理】ターン終了処理（場選択後直後）/ 山札or場にカードをセットするそれぞれのタイミング
    /// </summary>
    public void ExecAction_CountDown()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_CountDown();
            }
        }
    }
    /// <summary>
    /// 【共通処理】「山札が選択される」、
    /// 【共通処理】ターン終了処理（プレイヤーアクション後）/ プレイヤーが戦闘を終えた後　/ 怪獣の行動前
    /// </summary>
    public void ExecAction_PlayEnd()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_PlayEnd();
            }
        }
    }
    /// <summary>
    /// /山札が選択された瞬間
    /// </summary>
    public void ExecAction_Draw_Stock()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_Draw_Stock();
            }
        }
    }
    /// <summary>
    /// 「山札が選択され、紐付いた場札が排出されそうなタイミング」
    /// 各ボスのウェーブ開始時演出直後e
    /// </summary>
    public void ExecAction_Draw_Stock_Late()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_Draw_Stock_Late();
            }
        }
    }
    /// <summary>
    /// 「場選択後、場のカードを排出する時」
    /// </summary>
    public void ExecAction_Draw_Field()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_Draw_Field();
            }
        }
    }
    /// <summary>
    /// 「山札が触れられた瞬間」
    /// </summary>
    public void ExecAction_Touch_Stock()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_Touch_Field();
            }
        }
    }
    /// <summary>
    /// 「場が触れられた瞬間」
    /// </summary>
    public void ExecAction_Touch_Field()
    {
        foreach (var data in baseData)
        {
            if (data.enabled)
            {
                data.ExecAction_Touch_Stock();
            }
        }
    }
    /// <summary>
    /// 【メソッド名変更推奨】毒ダメージ終了時・「毎回処理が走らないよう継続中のバフだけ削除」
    /// </summary>
    public void ExecAction_NextWave()
    {
        foreach (PlayerStatusAilement.BaseData data in SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData)
        {
            if (data.isEndNextWave)
            {
                data.turnleft = -1;
                UnSet(data.type);
                data.ExecAction_NextWave();
            }
        }
    }

    /// <summary>
    /// プレイヤーにユニットの状態変化による 攻撃力の補正
    /// </summary>
    /// <param name="atk"></param>
    /// <param name="attacker"></param>
    /// <returns></returns>
    public int ATKCorrection_Player(int atk, CardData attacker)
    {
        var info=ActiveSkillCorrectionInfo.CreateInstance(PlayerStatusAilement.BaseData.CorrectTarget.UNIT, attacker.SkillParam, ActiveSkillStandbySkillCorrectionParamBase.ParamType.Attack, attacker.index_unit);
        int value = atk;
        DebugMethods.ValueChangeViewerManager.GUIInfo info2 = null;
        info2 = new DebugMethods.ValueChangeViewerManager.GUIInfo("ATKCorrection_Player(After)", new string[] { this.GetType().ToString(), "Unit" + attacker.index_unit });
        DebugMethods.ValueChangeViewerManager.Add(value, DebugMethods.ValueChangeViewerManager.ValueType.Before, info2);
        float mag = attacker.activeSkillCorrectionParam.GetATK();
        bool flag = mag != 1;
        if (flag)
        {
            mag = attacker.leaderSkillCorrectionParam.Correction_Float(mag, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionAttack);
        }
        float atk2 = value * mag;
        // 各プレイヤーの攻撃力を反映させた実際に与えるダメージ　Mathf.RoundToIntじゃ駄目
        DebugMethods.ValueChangeViewerManager.Add(atk2, DebugMethods.ValueChangeViewerManager.ValueType.After, info2);
        return Mathf.FloorToInt(atk2);
    }

    /// <summary>
    /// ユニットのスキルパワー補正値
    /// </summary>
    /// <param name="skillPower"></param>
    /// <returns></returns>
    public int SkillPowerCorrection_Player(int skillPower, CardData attacker)
    {
        var info= ActiveSkillCorrectionInfo.CreateInstance(PlayerStatusAilement.BaseData.CorrectTarget.UNIT, attacker.SkillParam, ActiveSkillStandbySkillCorrectionParamBase.ParamType.SkillPower, attacker.index_unit);
        int value = skillPower;
        DebugMethods.ValueChangeViewerManager.GUIInfo info2 = new DebugMethods.ValueChangeViewerManager.GUIInfo("SkillPowerCorrection_Player", new string[] { this.GetType().ToString(), "Unit"+attacker.index_unit});
        DebugMethods.ValueChangeViewerManager.Add(skillPower, DebugMethods.ValueChangeViewerManager.ValueType.Before, info2);
        float mag = attacker.activeSkillCorrectionParam.GetSP();
        bool flag = mag != 1;
        if (flag)
        {
            mag = attacker.leaderSkillCorrectionParam.Correction_Float(mag, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionSkillPower);
        }
        skillPower = Mathf.FloorToInt(value * mag);
        DebugMethods.ValueChangeViewerManager.Add(skillPower, DebugMethods.ValueChangeViewerManager.ValueType.After, info2);
        return skillPower;
    }
    /// <summary>
    ///  プレイヤーの状態変化状態の回復 補正値
    /// </summary>
    /// <param name="recovery"></param>
    /// <returns></returns>
    public float DeckDataRecoveryCorrect(float recovery)
    {
        throw new NotImplementedException("プレイヤーに紐付いた回復補正値　未実装");
    }

    /// <summary>
    /// ユニットの状態変化状態の回復 補正値
    /// </summary>
    /// <param name="recovery"></param>
    /// <returns></returns>
    public float UnitRecoveryCorrect(float recovery, CardData attacker)
    {
        ActiveSkillCorrectionInfo info = null;
        float value = recovery;
        DebugMethods.ValueChangeViewerManager.GUIInfo info2 = new DebugMethods.ValueChangeViewerManager.GUIInfo("RecoveryCorrect", new string[] { this.GetType().ToString() });
        DebugMethods.ValueChangeViewerManager.Add( recovery, DebugMethods.ValueChangeViewerManager.ValueType.Before,info2);
        float mag = attacker.activeSkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.RecoveryTarget);
        bool flag = mag!=1.0f;
        if (flag)
        {
            mag =attacker.leaderSkillCorrectionParam.Correction_Float(mag, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionRecovery);
        }
        recovery = value * mag;
        DebugMethods.ValueChangeViewerManager.Add(recovery, DebugMethods.ValueChangeViewerManager.ValueType.After, info2);
        return recovery;
    }

    /// <summary>
    /// ユニットの状態変化によるクリティカル率補正
    /// </summary>
    /// <param name="probability"></param>
    /// <returns></returns>
    public float ProbabilityCriticalCorrect(float probability, CardData attacker)
    {
        throw new NotImplementedException();
    }

    public int DEFCorrection_Enemy(int defense, EnemyData target)
    {
        int value = defense;
        DebugMethods.ValueChangeViewerManager.GUIInfo info = new DebugMethods.ValueChangeViewerManager.GUIInfo("DEFCorrection_Enemy", new string[] { this.GetType().ToString(), "Enemy"+target.index});
        DebugMethods.ValueChangeViewerManager.Add(defense, DebugMethods.ValueChangeViewerManager.ValueType.Before, info);
        DungeonNetWork.DungeonDATA.EnemyMasterDATA mainEnemyData = target.m_EnemyMasterDATA;
        float mag = target.activeSkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.Defense);
        bool flag = mag != 1;
        if (flag)
        {
            mag = target.leaderSkillCorrectionParam.Correction_Float(mag, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionDefense);
        }
        defense = Mathf.FloorToInt(value * mag);
        DebugMethods.ValueChangeViewerManager.Add(defense, DebugMethods.ValueChangeViewerManager.ValueType.After, info);
        return defense;
    }

    /// <summary>
    /// プレイヤーが敵から受けるダメージのアクティブスキルによる補正
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    public int CorrectionDamageToPlayer(EnemyMaster.Element eElement, int damage, int index_player=0)
    {
        var info = ActiveSkillCorrectionInfo.CreateInstance(PlayerStatusAilement.BaseData.CorrectTarget.PLAYER, null, ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageSelf, index_player);
        int value = damage;
        DebugMethods.ValueChangeViewerManager.GUIInfo info2 = new DebugMethods.ValueChangeViewerManager.GUIInfo("DamageToPlayer", new string[] { this.GetType().ToString() });
        DebugMethods.ValueChangeViewerManager.Add(damage, DebugMethods.ValueChangeViewerManager.ValueType.Before, info2);
        float mag = DeckData.Instance.activeSkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageSelf);
        mag = DeckData.Instance.leaderSkillCorrectionParam.Correction_Float(mag, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionDamageSelf);
        damage = Mathf.Max(0, Mathf.FloorToInt(value * mag));
        DebugMethods.ValueChangeViewerManager.Add(damage, DebugMethods.ValueChangeViewerManager.ValueType.After,info2);
        return damage;
    }

    /// <summary>
    /// 敵が受けるダメージのアクティブスキルによる補正
    /// </summary>
    /// <param name="damage"></param>
    /// <returns></returns>
    public int CorrectionDamageToEnemy(int damage)
    {
        int value = damage;
        DebugMethods.ValueChangeViewerManager.GUIInfo info2 = new DebugMethods.ValueChangeViewerManager.GUIInfo("DamageToEnemy", new string[] { this.GetType().ToString() });
        DebugMethods.ValueChangeViewerManager.Add( damage, DebugMethods.ValueChangeViewerManager.ValueType.Before, info2);
        float mag = DeckData.Instance.activeSkillCorrectionParam.GetValue(ActiveSkillStandbySkillCorrectionParamBase.ParamType.DamageTarget);
        mag = DeckData.Instance.leaderSkillCorrectionParam.Correction_Int(mag, LeaderSkillCorrectionParamBaseBase.ParamType.Skill_CorrectionDamageTarget);
        // ダメージ　Mathf.RoundToIntじゃ駄目
        damage = Mathf.Max(1, Mathf.FloorToInt(value * mag));
        DebugMethods.ValueChangeViewerManager.Add( damage, DebugMethods.ValueChangeViewerManager.ValueType.After, info2);
        return damage;
    }

    public class BaseData
    {
        public class ActiveSkillCorrectionParamReaderAndWriter
        {
            public enum CorrectionTarget
            {
                UNIT,
                ENEMY,
                PLAYER
            }
            public class RegisterData 
            {
                public RegisterData() { this.registerTarget = new List<ActiveSkillCorrectionParam>(); }
                public List<ActiveSkillCorrectionParam> registerTarget;
                public PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget type_target;
                public ActiveSkillStandbySkillCorrectionParamBase.ParamType type;
                public float value;
            }

            private bool IsEqual(CharaMaster.Element cElement, SkillMaster.Element sElement)
            {
                switch (cElement)
                {
                    case CharaMaster.Element.Fire: return sElement == SkillMaster.Element.Fire;
                    case CharaMaster.Element.Water: return sElement == SkillMaster.Element.Water;
                    case CharaMaster.Element.Wind: return sElement == SkillMaster.Element.Wind;
                    case CharaMaster.Element.Light: return sElement == SkillMaster.Element.Light;
                    case CharaMaster.Element.Dark: return sElement == SkillMaster.Element.Dark;
                    default:
                        Debug.LogError("不正な cElement : cElement = " + cElement.ToString());
                        return false;
                }
            }
            private bool IsEqual(EnemyMaster.Element eElement, SkillMaster.Element sElement)
            {
                switch (eElement)
                {
                    case EnemyMaster.Element.Fire: return sElement == SkillMaster.Element.Fire;
                    case EnemyMaster.Element.Water: return sElement == SkillMaster.Element.Water;
                    case EnemyMaster.Element.Wind: return sElement == SkillMaster.Element.Wind;
                    case EnemyMaster.Element.Light: return sElement == SkillMaster.Element.Light;
                    case EnemyMaster.Element.Dark: return sElement == SkillMaster.Element.Dark;
                    default:
                        Debug.LogError("不正な eElement : eElement = " + eElement.ToString());
                        return false;
                }
            }
            private bool IsEqual(CharaMaster.Tribe cTribe, SkillMaster.Tribe sTribe)
            {
                switch (cTribe)
                {
                    case CharaMaster.Tribe.None: return sTribe == SkillMaster.Tribe.None;
                    case CharaMaster.Tribe.Plant: return sTribe == SkillMaster.Tribe.Plant;
                    case CharaMaster.Tribe.Insect: return sTribe == SkillMaster.Tribe.Insect;
                    case CharaMaster.Tribe.Dragon: return sTribe == SkillMaster.Tribe.Dragon;
                    case CharaMaster.Tribe.God: return sTribe == SkillMaster.Tribe.God;
                    case CharaMaster.Tribe.Beast: return sTribe == SkillMaster.Tribe.Beast;
                    case CharaMaster.Tribe.Cryptid: return sTribe == SkillMaster.Tribe.Cryptid;
                    case CharaMaster.Tribe.RabidFang: return sTribe == SkillMaster.Tribe.RabidFang;
                    case CharaMaster.Tribe.DemiHuman: return sTribe == SkillMaster.Tribe.DemiHuman;
                    case CharaMaster.Tribe.Magus: return sTribe == SkillMaster.Tribe.Magus;
                    case CharaMaster.Tribe.Satan: return sTribe == SkillMaster.Tribe.Satan;
                    case CharaMaster.Tribe.Demon: return sTribe == SkillMaster.Tribe.Demon;
                    case CharaMaster.Tribe.Devil: return sTribe == SkillMaster.Tribe.Devil;
                    case CharaMaster.Tribe.Puppet: return sTribe == SkillMaster.Tribe.Puppet;
                    case CharaMaster.Tribe.OldDocuments: return sTribe == SkillMaster.Tribe.OldDocuments;
                    default:
                        Debug.LogError("不正な cTribe: cTribe = " + cTribe.ToString());
                        return false;
                }
            }
            private bool IsEqual(EnemyMaster.Tribe eTribe, SkillMaster.Tribe sTribe)
            {
                switch (eTribe)
                {
                    case EnemyMaster.Tribe.None: return sTribe == SkillMaster.Tribe.None;
                    case EnemyMaster.Tribe.Plant: return sTribe == SkillMaster.Tribe.Plant;
                    case EnemyMaster.Tribe.Insect: return sTribe == SkillMaster.Tribe.Insect;
                    case EnemyMaster.Tribe.Dragon: return sTribe == SkillMaster.Tribe.Dragon;
                    case EnemyMaster.Tribe.God: return sTribe == SkillMaster.Tribe.God;
                    case EnemyMaster.Tribe.Beast: return sTribe == SkillMaster.Tribe.Beast;
                    case EnemyMaster.Tribe.Cryptid: return sTribe == SkillMaster.Tribe.Cryptid;
                    case EnemyMaster.Tribe.RabidFang: return sTribe == SkillMaster.Tribe.RabidFang;
                    case EnemyMaster.Tribe.DemiHuman: return sTribe == SkillMaster.Tribe.DemiHuman;
                    case EnemyMaster.Tribe.Magus: return sTribe == SkillMaster.Tribe.Magus;
                    case EnemyMaster.Tribe.Satan: return sTribe == SkillMaster.Tribe.Satan;
                    case EnemyMaster.Tribe.Demon: return sTribe == SkillMaster.Tribe.Demon;
                    case EnemyMaster.Tribe.Devil: return sTribe == SkillMaster.Tribe.Devil;
                    case EnemyMaster.Tribe.Puppet: return sTribe == SkillMaster.Tribe.Puppet;
                    case EnemyMaster.Tribe.OldDocuments: return sTribe == SkillMaster.Tribe.OldDocuments;
                    default:
                        Debug.LogError("不正な eTribe: eTribe = " + eTribe.ToString());
                        return false;
                }
            }
            private bool IsEqual(CharaMaster.Type cType, SkillMaster.CharaType sType)
            {
                switch (cType)
                {
                    case CharaMaster.Type.None: return sType == SkillMaster.CharaType.None;
                    case CharaMaster.Type.Strength: return sType == SkillMaster.CharaType.Strength;
                    case CharaMaster.Type.Attack: return sType == SkillMaster.CharaType.Attack;
                    case CharaMaster.Type.Recovery: return sType == SkillMaster.CharaType.Recovery;
                    case CharaMaster.Type.Skill: return sType == SkillMaster.CharaType.Skill;
                    case CharaMaster.Type.Support: return sType == SkillMaster.CharaType.Support;
                    case CharaMaster.Type.Strengthening: return sType == SkillMaster.CharaType.Strengthening;
                    case CharaMaster.Type.Evolution: return sType == SkillMaster.CharaType.Evolution;
                    case CharaMaster.Type.PlusStrengthening: return sType == SkillMaster.CharaType.PlusStrengthening;
                    case CharaMaster.Type.SkillStrengthening: return sType == SkillMaster.CharaType.SkillStrengthening;
                    case CharaMaster.Type.Sale: return sType == SkillMaster.CharaType.Sale;
                    default:
                        Debug.LogError("不正な cType : cType =" + cType.ToString());
                        return false;
                }
            }
            private bool IsEqual(EnemyMaster.Type eType, SkillMaster.CharaType sType)
            {
                switch (eType)
                {
                    case EnemyMaster.Type.None: return sType == SkillMaster.CharaType.None;
                    case EnemyMaster.Type.Strength: return sType == SkillMaster.CharaType.Strength;
                    case EnemyMaster.Type.Attack: return sType == SkillMaster.CharaType.Attack;
                    case EnemyMaster.Type.Recovery: return sType == SkillMaster.CharaType.Recovery;
                    case EnemyMaster.Type.Skill: return sType == SkillMaster.CharaType.Skill;
                    case EnemyMaster.Type.Support: return sType == SkillMaster.CharaType.Support;
                    case EnemyMaster.Type.Strengthening: return sType == SkillMaster.CharaType.Strengthening;
                    case EnemyMaster.Type.Evolution: return sType == SkillMaster.CharaType.Evolution;
                    case EnemyMaster.Type.PlusStrengthening: return sType == SkillMaster.CharaType.PlusStrengthening;
                    case EnemyMaster.Type.SkillStrengthening: return sType == SkillMaster.CharaType.SkillStrengthening;
                    case EnemyMaster.Type.Sale: return sType == SkillMaster.CharaType.Sale;
                    default:
                        Debug.LogError("不正な eType : eType =" + eType.ToString());
                        return false;
                }
            }

            /// <summary>
            /// 補正対象になるユニット, エネミー, 自分を登録する
            /// 属性・種族・タイプよる補正の場合rangeはFixedかそうでないかのみを見る
            /// </summary>
            /// <param name="target"></param>
            /// <param name="range"></param>
            /// <param name="charaElement"></param>
            /// <param name="charaTribe"></param>
            /// <param name="charaType"></param>
            /// <param name="type_param"></param>
            /// <param name="index_character">情報取得対象の番号(ユニット用)</param>
            /// <param name="value"></param>
            public void RegisterValue( CorrectionTarget target, SkillMaster.Range range, SkillMaster.Element charaElement, SkillMaster.Tribe charaTribe, SkillMaster.CharaType charaType, ActiveSkillStandbySkillCorrectionParamBase.ParamType type_param, int index_character,float value)
            {
                LHDebug.LogWarning("Register :  target = " + target + " element = " + charaElement + " range = " + range + " , type_param = " + type_param + " , index = " + index_character + " , value = " + value);
                RegisterData regData = new RegisterData();
                bool IsForAll;
                switch(range)
                {
                    case SkillMaster.Range.All:
                    case SkillMaster.Range.Fixed_All:
                        IsForAll = true;
                        break;
                    case SkillMaster.Range.One: 
                    case SkillMaster.Range.Fixed_One:
                        IsForAll = false;
                        break;
                    case SkillMaster.Range.None:
                        return;
                    default:
                        Debug.LogError("不正なrange : "+range);
                        IsForAll = false; 
                        break;
                }
                switch (target)
                {
                    case PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.UNIT:
                        if (IsForAll == true)
                        {
                            foreach (CardData data in SingletonMonoBehaviour<SkillManager>.Instance.GetCurCardDatas(false))
                            {
                                bool b_element=false, b_type=false, b_tribe = false;
                                if(charaElement==SkillMaster.Element.None)
                                {
                                    b_element = true;
                                }
                                else if (IsEqual(data.CharaParam.element,charaElement))
                                {
                                    b_element = true;
                                }
                                if (charaTribe == SkillMaster.Tribe.None)
                                {
                                    b_tribe = true;
                                }
                                else if (IsEqual(data.CharaParam.tribe, charaTribe))
                                {
                                    b_tribe = true;
                                }
                                if(charaType==SkillMaster.CharaType.None)
                                {
                                    b_type = true;
                                }
                                else if (IsEqual(data.CharaParam.type,charaType))
                                {
                                    b_type = true;
                                }
                                bool b = b_element && b_tribe && b_type;
                                if (b)
                                {
                                    regData.registerTarget.Add(data.activeSkillCorrectionParam);
                                }
                            }
                        }
                        else
                        {
                            var character = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(index_character);
                            regData.registerTarget.Add(character.activeSkillCorrectionParam);
                        }
                        regData.type = type_param;
                        regData.value = value;
                        break;
                    case PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.ENEMY:
                        if (IsForAll == true)
                        {
                            foreach (EnemyData data in StageManager.Instance.CurEnemyDatas)
                            {
                                bool element_check=false,type_check=false,tribe_check=false;
                                if (charaElement == SkillMaster.Element.None)
                                {
                                    element_check = true;
                                }
                                else if (IsEqual(data.GetElement(), charaElement))
                                {
                                    element_check = true;
                                }
                                if (charaTribe == SkillMaster.Tribe.None)
                                {
                                    tribe_check = true;
                                }
                                else if(IsEqual(data.GetEnemyTribe(), charaTribe) )
                                {
                                    tribe_check = true; 
                                }
                                if (charaType == SkillMaster.CharaType.None)
                                {
                                    type_check = true;
                                }
                                else if(IsEqual(data.GetEnemyType(), charaType))
                                {
                                    type_check = true; 
                                }
                                bool b = element_check && tribe_check && type_check;
                                LHDebug.Log("アクティブスキル　無効チェック");
                                if (data.IsInvalidActiveSkill())
                                {
                                    LHDebug.Log("アクティブスキル　無効");
                                    b = false;
                                }
                                if(b)
                                {
                                    regData.registerTarget.Add(data.activeSkillCorrectionParam);
                                }
                            }
                        }
                        else
                        {
                            var enemy = StageManager.Instance.CurEnemyDatas[index_character];
                            regData.registerTarget.Add(enemy.activeSkillCorrectionParam);
                        }
                        regData.type = type_param;
                        regData.value = value;
                        break;
                    case PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.PLAYER:
                        if (IsForAll == true)
                        {
                            Debug.LogError("アクティブスキル プレイヤー全体補正　未実装");
                            regData.registerTarget.Add( DeckData.Instance.activeSkillCorrectionParam);
                        }
                        else
                        {
                            regData.registerTarget.Add(DeckData.Instance.activeSkillCorrectionParam);
                        }
                        regData.type = type_param;
                        regData.value= value;
                        break;
                    default:
                        Debug.LogError("不正なtarget:target=" + target);
                        break;
                }
                LHDebug.Log("regData.registerTarget Count="+regData.registerTarget.Count);
                foreach (var info in regData.registerTarget)
                {
                    info.RegisterValue(regData.type, regData.value);
                }
                regDatas.Add(regData);
            }
            public float GetValue(CorrectionTarget target, ActiveSkillStandbySkillCorrectionParamBase.ParamType type_param,int index)
            {
                float value = 0;
                switch (target)
                {
                    case PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.UNIT:
                        var charaData = SingletonMonoBehaviour<SkillManager>.Instance.GetCardData(index);
                        value = charaData.activeSkillCorrectionParam.GetValue(type_param);
                        break;
                    case PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.ENEMY:
                        var enemyData = SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[index];
                        value = enemyData.activeSkillCorrectionParam.GetValue(type_param);
                        break;
                    case PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.PLAYER:
                        var deckData = SingletonMonoBehaviour<DeckData>.Instance;
                        value = deckData.activeSkillCorrectionParam.GetValue(type_param);
                        break;
                    default:
                        Debug.LogError("不正なtarget:target="+ target);
                        break;
                }
                return value;
            }
            public void UnRegisterAll()
            {
                if(regDatas.Count==0)
                {
                    LHDebug.Log("登録データ無し");
                    return;
                }
                foreach (var regData in regDatas)
                {
                    foreach (var info in regData.registerTarget)
                    {
                        info.UnRegisterValue(regData.type, regData.value);
                    }
                }
                SingletonMonoBehaviour<InGameManager>.Instance.EnemyBufIconUpdate();
                regDatas.Clear();
            }
            public void UnRegister(CorrectionTarget type_target, int index, ActiveSkillStandbySkillCorrectionParamBase.ParamType type)
            {
                throw new NotImplementedException();
            }
            
            private List<RegisterData> regDatas = new List<RegisterData>();
        }
        
        public bool isEndNextWave;
        public bool isDisabled;
        public bool isWait_Action_EndLate;
        public float GetValue(ActiveSkillCorrectionInfo info)
        {
            if (info == null) { return GetAilmentValue(); }
            return GetCorrectionValue(info);
        }
        /// <summary>
        /// 状態異常による補正値を取得
        /// </summary>
        /// <returns></returns>
        public float GetAilmentValue()
        {
            return value_ailement;
        }
        public float GetCorrectionValue(ActiveSkillCorrectionInfo info)
        {
            return GetCorrectionValue(info.target, info.correction_param , info.index);
        }
        private float GetCorrectionValue( CorrectTarget target,ActiveSkillStandbySkillCorrectionParamBase.ParamType type_param, int index)
        {
            float value=0;
            switch (target)
            {
                case PlayerStatusAilement.BaseData.CorrectTarget.UNIT:
                    value =activeSkillCorrectionParamReaderAndWriter.GetValue(PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.UNIT, type_param, index);
                    break;
                case PlayerStatusAilement.BaseData.CorrectTarget.ENEMY:
                    value = activeSkillCorrectionParamReaderAndWriter.GetValue(PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.ENEMY, type_param, index);
                    break;
                case PlayerStatusAilement.BaseData.CorrectTarget.PLAYER:
                    value =activeSkillCorrectionParamReaderAndWriter.GetValue(PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.PLAYER, type_param, index);
                    break;
                default:
                    Debug.LogError("存在しないtarget : target=" + target);
                    break;
            }
            return value;
        }
        
        public void SetValue(ActiveSkillCorrectionInfo c_info, float value)
        {
            if (c_info == null) { SetAilementValue(value); }
            else { SetCorrectionValue(c_info, value); }
        }
        public void SetCorrectionValue(ActiveSkillCorrectionInfo info,float value)
        {
            switch (info.target)
            {
                case PlayerStatusAilement.BaseData.CorrectTarget.UNIT:
                    activeSkillCorrectionParamReaderAndWriter.RegisterValue(PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.UNIT, info.range, info.element, info.tribe, info.type_chara, info.correction_param, info.index, value);
                    break;
                case PlayerStatusAilement.BaseData.CorrectTarget.ENEMY:
                    activeSkillCorrectionParamReaderAndWriter.RegisterValue(PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.ENEMY, info.range, info.element, info.tribe, info.type_chara, info.correction_param, info.index, value);
                    break;
                case PlayerStatusAilement.BaseData.CorrectTarget.PLAYER:
                    activeSkillCorrectionParamReaderAndWriter.RegisterValue(PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.PLAYER, info.range, info.element, info.tribe, info.type_chara, info.correction_param, info.index, value);
                    break;
                default:
                    Debug.LogError("未実装");
                    break;
            }
        }
        private void SetAilementValue(float value)
        {
            value_ailement = value;
        }

        public void ResetValue()
        {
            activeSkillCorrectionParamReaderAndWriter.UnRegisterAll();
        }
        public void ResetValue(CorrectTarget target, int index, ActiveSkillStandbySkillCorrectionParamBase.ParamType type)
        {
            switch (target)
            {
                case PlayerStatusAilement.BaseData.CorrectTarget.UNIT:
                    activeSkillCorrectionParamReaderAndWriter.UnRegister(PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.UNIT, index, type);
                    break;
                case PlayerStatusAilement.BaseData.CorrectTarget.ENEMY:
                    activeSkillCorrectionParamReaderAndWriter.UnRegister(PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.ENEMY, index, type);
                    break;
                case PlayerStatusAilement.BaseData.CorrectTarget.PLAYER:
                    activeSkillCorrectionParamReaderAndWriter.UnRegister(PlayerStatusAilement.BaseData.ActiveSkillCorrectionParamReaderAndWriter.CorrectionTarget.PLAYER, index, type);
                    break;
                default:
                    Debug.LogError("不正なtarget:target="+target);
                    break;
            }
        }
        /// <summary>
        /// 状態異常の種類
        /// </summary>
        public STATUS type
        {
            get { return _type; }
            private set { _type = value; }
        }
        /// <summary>
        /// 紐付けた状態異常を初期化
        /// </summary>
        /// <param name="type"></param>
        public void Init(STATUS type)
        {
            this.type = type;
        }

        /// <summary>
        /// 残りターン数を減少させます
        /// </summary>
        public void ReduceTurn()
        {
            if (isEndNextWave == true || isParmament == true) { return; }
            --turnleft;
            if (this.enabled == false)
            {
                if (InGameNetWorkManager.IsMulti())
                {
                    var info = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
                    for (int i = 0; i < info.m_CardDatas.Length; i++)
                    {
                        if (info.m_CardDatas[i].SkillState == info.m_CardDatas[i].SkillTypeId)
                        {
                            info.m_CardDatas[i].SkillState = 0;
                            info.m_CardDatas[i].cnt_skill = 0;
                            LHDebug.LogWarning("Skill OK!!!! " + type);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon.Length; i++)
                    {
                        if (SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().SkillState == SingletonMonoBehaviour<InGameManager>.Instance.CardMan.SkillIcon[i].GetCardData().SkillTypeId)
                        {
                            InGameManager.Instance.CardMan.SkillIcon[i].GetCardData().SkillState = 0;
                            InGameManager.Instance.CardMan.SkillIcon[i].GetCardData().cnt_skill = 0;
                            LHDebug.LogWarning("Skill OK!!!! " + type);
                        }
                    }
                }
                LHDebug.Log("プレイヤー状態変化終了");
                ExecAction_End();
                isWait_Action_EndLate = true;
            }
            else
            {
                this.ExecAction_FirstDrawField();
            }
        }
        public bool enabled
        { get { return turnleft >= 0; } }
        #region - Action -
        public void ExecAction_Set()
        {
            if (action_set != null) { LHDebug.Log("ExecAction_Set:" + type); action_set(); }
        }
        public void ExecAction_First()
        {
            if (action_first != null) { LHDebug.Log("ExecAction_First:" + type); action_first(); }
        }
        public void ExecAction_BeforeCreateField()
        {
            if (action_beforeCreateField != null) { LHDebug.Log("ExecAction_BeforeCreateField:" + type); action_beforeCreateField(); }
        }
        public void ExecAction_AfterCreateField()
        {
            if (action_afterCreateField != null) { LHDebug.Log("ExecAction_AfterCreateField:" + type); action_afterCreateField(); }
        }
        public void ExecAction_StockCardReset()
        {
            if (action_stockCardReset != null) { LHDebug.Log("ExecAction_StockCardReset:" + type); action_stockCardReset(); }
        }
        public void ExecAction_FirstDrawField()
        {
            if (action_firstDrawField != null) { LHDebug.Log("ExecAction_FirstDrawField:" + type); action_firstDrawField(); }
        }
        public void ExecAction_FirstLate()
        {
            if (action_first_late != null) { LHDebug.Log("ExecAction_First Late:" + type); action_first_late(); }
        }
        public void ExecAction_CountDown()
        {
            if (action_countdown != null) { LHDebug.Log("ExecAction_CountDown:" + type); action_countdown(); }
        }
        public void ExecAction_PlayEnd()
        {
            if (action_play_end != null) { LHDebug.Log("ExecAction_PlayEnd:" + type); action_play_end(); }
        }
        public void ExecAction_Draw_Stock()
        {
            if (action_draw_stock != null) { LHDebug.Log("ExecAction_Draw_Stock:" + type); action_draw_stock(); }
        }
        public void ExecAction_Draw_Stock_Late()
        {
            if (action_draw_stock_late != null) { LHDebug.Log("ExecAction_Draw_Stock_Late:" + type); action_draw_stock_late(); }
        }
        public void ExecAction_Draw_Field()
        {
            if (action_draw_field != null) { LHDebug.Log("ExecAction_Draw_Field:" + type); action_draw_field(); }
        }
        public void ExecAction_Touch_Stock()
        {
            if (action_touch_stock != null) { LHDebug.Log("ExecAction_Draw_Stock:" + type); action_touch_stock(); }
        }
        public void ExecAction_Touch_Field()
        {
            if (action_touch_field != null) { LHDebug.Log("ExecAction_Draw_Field:" + type); action_touch_field(); }
        }
        public void ExecAction_End()
        {
            if (action_end != null) { LHDebug.Log("ExecAction_End:" + type); action_end(); }
            ExecAction_UnSet();
            ResetValue();
        }
        public void ExecAction_EndLate()
        {
            if (action_end_late != null) { LHDebug.Log("ExecAction_End Late:" + type); action_end_late(); }
        }

        public void ExecAction_NextWave()
        {
            if (action_nextwave != null) { LHDebug.Log("ExecAction_NextWave:" + type); action_nextwave(); }
        }

        public void ExecAction_UnSet()
        {
            if (action_unset != null) { LHDebug.Log("ExecAction_UnSet:" + type); action_unset(); }
            ResetValue();
            SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSet(type);
        }


        public System.Action action_beforeCreateField;
        public System.Action action_afterCreateField;
        public System.Action action_stockCardReset;
        public System.Action action_first;
        public System.Action action_firstDrawField;
        public System.Action action_first_late;
        public System.Action action_countdown;
        public System.Action action_play_end;
        public System.Action action_draw_stock;
        public System.Action action_draw_stock_late;
        public System.Action action_draw_field;
        public System.Action action_touch_stock;
        public System.Action action_touch_field;
        public System.Action action_end;
        public System.Action action_end_late;
        public System.Action action_nextwave;
        
        public System.Action action_set;
        public System.Action action_unset;

        #endregion

        #region - PrivateField -
        private float value_ailement = DEFAULT_VAL;
        private ActiveSkillCorrectionParamReaderAndWriter activeSkillCorrectionParamReaderAndWriter=new ActiveSkillCorrectionParamReaderAndWriter();
        private const float DEFAULT_VAL = 1.0f;
        #endregion

        #region - PrivateProperty -
        /// <summary>
        /// 有効ターン数
        /// </summary>
        public int turnleft = -1;
        private STATUS _type;
        /// <summary>
        /// ターンが減らない
        /// </summary>
        public bool isParmament;
        #endregion

        public enum CorrectTarget
        {
            UNIT, //ユニット
            ENEMY,//エネミー
            PLAYER //プレイヤー
        }

        public enum ValueType
        {
            Correct_Attack,//攻撃を補正する
            Correct_SkillPower,//スキルパワーを補正する
            Correct_Defense,//防御を補正する
            Correct_Skill,//スキルを補正する
            Correct_DamageTarget, //疑心の玉
            Correct_DamageSelf, //蒼玉
            Other,//その他の補正
        }
    }

    public BaseData[] baseData
    {
        get { return _baseData; }
        private set { _baseData = value; }
    }
    [SerializeField] private BaseData[] _baseData;

    [NonSerialized] public float probability_ailement = DEFAULT_PROBABILITY_ALL;
    [NonSerialized] public float probability_badstatus = DEFAULT_PROBABILITY_ALL_BADSTATUS;
    [NonSerialized] public float probability_poison = DEFAULT_PROBABILITY_POISON;
    [NonSerialized] public float probability_paralyze = DEFAULT_PROBABILITY_PARALYZE;
    [NonSerialized] public float probability_dark = DEFAULT_PROBABILITY_DARK;
    [NonSerialized] public float probability_seal = DEFAULT_PROBABILITY_SEAL;
    [NonSerialized] public float probability_petrify = DEFAULT_PROBABILITY_PETRIFY;
    public const float DEFAULT_PROBABILITY_ALL = 1.0f;
    public const float DEFAULT_PROBABILITY_ALL_BADSTATUS = 1.0f;
    public const float DEFAULT_PROBABILITY_POISON      = 1.0f;
    public const float DEFAULT_PROBABILITY_PARALYZE    = 1.0f;
    public const float DEFAULT_PROBABILITY_DARK        = 1.0f;
    public const float DEFAULT_PROBABILITY_SEAL        = 1.0f;
    public const float DEFAULT_PROBABILITY_PETRIFY     = 1.0f;
    public const float slow_value = 1.4285715f;
    public const float slow_value2 = 1.4285715f;
    /// <param name="type">状態異常の種類</param>
    /// <returns></returns>
    public int GetTurnLeft(STATUS type)
    {
        if (baseData == null)
        {
            return 0;
        }
        if (baseData[(int)type] == null)
        {
            return 0;
        }
        return baseData[(int)type].turnleft;
    }

    /// <param name="type">状態異常の種類</param>
    /// <returns></returns>
    public float GetAilementValue(STATUS type)
    {
        return baseData[(int)type].GetValue(null);
    }
    public bool IsAilement(STATUS status)
    {
        if(cnt_RunData.ContainsKey(status))
        {
            return cnt_RunData[status] > 0;
        }
        return false;
    }
    //種類、発動ターン数、発動時の値、準備開始時間、発動時間
    private Dictionary<STATUS, int> cnt_RunData = new Dictionary<STATUS, int>();

    /// <summary>
    /// 有効にされている状態異常の配列を取得
    /// </summary>
    /// <returns></returns>
    public STATUS[] GetAilementArray()
    {
        List<STATUS> list = new List<STATUS>();
        if (baseData == null) return null;
        foreach (var data in baseData)
        {
            if (data.enabled) { list.Add(data.type); }
        }
        return list.ToArray();
    }

    public float NumberBonusCorrection()
    {
        float bonusMag = 1.0f;
        if (baseData[(int)PlayerStatusAilement.STATUS.NUMBER_BONUS_UP1].enabled)
        {
            bonusMag = 3.0f;
        }
        return bonusMag;
    }
    private UnityEngine.GameObject[] effect_stockPoison;
    public void StockPoisonEffect()
    {
        effect_stockPoison = SingletonMonoBehaviour<CybeVex.EffectLoader>.Instance.Call(SingletonMonoBehaviour<EffectController>.Instance.effectList.stockPoison_Active, SingletonMonoBehaviour<InGameLayoutStock>.Instance.gameObject.transform);
    }
    /// <summary>
    /// 減少させるターンのタイミングを返す
    /// </summary>
    /// <param name="type_ail"></param>
    /// <returns></returns>
    private PlayerStatusAilementMaster.CountDownTiming GetTurnLeftTiming(STATUS status)
    {
        PlayerStatusAilementMaster.CountDownTiming timing = master.sheets[0].list[(int)status].countDownTiming;
        LHDebug.Log("timing = "+timing);
        return timing;
    }
    #endregion
}
