/*
 * Declares one payload class per analytics event and the table that maps each class to its event
 * ID. The sender reads every instance field of a payload, public or private, and sends its name
 * and value, so the field names here are the keys that go out. Non-battle payloads are filled by a
 * constructor or, for the public-field classes, by the caller. Battle payloads share state through
 * the static bc: building a StageStart writes the battle's common values into it and resets the
 * wave counters. TurnEnd, WaveEnd and StageEnd copy bc in their field initializers, so StageStart
 * must be built before them within a battle.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// [活動] UserKPI集計用設定
/// </summary>
public class Kpi
{
	/// <summary>
	/// The sender looks this up by the exact runtime type of the object it is given. A type missing
	/// here, including a subclass of a listed type, leaves the event ID unset, and the sender then
	/// sends nothing. Each payload class added below needs its own entry here to be sent.
	/// </summary>
	public static Dictionary<Type, string> eventDict = new Dictionary<Type, string>
	{
		{typeof(DeckChange), "DECK_CHANGE"},
		{typeof(CardPowerup), "CARD_POWERUP"},
		{typeof(CardEvolution), "CARD_EVOLUTION"},
		{typeof(CardSold), "CARD_SOLD"},
		{typeof(GachaDone), "GACHA_DONE"},
		{typeof(Payment), "PAYMENT"},
		{typeof(UnitSlotBuy), "UNIT_SLOT_BUY"},
		{typeof(StaminaFull), "STAMINA_FULL"},
		{typeof(SerialCodeInput), "SERIAL_CODE_INPUT"},
		{typeof(InviteCodeInput), "INVITE_CODE_INPUT"},
		{typeof(PresentReceive), "PRESENT_RECEIVE"},

		{typeof(StageStart), "STAGE_START"},
		{typeof(TurnEnd), "TURN_END"},
		{typeof(WaveEnd), "WAVE_END"},
		{typeof(StageEnd), "STAGE_END"},
		{typeof(ErrorClientPopup), "ERROR_CLIENT_POPUP"},
	};

	/// <summary>
	/// Holds the common values of the current battle between StageStart and the later battle
	/// events. The instance created here has default fields, so events built before any StageStart
	/// carry zeros and a null battle_id, which the sender drops.
	/// </summary>
	private static KpiBattleCommon bc = new KpiBattleCommon();
	/// <summary>
	/// Setting this replaces the object that later TurnEnd, WaveEnd and StageEnd instances copy
	/// from. StageStart writes into whatever object is current.
	/// </summary>
	public static KpiBattleCommon kpiBattleCommon { get { return bc; } set { bc = value; } }

	/// <summary>
	/// 助っ人へのフレンド申請の状況（STAGE_END）
	/// </summary>
	public enum FriendRequestStatus { none, freeGot, freeRequest }

	/// <summary>
	/// ウェーブの終わり方（WAVE_END。STAGE_ENDのend_typeと同じく1がクリア）
	/// </summary>
	public enum WaveClearStatus { cleared = 1 }

	/// <summary>
	/// 出撃カード変更
	/// </summary>
	public class DeckChange
	{
		/// <summary>
		/// This class and the two below have no constructor: the caller assigns the public fields,
		/// and any int left unset is sent as 0.
		/// </summary>
		public int deck_num;
		public int card_id1_bef;
		public int card_id2_bef;
		public int card_id3_bef;
		public int card_id4_bef;
		public int card_id5_bef;
		public int card_lv1_bef;
		public int card_lv2_bef;
		public int card_lv3_bef;
		public int card_lv4_bef;
		public int card_lv5_bef;
		public int card_id1_aft;
		public int card_id2_aft;
		public int card_id3_aft;
		public int card_id4_aft;
		public int card_id5_aft;
		public int card_lv1_aft;
		public int card_lv2_aft;
		public int card_lv3_aft;
		public int card_lv4_aft;
		public int card_lv5_aft;
		public int total_hp_bef;
		public int total_hp_aft;
		public int total_cost_bef;
		public int total_cost_aft;
	}

	/// <summary>
	/// カード強化
	/// </summary>
	public class CardPowerup
	{
		public int base_card_id;
		public int hp_bef;
		public int hp_aft;
		public int atk_bef;
		public int atk_aft;
		public int mgi_bef;
		public int mgi_aft;
		public int card_xp_bef;
		public int card_xp_aft;
		public int card_lv_bef;
		public int card_lv_aft;
		public int skill_lv_bef;
		public int skill_lv_aft;
		/// <summary>
		/// If this is left null, the sender leaves it out of the payload rather than sending it as
		/// empty. A KpiVarchar built from an empty array is sent as an empty string.
		/// </summary>
		public KpiVarchar card_ids_used;
		public int card_num_used;
		public int powerup_cost;
	}

	/// <summary>
	/// カード進化
	/// </summary>
	public class CardEvolution
	{
		public int base_card_id;
		public int rarity_bef;
		public int rarity_aft;
		public int hp_bef;
		public int hp_aft;
		public int atk_bef;
		public int atk_aft;
		public int mgi_bef;
		public int mgi_aft;
		public int card_xp_bef;
		public int card_xp_aft;
		public int card_lv_bef;
		public int card_lv_aft;
		public int skill_lv_bef;
		public int skill_lv_aft;
		public KpiVarchar card_ids_used;
		public int card_num_used;
		public int evolution_cost;
	}

	/// <summary>
	/// カード売却
	/// </summary>
	public class CardSold
	{
		/// <summary>
		/// These fields are private but are still sent, because the sender's reflection includes
		/// non-public instance fields.
		/// </summary>
		private int card_id;
		private int card_rarity;
		private int card_lv;
		private int price;
		public CardSold(int card_id, int card_rarity, int card_lv, int price)
		{
			this.card_id = card_id;
			this.card_rarity = card_rarity;
			this.card_lv = card_lv;
			this.price = price;
		}
	}

	/// <summary>
	/// ガチャ排出
	/// </summary>
	public class GachaDone
	{
		private int gacha_type;
		private string item_used;
		private int amount_used;
		private int card_num;
		private KpiVarchar card_ids;
		/// <summary>
		/// card_num is stored as given and is not derived from card_ids. The array is joined into a
		/// comma list right away, so a null array throws here.
		/// </summary>
		public GachaDone(int gacha_type, string item_used, int amount_used, int card_num, int[] card_ids)
		{
			this.gacha_type = gacha_type;
			this.item_used = item_used;
			this.amount_used = amount_used;
			this.card_num = card_num;
			this.card_ids = new KpiVarchar(card_ids);
		}
	}

	/// <summary>
	/// 課金
	/// </summary>
	public class Payment
	{
		private string paid_for;
		private int amount_for;
		/// <summary>
		/// The price is kept as text, unlike the integer amount_for, and is sent exactly as the
		/// caller formatted it.
		/// </summary>
		private string price;
		public Payment(string paid_for, int amount_for, string price)
		{
			this.paid_for = paid_for;
			this.amount_for = amount_for;
			this.price = price;
		}
	}

	/// <summary>
	/// 移動枠購入
	/// </summary>
	public class UnitSlotBuy
	{
		private int slots_bef;
		private int slots_aft;
		private int crystal_used;
		public UnitSlotBuy(int slots_bef, int slots_aft, int crystal_used)
		{
			this.slots_bef = slots_bef;
			this.slots_aft = slots_aft;
			this.crystal_used = crystal_used;
		}
	}

	/// <summary>
	/// スタミナ全回復
	/// </summary>
	public class StaminaFull
	{
		private int crystal_used;
		public StaminaFull(int crystal_used)
		{
			this.crystal_used = crystal_used;
		}
	}

	/// <summary>
	/// キャンペーンコード入力
	/// </summary>
	public class SerialCodeInput
	{
		private string serial_code;
		private int campaign_id;
		private string campaign_name;
		/// <summary>
		/// This is an int rather than a bool, so whatever number the caller passes is sent as is.
		/// </summary>
		private int is_success;
		public SerialCodeInput(string serial_code, int campaign_id, string campaign_name, int is_success)
		{
			this.serial_code = serial_code;
			this.campaign_id = campaign_id;
			this.campaign_name = campaign_name;
			this.is_success = is_success;
		}
	}

	/// <summary>
	/// 招待コード入力
	/// </summary>
	public class InviteCodeInput
	{
		private string input_code;
		private int is_success;
		public InviteCodeInput(string input_code, int is_success)
		{
			this.input_code = input_code;
			this.is_success = is_success;
		}
	}

	/// <summary>
	/// プレゼント受取（運営イベントからのプレゼント含む）
	/// </summary>
	public class PresentReceive
	{
		private int item_id;
		private int item_num;
		public PresentReceive(int item_id, int item_num)
		{
			this.item_id = item_id;
			this.item_num = item_num;
		}
	}


	// ====================================================================================
	// Battle
	// ====================================================================================
	/// <summary>
	/// バトル共通情報
	/// </summary>
	public class KpiBattleCommon
	{
		/// <summary>
		/// This type is not in eventDict, so passing it to the sender sends nothing. It carries the
		/// values StageStart records, so that each later battle event of the same battle can repeat
		/// them in its own fields.
		/// </summary>
		public string battle_id;
		public int area_id;
		public int stage_id;
		public int stamina_used;
		public int total_waves;
		public string help_uid;         // Varchar: 助っ人フレンドmobage_user_id
		public int is_help_friend;      // 0:自分のフレンド 1:他人の助っ人
		public int card_id1;
		public int card_id2;
		public int card_id3;
		public int card_id4;
		public int card_id5;
		public int card_id6;
		public int leader_skill_id_my;
		public int leader_skill_id_friend;
		public int total_hp_start;
	}

	/// <summary>
	/// ゲームスタート
	/// </summary>
	public class StageStart
	{
		private string battle_id;
		private int area_id;
		private int stage_id;
		private int stamina_used;
		private int total_waves;
		private string help_uid;         // Varchar: 助っ人フレンドmobage_user_id
		private int is_help_friend;      // 0:自分のフレンド 1:他人の助っ人
		private int card_id1;
		private int card_id2;
		private int card_id3;
		private int card_id4;
		private int card_id5;
		private int card_id6;
		private int leader_skill_id_my;
		private int leader_skill_id_friend;
		private int total_hp_start;
		/// <summary>
		/// Each parameter is stored twice, in this event and in the shared bc, so this event and
		/// every later battle event report the same battle values. Building it also starts a new
		/// battle: it clears the continued flag, makes a new battle ID and resets the wave
		/// counters.
		/// </summary>
		public StageStart(int area_id, int stage_id, int stamina_used, int total_waves,
						  string help_uid,int is_help_friend,
						  int card_id1, int card_id2, int card_id3, int card_id4, int card_id5, int card_id6,
						  int leader_skill_id_my, int leader_skill_id_friend, int total_hp_start)
		{
			KpiBattle.IsContinued = false;
			// The ID is the user ID, an underscore, and the local time to the second in
			// yyyyMMddHHmmss form. It is the only value not taken from a parameter, and it needs
			// the network manager's auth to exist at this point.
			bc.battle_id = battle_id = SingletonMonoBehaviour<NetworkManager>.Instance.Auth.UserId + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
			// In this chained assignment the parameter is stored in this event's field first, and
			// that value is then stored in bc.
			bc.area_id = this.area_id = area_id;
			bc.stage_id = this.stage_id = stage_id;
			bc.stamina_used = this.stamina_used = stamina_used;
			bc.total_waves = this.total_waves = total_waves;
			bc.help_uid = this.help_uid = help_uid;
			bc.is_help_friend = this.is_help_friend = is_help_friend;
			bc.card_id1 = this.card_id1 = card_id1;
			bc.card_id2 = this.card_id2 = card_id2;
			bc.card_id3 = this.card_id3 = card_id3;
			bc.card_id4 = this.card_id4 = card_id4;
			bc.card_id5 = this.card_id5 = card_id5;
			bc.card_id6 = this.card_id6 = card_id6;
			bc.leader_skill_id_my = this.leader_skill_id_my = leader_skill_id_my;
			bc.leader_skill_id_friend = this.leader_skill_id_friend = leader_skill_id_friend;
			bc.total_hp_start = this.total_hp_start = total_hp_start;

			// Resets the wave and turn counters, so the first StartWave of this battle yields wave
			// number 1.
			KpiWave.StartBattle();
		}
	}

	/// <summary>
	/// ターンエンド
	/// </summary>
	public class TurnEnd
	{
		/// <summary>
		/// These initializers run when the event is constructed, before the constructor body, so
		/// each event takes a snapshot of bc at that moment. A later StageStart does not change an
		/// event that was already built.
		/// </summary>
		private string battle_id = bc.battle_id;
		private int is_continued;
		private int area_id = bc.area_id;
		private int stage_id = bc.stage_id;
		private int stamina_used = bc.stamina_used;
		private int total_waves = bc.total_waves;
		private int wave_num;
		private int attack_turn;
		private int cards_used;
		private int cards_attacked;
		private int boost_set;
		private int boost_attacked;
		private int critical_set;
		private int critical_attacked;
		private int special_skill1;
		private int special_skill2;
		private int special_skill3;
		private int special_skill4;
		private int special_skill5;
		private int special_skill6;
		private float attack_bonus;
		private int total_damage_give;
		private int total_damage_get;
		private int total_hp_left;
		private int enemies_left;
		private int enemies_max;
		private int total_enemy_hp_left;
		private int total_enemy_hp_max;
		private KpiVarchar opp_card_ids;
		private string help_uid = bc.help_uid;                   // Varchar: 助っ人フレンドmobage_user_id
		private int is_help_friend = bc.is_help_friend;          // 0:自分のフレンド 1:他人の助っ人
		private int card_id1 = bc.card_id1;
		private int card_id2 = bc.card_id2;
		private int card_id3 = bc.card_id3;
		private int card_id4 = bc.card_id4;
		private int card_id5 = bc.card_id5;
		private int card_id6 = bc.card_id6;
		private int leader_skill_id_my = bc.leader_skill_id_my;
		private int leader_skill_id_friend = bc.leader_skill_id_friend;
		private int total_hp_start = bc.total_hp_start;

		public TurnEnd(int wave_num, int attack_turn,
		               int cards_used, int cards_attacked,
		               int boost_set, int boost_attacked,
		               int critical_set, int critical_attacked,
		               int special_skill1, int special_skill2, int special_skill3,
		               int special_skill4, int special_skill5, int special_skill6,
		               float attack_bonus,
		               int total_damage_give, int total_damage_get, int total_hp_left,
		               int enemies_left, int enemies_max, int total_enemy_hp_left, int total_enemy_hp_max,
		               int[] opp_card_ids)
		{
			// The flag is read at construction, so it shows whether the battle counted as
			// continued when this turn ended. StageStart resets it to false.
			this.is_continued = (KpiBattle.IsContinued ? 1 : 0);
			this.wave_num = wave_num;
			this.attack_turn = attack_turn;
			this.cards_used = cards_used;
			this.cards_attacked = cards_attacked;
			this.boost_set = boost_set;
			this.boost_attacked = boost_attacked;
			this.critical_set = critical_set;
			this.critical_attacked = critical_attacked;
			this.special_skill1 = special_skill1;
			this.special_skill2 = special_skill2;
			this.special_skill3 = special_skill3;
			this.special_skill4 = special_skill4;
			this.special_skill5 = special_skill5;
			this.special_skill6 = special_skill6;
			this.attack_bonus = attack_bonus;
			this.total_damage_give = total_damage_give;
			this.total_damage_get = total_damage_get;
			this.total_hp_left = total_hp_left;
			this.enemies_left = enemies_left;
			this.enemies_max = enemies_max;
			this.total_enemy_hp_left = total_enemy_hp_left;
			this.total_enemy_hp_max = total_enemy_hp_max;
			// The enemy IDs become one comma-joined string; for example, {5,5,8} becomes "5,5,8".
			this.opp_card_ids = new KpiVarchar(opp_card_ids);
		}
	}

	/// <summary>
	/// ウェーブエンド
	/// </summary>
	public class WaveEnd
	{
		private string battle_id = bc.battle_id;
		private int is_continued;
		private int area_id = bc.area_id;
		private int stage_id = bc.stage_id;
		private int stamina_used = bc.stamina_used;
		private int total_waves = bc.total_waves;
		private int end_type;
		private int wave_num;
		private int attack_turns;
		private int cards_used;
		private int secs_played;
		private int total_damage_give;
		private int total_damage_get;
		private int total_hp_left;
		private KpiVarchar opp_card_ids;
		private string help_uid = bc.help_uid;           // Varchar: 助っ人フレンドmobage_user_id
		private int is_help_friend = bc.is_help_friend;  // 0:自分のフレンド 1:他人の助っ人
		private int card_id1 = bc.card_id1;
		private int card_id2 = bc.card_id2;
		private int card_id3 = bc.card_id3;
		private int card_id4 = bc.card_id4;
		private int card_id5 = bc.card_id5;
		private int card_id6 = bc.card_id6;
		private int leader_skill_id_my = bc.leader_skill_id_my;
		private int leader_skill_id_friend = bc.leader_skill_id_friend;
		private int total_hp_start = bc.total_hp_start;

		/// <summary>
		/// Only the wave's own figures are parameters. The battle ID, stage, deck and helper values
		/// come from the bc snapshot taken by the field initializers.
		/// </summary>
		public WaveEnd(int end_type, int wave_num, int attack_turns,
		               int cards_used, int secs_played,
		               int total_damage_give, int total_damage_get,
		               int total_hp_left, int[] opp_card_ids
		              )
		{
			this.is_continued = (KpiBattle.IsContinued ? 1 : 0);
			this.end_type = end_type;
			this.wave_num = wave_num;
			this.attack_turns = attack_turns;
			this.cards_used = cards_used;
			this.secs_played = secs_played;
			this.total_damage_give = total_damage_give;
			this.total_damage_get = total_damage_get;
			this.total_hp_left = total_hp_left;
			this.opp_card_ids = new KpiVarchar(opp_card_ids);
		}
	}

	/// <summary>
	/// ゲームエンド
	/// </summary>
	public class StageEnd
	{
		private string battle_id = bc.battle_id;
		private int is_continued ;
		private int area_id = bc.area_id;
		private int stage_id = bc.stage_id;
		private int stamina_used = bc.stamina_used;
		private int total_waves = bc.total_waves;
		private int total_hp_left;
		private int end_type;
		private int last_wave_num;
		private int coin_gained;
		private int user_xp_gained;
		private KpiVarchar card_ids_gained;
		private int friend_request;
		private int is_area_cleared;
		private int crystal_gained;
		private string help_uid = bc.help_uid;               // Varchar: 助っ人フレンドmobage_user_id
		private int is_help_friend = bc.is_help_friend;      // 0:自分のフレンド 1:他人の助っ人
		private int card_id1 = bc.card_id1;
		private int card_id2 = bc.card_id2;
		private int card_id3 = bc.card_id3;
		private int card_id4 = bc.card_id4;
		private int card_id5 = bc.card_id5;
		private int card_id6 = bc.card_id6;
		private int leader_skill_id_my = bc.leader_skill_id_my;
		private int leader_skill_id_friend = bc.leader_skill_id_friend;
		private int total_hp_start = bc.total_hp_start;

		public StageEnd(int total_hp_left, int end_type, int last_wave_num,
		                int coin_gained, int user_xp_gained, int[] card_ids_gained,
		                int friend_request, int is_area_cleared, int crystal_gained)
		{
			// An end_type of 1 is a clear, matching WaveClearStatus.cleared, and the stage is then
			// recorded as cleared. For any other value the current wave is closed instead: EndWave
			// sends a TurnEnd and passes the wave totals to DungeonKPI.WaveEnd. Both happen during
			// construction, so before this event itself is sent.
			if (end_type == 1)    // 勝利だったら
			{
				// stage_id here already holds the value copied from bc, because field initializers
				// run before this body. The stored maximum only grows; for example, it stays 12
				// when stage 10 is cleared.
				KpiCommon.SetClearStageId(stage_id);      // クリアしたステージUpdate
			}
			else
			{
				KpiWave.EndWave();
			}
			this.is_continued = (KpiBattle.IsContinued ? 1 : 0);
			this.total_hp_left = total_hp_left;
			this.end_type = end_type;
			this.last_wave_num = last_wave_num;
			this.coin_gained = coin_gained;
			this.user_xp_gained = user_xp_gained;
			this.card_ids_gained = new KpiVarchar(card_ids_gained);
			this.friend_request = friend_request;
			this.is_area_cleared = is_area_cleared;
			this.crystal_gained = crystal_gained;
		}
	}

	// ====================================================================================
	// その他
	// ====================================================================================
	/// <summary>
	/// エラーポップアップ
	/// </summary>
	public class ErrorClientPopup
	{
		private int err_code;
		private string err_msg;  // text
		private string obj;
		public ErrorClientPopup(NetworkError err_code, string err_msg, string obj)
		{
			// The NetworkError enum is stored as its underlying integer, so the payload carries
			// the number rather than the enum name that ToString would give.
			this.err_code = (int)err_code;
			this.err_msg = err_msg;
			this.obj = obj;
		}
	}
}
