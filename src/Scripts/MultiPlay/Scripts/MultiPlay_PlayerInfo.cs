/*
 * Holds one player's battle data in a Photon room and copies every change to the other clients'
 * instances of the same player object. Awake adds each instance to InGameNetWorkManager's player
 * list. Most values come in pairs: a public Send method writes the field locally, returns early
 * when InGameNetWorkManager reports no connection, and otherwise sends an RPC to
 * PhotonTargets.All. The matching handler applies the value only where photonView.isMine is false,
 * so the owner's copy is written once. Card, special-card and standby-skill payloads travel as
 * MsgPack strings packed with the room token, and m_Read is raised by the card-data and damage
 * updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マルチプレイヤー情報
/// 			
/// プレイヤー独自データ
/// </summary>
public class MultiPlay_PlayerInfo : Photon.MonoBehaviour
{
	//ユーザーID
	public string m_UserId = string.Empty;
	//ユーザー名
	public string m_PlayerName = "No Name";	
	//PlayerId
	public int m_PlayerId;
	//PhotonID
	public int m_PhotonId;
	//カードデータ
	public CardData[] m_CardDatas;
	/// <summary>
	/// Created up front so these fields are non-null before any data is sent or received.
	/// </summary>
	public NetWorkStandbySkillData m_NetWorkStandbySkillData = new NetWorkStandbySkillData();
	public NetWorkCardData m_NetWorkCardData = new NetWorkCardData();
	public NetWorkSpecialeCardData m_NetWorkSpecialeCardData = new NetWorkSpecialeCardData();
	//総HP量
	public int m_TotalHp;
	//自機ステータス
	public int m_State;

	//バトルステート
	public BattleState m_BattleState;
	//部屋状態
	public RoomState m_RoomState = RoomState.None;
	//攻撃回数
	public int m_AttackCount;
	//Leaderskillid
	public int m_LeaderSkillId;
	//Friendskillid
	public int m_FriendSkillId;
	//順番id
	public int m_OrderId;
	//タイプ
	public CharaMaster.Type m_Type;
	//自動プレイ
	public bool m_IsAuto;
	//アクティブスキル入力中
	public bool m_IsActiveSkill;
	//プレイヤーの行動終了
	public bool m_IsComplete;
	//フィールド取得カード数
	public int m_GetFieldCardNum;
	//特殊カードID
	public int m_Sp_Id;
	//特殊カードLV
	public int m_Sp_Lv;

	//バトル開始フラグ
	public bool m_IsBattleStart;	
	//Solitaire開始フラグ
	private bool m_SolitaireStartWait;
	//ホストフラグ
	public bool m_IsHost;

	//スキル情報
	public PlayerSkillState m_SkillState;
	//状態異常
	public List<int> m_StatusAilmentIndex = new List<int>();
	//攻撃対象
	public int m_TargetEnemyIndex = -1;
	//状態異常フラグ
	public int[] m_StatusAilement = new int[20];
	//完了フラグ
	public bool m_Read;
	//カード送信数
	int m_CardSendCount;
	/// <summary>
	///  ソリテール開始まち
	/// </summary>
	public bool SolitaireStartWait
	{
		get { return m_SolitaireStartWait; }
		// Setting through this property changes only this client's copy; SendParam_SolitaireStart
		// is the path that also reaches other clients.
		set { m_SolitaireStartWait = value; }
	}		

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Registers every instance, owned or remote, with the network manager's player list as
		// soon as it is created, so the manager must already exist when the player object spawns.
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Add(this);
		// Every instance, including those representing other players, starts with the local
		// client's user ID until SetParam_All or RPCSendParam_All overwrites it with the owner's
		// ID.
		m_UserId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;
	}

	/// <summary>
	/// バトルステート
	/// </summary>
	public enum BattleState
	{
		/// <summary>
		/// The numbers are the wire format: SendParam_BattalState sends them as int and the handler
		/// casts back, so all clients need the same numbering.
		/// </summary>
		None = 1,				//初期状態

		Solitaire_Start = 2,	//占い開始
		Solitaire_Fin = 3,		//占い完了

		PlayerAttack_Start = 4,	//攻撃開始
		ActiveSkill_Play = 5,	//アクティブスキル発動
        PlayerAttack_Calc = 6,  //攻撃演算
		PlayerAttack_Fin = 7,	//攻撃完了

		EnemyAttack_Fin = 8,	//敵攻撃完了
		Continue_Check = 9,		//コンティニュー選択

		Continue_Preparation = 10,	//コンティニュー準備

		Dead = 11,		//プレイヤー死亡中
		ClearedDead = 12,	//戦闘終了　死亡

		Clear = 13,			//クリア報酬獲得中

		Result_NG = 14,		//ゲームオーバー
		Result_OK = 15,		//コンティニュー

		GameOver_NG = 16,	//ゲームオーバー取得完了
		GameOver_OK = 17,	//クリア報酬取得完了
	}

	/// <summary>
	/// ルーム状態
	/// </summary>
	public enum RoomState
	{
		/// <summary>
		/// Sent as int by SendParam_RoomState and cast back on receipt, so the values must match
		/// across clients.
		/// </summary>
		None = 1,				//初期状態
		Start = 2,				//ゲーム開始
		Start_NG = 3,			//存在しない
		Start_OK = 4,			//ゲーム開始

	}
	/// <summary>
	/// プレイヤー情報送信
	/// </summary>
	/// <param name="userId"></param>
	/// <param name="id"></param>
	/// <param name="name"></param>
	/// <param name="ph_id"></param>
	/// <param name="type"></param>
	public void SetParam_All(string userId, int id, string name, int ph_id,CharaMaster.Type type)
	{
		m_UserId = userId;
		m_PlayerId = id;
		m_PhotonId = ph_id;
		m_PlayerName = name;
		m_Type = type;
		// A fresh PlayerSkillState replaces any earlier one, dropping its skills; the
		// SendSkillState methods dereference m_SkillState, so this or RPCSendParam_All must run
		// before them.
		m_SkillState = new PlayerSkillState(userId);

		UnityEngine.Debug.Log("SetParam_All userId " + userId + " id " + id + " name" + name + " ph_id " + ph_id + " type " + type);
	}

	/// <summary>
	/// プレイヤー情報送信
	/// </summary>
	/// <param name="userId"></param>
	/// <param name="id"></param>
	/// <param name="name"></param>
	/// <param name="ph_id"></param>
	/// <param name="type"></param>
	[RPC]
	void RPCSendParam_All(string userId, int id, string name, int ph_id, string type)
	{
		// Skipped on the owner, which already applied the same values in SetParam_All before the
		// broadcast.
		if (false == this.photonView.isMine)
		{
			m_UserId = userId;
			m_PlayerId = id;
			m_PhotonId = ph_id;
			m_PlayerName = name;
			// The type travels as its enum name (type.ToString() in SendParam_All); Enum.Parse
			// throws if the name is not a member of CharaMaster.Type.
			m_Type = (CharaMaster.Type)Enum.Parse(typeof(CharaMaster.Type), type);
			m_SkillState = new PlayerSkillState(userId);

			UnityEngine.Debug.Log("RPCSendParam_All userId " + userId + " id " + id + " name" + name + " ph_id " + ph_id + " type " + type);
		}
	}

	/// <summary>
	/// プレイヤー情報送信
	/// </summary>
	/// <param name="userId"></param>
	/// <param name="id"></param>
	/// <param name="name"></param>
	/// <param name="ph_id"></param>
	/// <param name="type"></param>
	public void SendParam_All(string userId, int id,string name,int ph_id,CharaMaster.Type type)
	{
		// Local fields are set before the connection check so offline play still has the player's
		// data.
		SetParam_All(userId, id, name, ph_id, type);

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		// PhotonTargets.All also delivers to the sender, where the isMine check makes the handler
		// do nothing.
		photonView.RPC("RPCSendParam_All",PhotonTargets.All,userId,id,name,ph_id,type.ToString());

	}
	/// <summary>
	/// プレイヤー情報送信
	/// </summary>
	/// <param name="id"></param>
	[RPC]
	void RPCSendParam_PlayerId(int id)
	{
		// Unlike most handlers here there is no isMine check, so the owner also applies it; the
		// value equals what SendParam_PlayerId already set.
		m_PlayerId = id;
	}

	/// <summary>
	/// プレイヤー情報送信
	/// </summary>
	/// <param name="id"></param>
	public void SendParam_PlayerId(int id)
	{
		m_PlayerId = id;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_PlayerId", PhotonTargets.All, id);

	}

	
	/// <summary>
	/// リーダースキルID、フレンドスキルID情報送信
	/// </summary>
	/// <param name="lid"></param>
	/// <param name="fid"></param>
	[RPC]
	void RPCSendParam_LeaderSkillId(int lid, int fid)
	{
		if (false == this.photonView.isMine)
		{
			m_LeaderSkillId = lid;
			m_FriendSkillId = fid;
		}
	}

	/// <summary>
	/// リーダースキルID、フレンドスキルID情報送信
	/// </summary>
	/// <param name="lid"></param>
	/// <param name="fid"></param>
	public void SendParam_LeaderSkillId(int lid, int fid)
	{
		m_LeaderSkillId = lid;
		m_FriendSkillId = fid;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_LeaderSkillId", PhotonTargets.All, lid, fid);

	}

	/// <summary>
	/// 攻撃回数情報送信
	/// </summary>
	/// <param name="count"></param>
	[RPC]
	void RPCSendParam_AttackCount(int count)
	{
		if (false == this.photonView.isMine)
		{
			m_AttackCount = count;
		}
	}
	/// <summary>
	/// 攻撃回数情報送信
	/// </summary>
	/// <param name="count"></param>
	public void SendParam_AttackCount(int count)
	{
		m_AttackCount = count;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_AttackCount", PhotonTargets.All, count);

	}

	/// <summary>
	/// ステート情報送信
	/// </summary>
	/// <param name="state"></param>
	[RPC]
	void RPCSendParam_BattalState(int state)
	{
		if (false == this.photonView.isMine)
		{
			m_BattleState = (BattleState)state;
		}		 
	}
	/// <summary>
	/// ステート情報送信
	/// </summary>
	/// <param name="state"></param>
	public void SendParam_BattalState(int state)
	{
		m_BattleState = (BattleState)state;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_BattalState", PhotonTargets.All, state);

	}
	/// <summary>
	/// 部屋ステート情報を送信
	/// </summary>
	/// <param name="state"></param>
	[RPC]
	void RPCSendParam_RoomState(int state)
	{
		if (false == this.photonView.isMine)
		{
			m_RoomState = (RoomState)state;
		}
	}
	/// <summary>
	/// 部屋ステート情報を送信
	/// </summary>
	/// <param name="state"></param>
	public void SendParam_RoomState(int state)
	{
		m_RoomState = (RoomState)state;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_RoomState", PhotonTargets.All, state);

	}

	/// <summary>
	/// カードデータ送信
	/// </summary>
	/// <param name="datas"></param>
	[RPC]
	void RPCSendParam_CardData(string datas, string userId,bool isAuto,string monDatas)
	{
		if (false == this.photonView.isMine)
		{
			// An empty payload leaves the cards untouched but still reaches the m_Read update
			// below.
			if (datas != string.Empty)
			{
				LHDebug.Log("############ RPCSendParam_CardData " + userId + " m_UserId " + m_UserId);
				// Both payloads are unpacked with the same RoomToken and MsgPack type that
				// SendParam_CardData packed them with.
				NetWorkCardData[] data = NetworkPacker.Unpack<NetWorkCardData[]>(datas, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken, NetworkPacker.Type.MsgPack);
				CommonDataManager.cls_Data_Momonga momData = NetworkPacker.Unpack<CommonDataManager.cls_Data_Momonga>(monDatas,
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken, NetworkPacker.Type.MsgPack);

				// Cards are rebuilt only when the payload and the local array both have at least
				// six entries; otherwise the existing cards stay. Slots 0 to 4 are unit cards and
				// slot 5 is the momonga card.
				if (data != null && data.Length >= 6 && m_CardDatas != null && m_CardDatas.Length >= 6)
				{
					for (int i = 0; i < 6; i++)
					{
						CardData card = CreateCardData(i, data[i], userId,momData);
						// Each rebuilt card replaces the slot outright, including with null for
						// slot 5 when CreateCardData cannot build the momonga card.
						m_CardDatas[i] = card;
					}
				}
			}
			// In auto mode this update does not touch m_Read; the damage RPCs below are the other
			// places that raise it.
			if (false == isAuto)
			{
				m_Read = true;
			}
		}		
	}

	/// <summary>
	/// カードデータ送信
	/// </summary>
	/// <param name="data"></param>
	public void SendParam_CardData(NetWorkCardData[] data, string userId, CardData[] cardData,CommonDataManager.cls_Data_Momonga monData_, bool isAuto = false)
	{
		LHDebug.Log("############ SendParam_CardData " + userId + " m_UserId " + m_UserId);

		// Unlike the receiver there is no length check: data and m_CardDatas each need at least
		// six entries or the indexing throws.
		for (int i = 0; i < 6; i++)
		{
			CardData card = CreateCardData(i, data[i],userId,monData_);
			m_CardDatas[i] = card;
		}
		if (false == isAuto)
		{
			m_Read = true;
		}

		//送信用データへ変換
		string datas = NetworkPacker.Pack(data, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken, NetworkPacker.Type.MsgPack);

		string monDatas = NetworkPacker.Pack(monData_, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken,
			 NetworkPacker.Type.MsgPack);

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_CardData",PhotonTargets.All,datas, userId, isAuto,monDatas);

	}

	/// <summary>
	/// カードデータを作成
	/// </summary>
	/// <param name="index"></param>
	/// <param name="nCardData"></param>
	/// <returns></returns>
	private CardData CreateCardData(int index, NetWorkCardData nCardData, string userId,
		CommonDataManager.cls_Data_Momonga monData_)
	{
		LHDebug.Log("############ CreateCardData " + userId);

		int selectDeckNumber = CommonDataManager.Instance.M_SelectDeck;
		// The momonga ID comes from the sent save data when present, else from the locally
		// selected deck's momonga.
		int momongaId = monData_ != null ? monData_.M_MomongaId : CommonDataManager.Instance.m_AllItemData.M_DeckList[selectDeckNumber].m_selectMomongaID;
		MomongaMaster momonga = DataLoader.GetMasterData<MomongaMaster>();
		// Find returns null when no master row has this ID, which makes slot 5 come back null
		// below.
		MomongaMaster.Param momongaParam = momonga.sheets[0].list.Find((MomongaMaster.Param n) => { return n.MomongaId == momongaId; });
		CommonDataManager.cls_Data_Momonga momongaSave = monData_;


		CardData card = null;

		//モンガ
		if (index == 5)
		{
			// The momonga card is built with index -1 instead of 5; unit slots keep their array
			// index.
			index = -1;
			if (momongaParam == null || momongaSave == null)
			{
				// A null here leaves m_CardDatas[5] null, and IsValidCardIndex then makes remote
				// damage RPCs for that slot do nothing.
				return null;
			}
			card = new CardData(momongaParam, index, userId, true, monData_);
		}
		//ユニット
		else
		{
			// Unit slots are built from the received card's m_Param as SKIILL_UNIT cards.
			card = new CardData(null, nCardData.m_Param, index, CardData.USECARDTYPE.SKIILL_UNIT, userId);
		}

		//属性補正値を加算する
		card.SetSendNetWorkCardData(nCardData);
		return card;
	}

	/// <summary>
	/// カードデータのindexが有効か
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	private bool IsValidCardIndex(int index)
	{
		// Returns false for a null array, an index outside it, or an empty slot, for example slot
		// 5 when CreateCardData returned null.
		return m_CardDatas != null && index >= 0 && index < m_CardDatas.Length && m_CardDatas[index] != null;
	}
	
	/// <summary>
	/// 特殊カードデータを送信
	/// </summary>
	/// <param name="datas"></param>
	[RPC]
	void RPCSendParam_SpecialeCardData(string datas)
	{
		if (false == this.photonView.isMine)
		{
			if (datas != string.Empty)
			{
				NetWorkSpecialeCardData data = NetworkPacker.Unpack<NetWorkSpecialeCardData>(datas, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken, NetworkPacker.Type.MsgPack);
				m_NetWorkSpecialeCardData = data;
				// The id and level are copied out into m_Sp_Id and m_Sp_Lv, matching what the
				// sender does in SendParam_SpecialeCardData.
				m_Sp_Id = m_NetWorkSpecialeCardData.m_Id;
				m_Sp_Lv = m_NetWorkSpecialeCardData.m_Lv;

			}
		}		
	}

	/// <summary>
	/// 特殊カードデータを送信
	/// </summary>
	/// <param name="data"></param>
	public void SendParam_SpecialeCardData(NetWorkSpecialeCardData data)
	{
		m_NetWorkSpecialeCardData = data;
		m_Sp_Id = m_NetWorkSpecialeCardData.m_Id;
		m_Sp_Lv = m_NetWorkSpecialeCardData.m_Lv;

		//送信用データへ変換
		string datas = NetworkPacker.Pack(data, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken, NetworkPacker.Type.MsgPack);
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_SpecialeCardData", PhotonTargets.All, datas);

	}

	/// <summary>
	/// 控えスキルID送信
	/// </summary>
	/// <param name="id"></param>
	[RPC]
	void RPCSendParam_StandbySkillID(int[] id)
	{
	}

	/// <summary>
	/// 控えスキルID送信
	/// </summary>
	/// <param name="data"></param>
	public void SendParam_StandbySkillID(NetWorkStandbySkillData data)
	{
	}

	/// <summary>
	/// 順番IDセット
	/// </summary>
	/// <param name="id"></param>
	[RPC]
	void RPCSendParam_OrderId(int id)
	{
		// No isMine check: every client, the owner included, takes the value from the RPC.
		m_OrderId = id;
	}
	/// <summary>
	/// 順番IDセット
	/// </summary>
	/// <param name="id"></param>
	public void SendParam_OrderId(int id)
	{
		// The local field is not set here, so m_OrderId changes only when the RPC comes back, and
		// offline calls leave it unchanged.
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_OrderId", PhotonTargets.All, id);

	}

	/// <summary>
	/// TotalHP送信
	/// </summary>
	/// <param name="totalHp"></param>
	[RPC]
	void RPCSendParam_TotalHp(int totalHp)
	{
		if (false == this.photonView.isMine)
		{
			m_TotalHp = totalHp;
		}

	}
	/// <summary>
	/// TotalHP送信
	/// </summary>
	/// <param name="totalHp"></param>
	public void SendParam_TotalHp(int totalHp)
	{
		// Same set-then-broadcast pattern; remote copies of this player receive the owner's total
		// through RPCSendParam_TotalHp.
		m_TotalHp = totalHp;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_TotalHp", PhotonTargets.All, totalHp);
	}

	/// <summary>
	/// CurrentHP送信
	/// </summary>
	/// <param name="curHp"></param>
	[RPC]
	void RPCSendParam_CurrentHp(int curHp)
	{
		//削除						
	}
	/// <summary>
	/// CurrentHP送信
	/// </summary>
	/// <param name="curHp"></param>
	public void SendParam_CurrentHp(int curHp)
	{
		//削除
	}

	/// <summary>
	/// AfterHP送信
	/// </summary>
	/// <param name="afterHp"></param>
	[RPC]
	void RPCSendParam_AfterHp(int afterHp)
	{
		//削除
	}
	/// <summary>
	/// AfterHP送信
	/// </summary>
	/// <param name="afterHp"></param>
	public void SendParam_AfterHp(int afterHp)
	{
		//削除
	}

	/// <summary>
	/// スキル名演出
	/// </summary>
	/// <param name="skillName"></param>
	/// <param name="userID"></param>
	/// <param name="index"></param>
	[RPC]
	void RPCSendSkillDisp(string skillName, string userID, int index)
	{
		MultiPlayer_HpObject hpbar = null;
		// Finds the HP bar whose UserId matches; if none is registered, only the cut-in below is
		// shown.
		hpbar = (SingletonMonoBehaviour<InGameManager>.Instance.m_MultiHpBar.Find((MultiPlayer_HpObject x) => { return x.UserId == userID; }));
		if (hpbar != null)
		{
			hpbar.SkillDisplayOn(skillName);
		}

		// Runs on every client including the sender. Cut-ins stack downward by index: index 0 at
		// y=400, index 1 at 280, index 2 at 160.
		SkillNameCutin skILLNameCutin = (SkillNameCutin)Instantiate(
		  SingletonMonoBehaviour<InGameManager>.Instance.m_MultiSkillNameCutinPrefab,
		   new Vector3(0, 400 - index * 120, 0), Quaternion.identity);
		skILLNameCutin.Init(skillName, index);
	}
	public void SendSkillDisp(string skillName, string userID, int index)
	{
		// Nothing is shown locally before the RPC, so when offline this call displays nothing.
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendSkillDisp", PhotonTargets.All, skillName, userID, index);
	}

	/// <summary>
	/// アイコンステート演出
	/// </summary>
	/// <param name="userID"></param>
	[RPC]
	void RPCSendIconState(string userID)
	{
		MultiPlayer_HpObject hpbar = null;
		hpbar = (SingletonMonoBehaviour<InGameManager>.Instance.m_MultiHpBar.Find((MultiPlayer_HpObject x) => { return x.UserId == userID; }));
		if (hpbar != null)
		{
			hpbar.UpdateStateIcon();
		}
	}
	public void SendIconState(string userID)
	{
		// As with SendSkillDisp, the icon update happens only through the RPC, so offline it does
		// nothing.
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendIconState", PhotonTargets.All, userID);
	}

	/// <summary>
	/// 自動送信
	/// </summary>
	/// <param name="isAuto"></param>
	[RPC]
	void RPCSendParam_Auto(bool isAuto)
	{
		if (false == this.photonView.isMine)
		{
			m_IsAuto = isAuto;
		}
	}
	/// <summary>
	/// 自動送信
	/// </summary>
	/// <param name="isAuto"></param>
	public void SendParam_Auto(bool isAuto)
	{
		m_IsAuto = isAuto;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_Auto", PhotonTargets.All, isAuto);
	}

	/// <summary>
	/// アクティブスキル入力中
	/// </summary>
	/// <param name="isActive"></param>
	[RPC]
	void RPCSendParam_ActiveSkill(bool isActive)
	{
		if (false == this.photonView.isMine)
		{
			m_IsActiveSkill = isActive;
		}
	}
	/// <summary>
	/// アクティブスキル入力中
	/// </summary>
	/// <param name="isActive"></param>
	public void SendParam_ActiveSkill(bool isActive)
	{
		m_IsActiveSkill = isActive;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_ActiveSkill", PhotonTargets.All, (bool)isActive);
	}

	/// <summary>
	/// プレイヤー行動完了
	/// </summary>
	/// <param name="isComplete"></param>
	[RPC]
	void RPCSendParam_IsComplete(bool isComplete)
	{
		if (false == this.photonView.isMine)
		{
			m_IsComplete = isComplete;
		}	
	}
	/// <summary>
	/// プレイヤー行動完了
	/// </summary>
	/// <param name="isComplete"></param>
	public void SendParam_IsComplete(bool isComplete)
	{
		m_IsComplete = isComplete;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		photonView.RPC("RPCSendParam_IsComplete", PhotonTargets.All, (bool)isComplete);
	}

	/// <summary>
	/// フィールドカード取得数
	/// </summary>
	/// <param name="getNum"></param>
	[RPC]
	void RPCSendParam_GetFieldCardNum(int getNum)
	{
		if (false == this.photonView.isMine)
		{
			m_GetFieldCardNum = getNum;
		}
	}
	/// <summary>
	/// フィールドカード取得数
	/// </summary>
	/// <param name="getNum"></param>
	public void SendParam_GetFieldCardNum(int getNum)
	{
		m_GetFieldCardNum = getNum;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_GetFieldCardNum", PhotonTargets.All, (int)getNum);
	}

	/// <summary>
	/// バトルスタート
	/// </summary>
	/// <param name="isBattleStart"></param>
	[RPC]
	void RPCSendParam_IsBattleStart(bool isBattleStart)
	{
		if (false == this.photonView.isMine)
		{
			m_IsBattleStart = isBattleStart;
		}
	}
	/// <summary>
	/// バトルスタート
	/// </summary>
	/// <param name="isBattleStart"></param>
	public void SendParam_IsBattleStart(bool isBattleStart)
	{
		m_IsBattleStart = isBattleStart;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendParam_IsBattleStart", PhotonTargets.All, (bool)isBattleStart);
	}

	/// <summary>
	/// 控えスキル追加
	/// </summary>
	/// <param name="id_"></param>
	/// <param name="isMomonga_"></param>
	[RPC]
	void RPCSendSkillState_StandbyAdd(int id_,bool isMomonga_)
	{
		if (false == this.photonView.isMine)
		{
			// m_SkillState must already exist from RPCSendParam_All on this client, or this call
			// throws.
			m_SkillState.InitStandbySkill(id_, isMomonga_);
		}
	}
	/// <summary>
	/// 控えスキル追加
	/// </summary>
	/// <param name="id_"></param>
	/// <param name="isMomonga_"></param>
	public void SendSkillState_StandbyAdd(int id_, bool isMomonga_)
	{
		m_SkillState.InitStandbySkill(id_, isMomonga_);
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendSkillState_StandbyAdd", PhotonTargets.All, (int)id_, (bool)isMomonga_);
	}

	/// <summary>
	/// アクティブスキル追加
	/// </summary>
	/// <param name="id_"></param>
	/// <param name="isMomonga_"></param>
	[RPC]
	void RPCSendSkillState_ActiveAdd(int id_, bool isMomonga_)
	{
		if (false == this.photonView.isMine)
		{
			m_SkillState.InitActiveSkill(id_, isMomonga_);
		}
	}
	/// <summary>
	/// アクティブスキル追加
	/// </summary>
	/// <param name="id_"></param>
	/// <param name="isMomonga_"></param>
	public void SendSkillState_ActiveAdd(int id_, bool isMomonga_)
	{
		m_SkillState.InitActiveSkill(id_, isMomonga_);
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		photonView.RPC("RPCSendSkillState_ActiveAdd", PhotonTargets.All, (int)id_, (bool)isMomonga_);
	}

	/// <summary>
	/// スキル更新
	/// </summary>
	[RPC]
	void RPCSendSkillState_Update()
	{
		if (false == this.photonView.isMine)
		{
			// Each remote client advances its own copy of this player's PlayerSkillState by one
			// TurnEnd per call of SendSkillState_Update.
			m_SkillState.TurnEnd();
		}
	}
	/// <summary>
	/// スキル更新
	/// </summary>
	public void SendSkillState_Update()
	{
		// The owner advances its skills here; its own echoed RPC is skipped by the isMine check,
		// so TurnEnd runs once per client.
		m_SkillState.TurnEnd();
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		photonView.RPC("RPCSendSkillState_Update", PhotonTargets.All);
	}

	/// <summary>
	/// 状態異常発動更新
	/// </summary>
	/// <param name="count"></param>
	/// <param name="userId"></param>
	[RPC]
	void RPCSendStatusAilmentUpdate(int[] count,string userId)
	{
		if (false == this.photonView.isMine)
		{
			if (count == null)
			{
				return;
			}
			// Copies only up to the shorter of the two arrays, so a short or long payload never
			// indexes out of range; a null payload is ignored.
			for (int i = 0; i < m_StatusAilement.Length && i < count.Length; ++i)
			{
				m_StatusAilement[i] = count[i];

				MultiPlayer_HpObject hpbar = null;
				// The HP bar lookup and icon refresh run once per copied entry, not once after the
				// loop.
				hpbar = (SingletonMonoBehaviour<InGameManager>.Instance.m_MultiHpBar.Find((MultiPlayer_HpObject x) => { return x.UserId == userId; }));
				if (hpbar != null)
				{
					hpbar.UpdateStateIcon();
				}

			}
		}
		
	}
	/// <summary>
	/// 状態異常発動更新
	/// </summary>
	/// <param name="count"></param>
	/// <param name="userId"></param>
	public void SendStatusAilmentUpdate(int[] count, string userId)
	{
		// Copies all 20 entries of m_StatusAilement, so count needs at least that many; the
		// receiver tolerates shorter arrays but this side does not.
		for (int i = 0; i < m_StatusAilement.Length; ++i)
		{
			m_StatusAilement[i] = count[i];

			MultiPlayer_HpObject hpbar = null;
			hpbar = (SingletonMonoBehaviour<InGameManager>.Instance.m_MultiHpBar.Find((MultiPlayer_HpObject x) => { return x.UserId == userId; }));
			if (hpbar != null)
			{
				hpbar.UpdateStateIcon();
			}
		}

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		// The whole count array is sent, so remote clients receive it even when it is longer than
		// 20 entries and copy only what fits.
		photonView.RPC("RPCSendStatusAilmentUpdate", PhotonTargets.All, count, userId);
	}

	/// <summary>
	/// 状態異常チェックにより既に行われた状態異常を発動しないように
	/// 既に発動済みの状態異常のindexを渡す
	/// </summary>
	/// <param name="index"></param>
	[RPC]
	void RPCSendStatusAilmentIndex(int index)
	{
		if (false == this.photonView.isMine)
		{
			// Indexes are appended without a duplicate check, and nothing in this class clears the
			// list.
			m_StatusAilmentIndex.Add(index);
		}
	}
	/// <summary>
	/// 状態異常チェックにより既に行われた状態異常を発動しないように
	/// 既に発動済みの状態異常のindexを渡す
	/// </summary>
	/// <param name="index"></param>
	public void SendStatusAilmentIndex(int index)
	{
		m_StatusAilmentIndex.Add(index);
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		// Each call appends one entry locally and, through the RPC, one on each other client.
		photonView.RPC("RPCSendStatusAilmentIndex", PhotonTargets.All, index);
	}

	/// <summary>
	/// 控えスキルデータ更新
	/// </summary>
	/// <param name="datas"></param>
	[RPC]
	void RPCSendParam_StandbySkillData(string datas)
	{
		if (false == this.photonView.isMine)
		{
			if (datas != string.Empty)
			{
				// The unpacked object replaces the standby data wholesale.
				NetWorkStandbySkillData data = NetworkPacker.Unpack<NetWorkStandbySkillData>(datas, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken, NetworkPacker.Type.MsgPack);
				m_NetWorkStandbySkillData = data;
			}
		}
		
	}
	/// <summary>
	/// 控えスキルデータ更新
	/// </summary>
	/// <param name="data"></param>
	public void SendParam_StandbySkillData(NetWorkStandbySkillData data)
	{
		m_NetWorkStandbySkillData = data;
		// Packing happens before the connection check, so offline the string is built and
		// discarded.
		string datas = NetworkPacker.Pack(data, SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomToken, NetworkPacker.Type.MsgPack);
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		photonView.RPC("RPCSendParam_StandbySkillData", PhotonTargets.All, datas);
	}

	/// <summary>
	/// ホストフラグ更新
	/// </summary>
	/// <param name="isHost"></param>
	[RPC]
	void RPCSendParam_IsHost(bool isHost)
	{
		if (false == this.photonView.isMine)
		{
			m_IsHost = isHost;
		}
	}

	/// <summary>
	/// ホストフラグ更新
	/// </summary>
	/// <param name="isHost"></param>
	public void SendParam_IsHost(bool isHost)
	{
		m_IsHost = isHost;
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		photonView.RPC("RPCSendParam_IsHost", PhotonTargets.All, isHost);
	}

	/// <summary>
	/// 読み込みフラグ
	/// </summary>
	/// <param name="read"></param>
	[RPC]
	void RPCSendParam_Read(bool read)
	{
		if (false == this.photonView.isMine)
		{
			m_Read = read;
		}

	}

	/// <summary>
	/// 読み込みフラグ
	/// </summary>
	/// <param name="read"></param>
	public void SendParam_Read(bool read)
	{
		m_Read = read;
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		// m_Read is also raised by the card and damage updates; this method sets it explicitly,
		// including to false to clear it on every client.
		photonView.RPC("RPCSendParam_Read", PhotonTargets.All, read);
	}

	/// <summary>
	/// ソリテール開始フラグ更新
	/// </summary>
	/// <param name="isStart"></param>
	[RPC]
	void RPCSendParam_SolitaireStart(bool isStart)
	{
		if (false == this.photonView.isMine)
		{
			m_SolitaireStartWait = isStart;
		}
	}

	/// <summary>
	/// ソリテール開始フラグ更新
	/// </summary>
	/// <param name="isStart"></param>
	public void SendParam_SolitaireStart(bool isStart)
	{
		m_SolitaireStartWait = isStart;
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		photonView.RPC("RPCSendParam_SolitaireStart", PhotonTargets.All, isStart);
	}

	/// <summary>
	/// 攻撃対象更新
	/// </summary>
	/// <param name="index"></param>
	[RPC]
	void RPCSendParam_TargetEnemyIndex(int index)
	{
		if (false == this.photonView.isMine)
		{
			m_TargetEnemyIndex = index;
		}
	}

	/// <summary>
	/// 攻撃対象更新
	/// </summary>
	/// <param name="index"></param>
	public void SendParam_TargetEnemyIndex(int index)
	{
		m_TargetEnemyIndex = index;
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}
		photonView.RPC("RPCSendParam_TargetEnemyIndex", PhotonTargets.All, index);
	}

	/// <summary>
	/// 攻撃情報送信
	/// </summary>
	/// <param name="index"></param>
	/// <param name="attackDamage"></param>
	[RPC]
	void RPCSendAttackDamage(int index, int[] attackDamage,int[] standbySkillAttackDamage,int recover,bool wait)
	{
		if(false == this.photonView.isMine)
		{
			// Ignores indexes that do not name an existing card on this client.
			if (!IsValidCardIndex(index))
			{
				return;
			}
			if( attackDamage != null )
			{
				m_CardDatas[index].m_AttackDamage = new int[attackDamage.Length];
				m_CardDatas[index].m_AttackDamage = attackDamage;
			}

			if( standbySkillAttackDamage != null )
			{
				m_CardDatas[index].m_StandbySkillAttackDamage = new int[standbySkillAttackDamage.Length];
				m_CardDatas[index].m_StandbySkillAttackDamage = standbySkillAttackDamage;
			}

			// A recovery of zero or less is stored as 1; for example recover 0 gives 1 and recover
			// 250 gives 250.
			if( recover > 0 )
			{
				m_CardDatas[index].m_StandbySkillRecovery = recover;
			}
			else
			{
				m_CardDatas[index].m_StandbySkillRecovery = 1;
			}

			LHDebug.Log("######### RPCSendAttackDamage  wait " + wait + " user " + m_UserId);
			// Each call counts one card update; when wait is true on the sixth, m_Read is raised
			// and the count returns to 0. Calls with wait false still count, and the count is
			// reset only in that branch.
			m_CardSendCount++;
			if(wait && m_CardSendCount == 6)
			{
				m_Read = true;
				m_CardSendCount = 0;
			}
		}
	}
	/// <summary>
	/// 攻撃情報送信
	/// </summary>
	/// <param name="index_unit"></param>
	/// <param name="attackDamage"></param>
	public void SendAttackDamage(int index_unit, int[] attackDamage, int[] standbySkillAttackDamage, int recover,bool wait = true)
	{
		// No IsValidCardIndex check on the sending side: index_unit must name an existing card.
		if (attackDamage != null)
		{
			m_CardDatas[index_unit].m_AttackDamage = new int[attackDamage.Length];
			m_CardDatas[index_unit].m_AttackDamage = attackDamage;
		}

		if(standbySkillAttackDamage != null)
		{
			m_CardDatas[index_unit].m_StandbySkillAttackDamage = new int[standbySkillAttackDamage.Length];
			m_CardDatas[index_unit].m_StandbySkillAttackDamage = standbySkillAttackDamage;
		}

		if(recover > 0)
		{
			m_CardDatas[index_unit].m_StandbySkillRecovery = recover;
		}
		else
		{
			m_CardDatas[index_unit].m_StandbySkillRecovery = 1;
		}

		// The owner keeps its own counter with the same six-update rule, separate from the
		// receivers' counters.
		m_CardSendCount++;
		if(wait && m_CardSendCount == 6)
		{
			m_Read = true;
			m_CardSendCount = 0;
		}

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendAttackDamage", PhotonTargets.All, index_unit, attackDamage, standbySkillAttackDamage, recover, wait);
	}

	//アクティブスキル用送信
	[RPC]
	void RPCSendActiveSkillAttackDamage(int index, int[] attackDamage, int recover)
	{
		if (false == this.photonView.isMine)
		{
			if (!IsValidCardIndex(index))
			{
				return;
			}
			if (attackDamage != null)
			{
				m_CardDatas[index].m_ActiveSkillAttackDamage = new int[attackDamage.Length];
				m_CardDatas[index].m_ActiveSkillAttackDamage = attackDamage;
			}
			// Unlike the standby path, a non-positive recover leaves the previous
			// m_ActiveSkillRecovery in place.
			if(recover > 0)
			{
				m_CardDatas[index].m_ActiveSkillRecovery = recover;
			}
			// A single active-skill update is enough to raise m_Read.
			m_Read = true;
		}
	}
	public void SendActiveSkillAttackDamage(int index, int[] attackDamage, int recover)
	{
		if (attackDamage != null)
		{
			m_CardDatas[index].m_ActiveSkillAttackDamage = new int[attackDamage.Length];
			m_CardDatas[index].m_ActiveSkillAttackDamage = attackDamage;
		}
		if(recover > 0)
		{
			m_CardDatas[index].m_ActiveSkillRecovery = recover;
		}
		// Set locally before the broadcast, matching the receiver, which raises it on arrival.
		m_Read = true;

		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() == false)
		{
			return;
		}

		photonView.RPC("RPCSendActiveSkillAttackDamage", PhotonTargets.All, index, attackDamage, recover);
	}

	/// <summary>
	/// Nothing is written or read, so the stream carries no state; all syncing goes through the
	/// RPCs above.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
		}
	}
}
