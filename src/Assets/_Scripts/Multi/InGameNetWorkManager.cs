/*
 * Carries one multiplayer session, over Photon, from lobby and room through battle start, in-game
 * sync and result reporting, and keeps living across scene loads. Update runs a SceneState machine
 * (Room, Start, Battal, BattalWait). Inside BattalWait a Phase machine creates this client's
 * networked player-info object and broadcasts its parameters. Most actions come in pairs: a public
 * Send method checks IsConnected and calls an RPC on the shared PhotonView, and the matching
 * private RPC method applies the change on each receiving client. Once m_IsDisconnectionState
 * reaches 1, IsOfflineMode, IsMaster, IsMulti and GetPlayerCustomProperties change their answers,
 * so the remaining client runs the other players as auto players and reports results alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using AnimationOrTween;
using CybeVex;
using System.Runtime.InteropServices;

/// <summary>
/// インゲーム用ネットワークマネージャ
/// プレイヤーがネットワークから切断された際の、残りメンバー用の処理
/// 
/// 対戦相手プレイヤーのターゲット選択
/// </summary>

public class InGameNetWorkManager : SingletonMonoBehaviour<InGameNetWorkManager>
{
	/// <summary>
	/// Used as the value MultiClear resets m_Id to, and as the group argument of both
	/// PhotonNetwork.Instantiate calls.
	/// </summary>
	private const int DEFAULT_PLAYER_ID = 0;

	/// <summary>
	/// Drives the outer switch in Update. It is moved forward by Update itself, by GameStart_ and
	/// GameStart_Guest (Start), by the game-start RPCs (Battal), and back to Lobby by LeaveRoom,
	/// LobbyStartFunc and OnJoinedLobby.
	/// </summary>
	private SceneState m_SceneState = SceneState.None;			// シーン場面
	private Phase m_Phase = Phase.None;							// 進行フェーズ
	/// <summary>
	/// HostChangeWait sends this value as the RoomId of the host-change server command.
	/// </summary>
	private string m_RoomName = "myRoom";						// ルーム名
	/// <summary>
	/// Passed as the key argument to NetworkPacker.Pack and Unpack for the stage data and enemy
	/// data exchanged over RPC. Sender and receivers each use their own copy.
	/// </summary>
	private string m_RoomToken = string.Empty;					// ルームトークン
	public InGameNetWorkConnect m_Connect;						// 接続クラス
	public InGameNetWorkConnect_Battle m_ConnectBattle;			// 接続クラス(インゲーム)
	/// <summary>
	/// Fetched in Awake and given viewID 1. Every Send method routes its RPC through it.
	/// </summary>
	private PhotonView m_PhotonView;							// PhotonView

	public GameObject m_UiPanel = null;							// 表示オブジェクト用パネル
	/// <summary>
	/// Filled through PlyaerInfoAdd and sorted by m_PlayerId. In GameStart_ a player's position in
	/// this list after sorting becomes its player id (index + 1), and the same index decides the
	/// player's slot in the user-id and clear-flag arrays sent to the server.
	/// </summary>
	private List<MultiPlay_PlayerInfo> m_PlayerInfos = new List<MultiPlay_PlayerInfo>();		// プレイヤー情報
	private List<MultiPlay_PlayerColumn> m_PlayerColumns = new List<MultiPlay_PlayerColumn>();	// プレイヤーカラム情報

	private int m_Id;							// ゲーム固有ID
	private string m_UserId;					// プレイヤーUserId
	/// <summary>
	/// RPCSendEnemyData writes into this list by index, so it must already hold at least as many
	/// entries as StageManager.CurEnemyDatas when enemy data arrives.
	/// </summary>
	public List<NetWorkEnemyData> m_NetWorkEnemyData = new List<NetWorkEnemyData>();		// 敵情報
	private MultiPlay_PlayerInfo m_PlayerInfo;	// プレイヤー情報
	private MultiPlay_PlayerColumn m_PlayerColumn;		// プレイヤーカラム情報
	public MultiPlayer_HpObject m_MultiPlayer_HP;		// プレイヤー情報カラム

	/// <summary>
	/// In Phase.Instance this is filled with the selected deck's m_selectMomongaID and level 1,
	/// then sent through the player-info object.
	/// </summary>
	private NetWorkSpecialeCardData m_NetWorkSpecialeCardData = new NetWorkSpecialeCardData();
	private string m_VotingUserId = string.Empty;		// 投票中のID
	/// <summary>
	/// Set back to true on entering Room and by LeaveRoom and MultiClear. SendTap(false) clears it
	/// on every client when the host confirms the start, and SendTap(true) restores it if the start
	/// command fails.
	/// </summary>
	private bool m_IsTap = true;						// タップ可能フラグ
	private ConnectType m_ConnectType = ConnectType.None;		// コネクトタイプ
	public bool m_IsBattle = false;						// バトル中かどうかフラグ

	/// <summary>
	/// Set on every client by RPCSendClearPlayerCount. GameClear_ broadcasts the number of non-auto
	/// players in the list.
	/// </summary>
	private int m_ClearPlayerCount = 0;					// クリアプレイヤー数
	private bool m_RoomHostExit = false;				// ルームホスト退場フラグ
	/// <summary>
	/// Seconds that CheckRpcRead has been polled without everyone reporting read. Past 5 this
	/// client marks itself read; past 10 the wait is released anyway.
	/// </summary>
	private float m_WatiTime = 0;						// 同期をとる際の待つ時間
	/// <summary>
	/// True once CheckRpcRead has sent this client's own read flag for the current wait, so the
	/// flag is sent only once per wait.
	/// </summary>
	private bool m_IsRead = false;						// 同期内部フラグ

	/// <summary>
	/// Release flag for the second stage of PlayerCustomPropertiesUpDateWait. It is set on every
	/// client by RPCSendPlayerCustomPropUpdate, or locally when the connection drops.
	/// </summary>
	private bool m_IsPlayerCustomPropUpdate = false;	// プレイヤー状態を更新を一致させるのに使うフラグ
	/// <summary>
	/// Incremented once per client report through RPCSendPlayerCustomPropUpdateCount. The master
	/// releases the wait when this reaches the room's player count.
	/// </summary>
	private int m_PlayerCustomPropUpdateCount = 0;		// プレイヤー状態を更新を一致させるのに使うカウント
	/// <summary>
	/// Passed into the player column's SetParam and SendParam along with the deck data.
	/// </summary>
	public int m_RoomCount = 0;							// 部屋内人数
	[SerializeField]
	private MultiEnemyTargetObject m_MultiOtherPlayerTargetPrfab;	// オンラインプレイヤーのターゲットカーソルオブジェクト
	/// <summary>
	/// Holds one cursor per other player, created by CreateTargetEnemyObject and found by ID, which
	/// is that player's m_PlayerId.
	/// </summary>
	public List<MultiEnemyTargetObject> m_MultiOtherPlayerTargets = new List<MultiEnemyTargetObject>();	// オンラインプレイヤーのターゲットカーソルオブジェクト list
	private MultiOrderSelectWindow m_SelectWindow;		// マルチ順番選択ウィンドウ

	[SerializeField]
	private GameObject m_CommonWinPrefs;				// 共通ウィンドウ
	[SerializeField]
	private GameObject m_ResultWinPrefs;				// リザルトウィンドウ
	[SerializeField]
	private GameObject m_ResultRewardItemPrefs;			// リザルト 報酬アイテム
	[SerializeField]
	private GameObject m_BattleWinPrefs;				// 対戦専用ウィンドウ
	[SerializeField]
	private GameObject m_RoomWinPrefs;					// ルームウィンドウ
	[SerializeField]
	private GameObject m_DeckChangePrefs;				// デッキ切り替えウィンドウ

	private MultiDeckChange m_MultiDeckChange;
	private ServerMessage m_ConnectMessage;

	public int m_LobbyId_A;								// 遷移する予定のマッチングロビーID
	public string m_LobbyId_B = string.Empty;			// マッチングロビーID(非使用)
	private int m_WayOfJoin = -1;						// ルーム入室方法
	public int m_MultiErrorFlag = 0;					// エラー時のシーン判別用(1=room、2=JoinRandom)

	private DisconnectCause m_DisconnectCause = DisconnectCause.None;	// 切断原因
	/// <summary>
	/// OnConnectionFail sets this flag and OnFailedToConnectToPhoton sets the one below. Each
	/// callback shows its own warning only while the other's flag is still false, so only the first
	/// callback of the two opens a popup.
	/// </summary>
	private bool m_OnConnectionFail = false;			// 接続に失敗したときに切断原因を認識するのに使う
	public bool m_OnFailedToConnectToPhoton = false;	// 接続に失敗したときに切断原因を認識するのに使う

	private bool m_IsMultiConnect;						// マルチ接続中かどうか
	private bool m_IsSetStageInfo = false;				// ステージ情報をセットしたかどうか
	/// <summary>
	/// Set when this client, as master, moves everyone from Prepare to Instance. After a
	/// disconnection, GameClear_ and GameFail_ use the guest server commands when this is false,
	/// because this client then counts as master without having been the host.
	/// </summary>
	private bool m_IsRoomHost = false;					// D/Cが発生した時点でルームホストだったかどうか
	/// <summary>
	/// 0 means normal play. AutoPlayDisconnectionSet sets 1, NetWorkOutWarning_Wait moves 1 to 2
	/// after showing its popup, and NetWorkOutWarning sets 3 when it shows an out-of-room "leaving"
	/// warning. Any value of 1 or more makes IsOfflineMode false and IsMaster true, makes
	/// GetPlayerCustomProperties return ConncetOut, and makes GetClearOrOverSingleFlag return 1.
	/// LeaveRoom and MultiClear reset it to 0.
	/// </summary>
	private int m_IsDisconnectionState = 0;
	/// <summary>
	/// Player ids queued by SetDisconnectionPlayers. NetWorkOutPlayerWarning_Wait shows one popup
	/// per nonzero entry and then empties the list.
	/// </summary>
	private List<int> m_IsDisconnectionPlayers = new List<int>();

	public int m_DebugCount = 0;

	/// <summary>
	/// Popups registered through TimeDeleteObjectAdd. TimeDeleteObjectClear, called from LeaveRoom
	/// and MultiClear, destroys any of them that still exist.
	/// </summary>
	private List<GameObject> m_TimeDeleteObject = new List<GameObject>();

	private SubMenu_MultiPlay_Make m_MultiMake;
	private bool m_ReceivedAttack;

	private bool m_IsCreateRoomVisible = true;
	/// <summary>
	/// Starts as a no-op so RPCSendIsRoomPrivate can call it without a null check. DelActBtnDel
	/// puts the no-op back.
	/// </summary>
	protected PushActBtnDel	cb_PushPrivateDel = delegate(bool b) { };
	
	public delegate void PushActBtnDel(bool flag);
	
	/// <summary>
	/// Only one listener is kept: a new delegate replaces the previous one and does not add to it.
	/// </summary>
	public void setActBtnDel( PushActBtnDel del )
	{
		cb_PushPrivateDel = del;
	}
	
	public void DelActBtnDel()
	{
		cb_PushPrivateDel = delegate(bool b) { };
	}
	
	/// <summary>
	/// Runs on every client: it applies the room visibility first, then tells the registered
	/// listener the new private flag.
	/// </summary>
	[RPC]
	private void RPCSendIsRoomPrivate(bool flag)
	{
		SetRoomPrivate(flag);
		cb_PushPrivateDel(flag);
	}
	
	/// <summary>
	/// Sends to all clients, the sender included. Nothing happens when not connected, so the local
	/// visibility is not changed either.
	/// </summary>
	public void SendIsRoomPrivate(bool flag)
	{
		if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) { return; }
		
		m_PhotonView.RPC("RPCSendIsRoomPrivate", PhotonTargets.All, flag);
	}
	

	public enum GameState
	{
		None = -1,							// なし
		Room,								// ルーム
		Play,								// プレイ中
		GameStart,							// ゲームスタート
		Solitaire_Start,					// ソリテール開始
		Solitaire_Fin,						// ソリテール終了
		PlayerAttack_Start,					// 自分の攻撃ターン開始
		ActiveSkill_Play,					// ｱｸﾃｨﾌﾞｽｷﾙ発動
		ActiveSkill_Calc,					// ｱｸﾃｨﾌﾞｽｷﾙ計算
		PlayerAttack_Calc,					// 自分の攻撃ターン計算
		PlayerAttack_Fin,					// 自分の攻撃ターン終了
		EnemyStateSend,						// 敵情報セット
		EnemyAttack_Fin,					// 敵の攻撃ターン終了
		Continue_Check,						// コンティニューのチェック
		Continue_Preparation,				// コンティニューの準備
		Continue_Check_Fin,					// コンティニューのチェック終了
		Dead,								// プレイヤーが死亡(ゲームオーバー処理)
		ClearedDead,						// クリア後死亡(クリア処理)
		Clear,								// ゲームクリア

		Result_NG,							// リザルト用処理 失敗(クリア処理系列のチェック)
		Result_OK,							// リザルト用処理 成功(クリア処理系列のチェック)
		GameOver_NG,						// リザルト用処理 失敗(ゲームオーバー系列のチェック)
		GameOver_OK,						// リザルト用処理 成功(ゲームオーバー系列のチェック)
		ConncetOut = 100,					// ネットワーク切断
	}

	public enum ConnectType
	{
		None,								// なし
		Create,								// ルーム作成
		In,									// ルーム入室
	}

	public enum Join
	{
		None = -1,							// なし
		Input,								// 入力して入室
		Random,								// ランダム入室
	}

	public enum Phase
	{
		None = 1,							// なし
		Prepare,							// 準備
		Instance,							// 生成
		InstanceWait,						// 生成待ち
		Play,								// プレイ中
		GameOver,							// ゲームオーバー
		Room,								// ルーム
	}

	public enum SceneState
	{
		None,								// なし
		Lobby,								// ロビー
		Room,								// ルーム
		RoomWait,							// ルーム待機
		Start,								// 開始
		StartWait,							// 開始待機
		Battal,								// バトル
		BattalWait,							// バトル待機
		BattalToRoom,						// バトルからルームへ
		BattalToRoomWait,					// バトルからルームへ待機
	}
	
	/// <summary>
	/// Returns false when no instance exists. Otherwise it is true when Photon is not in offline
	/// mode, or when a disconnection has started, because the session still counts as multiplayer
	/// while the survivor drives the auto players.
	/// </summary>
	public static bool IsMulti()
	{
		bool ret = false;
		
		if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode())
		{
			ret = true;
		}

		if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetDisconnectionState() >= 1)
		{
			ret = true;
		}
		
		return ret;
	}

	#region Property
	public SceneState NetWorkSceneState
	{
		get { return m_SceneState; }
		set { m_SceneState = value; }
	}

	public string RoomName
	{
		get { return m_RoomName; }
		set { m_RoomName = value; }
	}

	public string RoomToken
	{
		get { return m_RoomToken; }
		set { m_RoomToken = value; }
	}

	public int PlayerId
	{
		get { return m_Id; }
		set { m_Id = value; }
	}

	/// <summary>
	/// In multiplayer PlayerId is 1-based, so the index is 0 to 3; for example PlayerId 3 gives
	/// index 2. Outside multiplayer the index is always 0.
	/// </summary>
	public int PlayerIndex
	{
		get
		{
			if (IsMulti())
			{
				return PlayerId - 1;
			}
			return 0;
		}
	}

	public string UserId
	{
		get { return m_UserId; }
		set { m_UserId = value; }
	}

	public MultiPlay_PlayerInfo PlayerInfo
	{
		get { return m_PlayerInfo; }
		set { m_PlayerInfo = value; }
	}

	public MultiPlay_PlayerColumn PlayerColumn
	{
		get { return m_PlayerColumn; }
		set { m_PlayerColumn = value; }
	}

	public Phase Phase_
	{
		get { return m_Phase; }
		set { m_Phase = value; }
	}

	public ConnectType ConnectType_
	{
		get { return m_ConnectType; }
		set { m_ConnectType = value; }
	}

	public NetWorkSpecialeCardData NetWorkSpecialeCardData
	{
		get { return m_NetWorkSpecialeCardData; }
		private set { m_NetWorkSpecialeCardData = value; }
	}

	public int ClearPlayerCount
	{
		get { return m_ClearPlayerCount; }
		set { m_ClearPlayerCount = value; }
	}

	public string VotingUserId
	{
		get { return m_VotingUserId; }
		set { m_VotingUserId = value; }
	}

	public bool IsTap
	{
		get { return m_IsTap; }
	}

	public bool RoomHostExit
	{
		get { return m_RoomHostExit; }
	}

	public bool IsMultiConnect
	{
		get { return m_IsMultiConnect; }
		set { m_IsMultiConnect = value; }
	}

	public int WayOfJoin
	{
		get { return m_WayOfJoin; }
		set { m_WayOfJoin = value; }
	}

	public bool IsSetStageInfo
	{
		get { return m_IsSetStageInfo; }
	}

	public int IsDisconnectionState
	{
		get { return m_IsDisconnectionState; }
	}

	public bool IsCreateRoomVisible
	{
		get { return m_IsCreateRoomVisible; }
	}

	public bool ReceivedAttack
	{
		set { m_ReceivedAttack = value; }
	}
	#endregion

	#region Unity
	/// <summary>
	/// The first instance is kept across scene loads, and any later copy that a scene brings in
	/// destroys itself at once. Fixing viewID to 1 gives every client's manager the same PhotonView
	/// id, so an RPC sent from one client reaches the manager on the others.
	/// </summary>
	void Awake()
	{
		// メインメニューからマルチメニュー、ゲームへとシーンをまたいで残る（残っているものがあれば、シーンのものは退く）
		if (Instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		m_PhotonView = PhotonView.Get(this);
		m_PhotonView.viewID = 1;
	}

	/// <summary>
	/// Offline mode is switched on first so Photon calls work locally until ConnectPhoton switches
	/// it off.
	/// </summary>
	void Start()
	{
		// PunManager Setup
		PhotonNetwork.autoCleanUpPlayerObjects = false;
		SetOfflineMode (true);
		Init ();
	}

	/// <summary>
	/// Acts only in offline mode. It copies the user name and user id from CommonDataManager and
	/// clears the disconnected-player queue.
	/// </summary>
	public void Init()
	{
		if (IsOfflineMode ()) {
			m_IsDisconnectionPlayers.Clear();
			PhotonNetwork.playerName = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UserName;
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserID;
			SetOfflineMode (true);
		}
	}

	/// <summary>
	/// Only acts while online and connected. On pause it disconnects first. In battle the host
	/// moves into the auto-play disconnection state and a guest gets a warning that then returns to
	/// the lobby. In a room the player gets a warning and then the lobby. On resume during battle
	/// it also enters the auto-play disconnection state.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		//アプリを中断した時
		if (!IsOfflineMode())
		{	
			if(IsConnected ())
			{
				if(pauseStatus)
				{
					//１	Photon<->Log.pauseを通知
					LHDebug.Log("######### StartPause..");
					
					// The player counts as in battle from Battal onward, in enum order: Battal,
					// BattalWait, BattalToRoom, BattalToRoomWait.
					bool isroom = true;
					if (NetWorkSceneState >= SceneState.Battal)
					{
						isroom = false;
					}
					
					//３	Photon<->切断を通知
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.Disconnect();
					
					if (!isroom)
					{
						// The player list is still filled at this point, because Disconnect only
						// switches offline mode and calls PhotonNetwork.Disconnect.
						if (GetMyPlyaerInfo(UserId).m_IsHost)
						{
						AutoPlayDisconnectionSet();
						}
						else
						{//５	ルームにいないとき　アプリ中断エラーの通知
							// With isRoom false and returnMenu true, NetWorkOutWarning also sets
							// m_IsDisconnectionState to 3, unless this client is already in a
							// result state.
							SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutWarning(isroom , true , DisconnectCause.None , () => {
								SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LobbyStartFunc(m_IsBattle);
							});
						}
					}
					else
					{
						//４	ルームにいるとき　アプリ中断エラーの通知
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutWarning(isroom , true , DisconnectCause.None , () => {
							SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LobbyStartFunc(isroom);
						});
					}
				}
				else
				{
					//１	Photon<->Log.pauseを回復通知
					if(m_IsBattle)
					{
						
					AutoPlayDisconnectionSet();
					}
					LHDebug.Log("######### StartResume..");
				}
			}
		}
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
		//アプリのフォーカスが変化した時
		if (!IsOfflineMode())
		{	
			if(IsConnected ())
			{
				if(focusStatus)
				{
					//	１	Photon<->Log.FocusOnを通知
					LHDebug.Log("######### FocusOn..");
				}
				else
				{
					//	１	Photon<->Log.FocusOffを通知
					LHDebug.Log("######### FocusOff..");
				}
			}
		}
	}
	
	void OnApplicationQuit()
	{
		//アプリを終了した時
		if (!IsOfflineMode())
		{	
			if(IsConnected ())
			{
					//	１	Photon<->Log.中断を通知
					LHDebug.Log ("######### OnApplicationQuit..");
			}
		}
	}

	/// <summary>
	/// The state machine runs only while online, which includes the disconnection state because
	/// IsOfflineMode returns false there.
	/// </summary>
	void Update()
	{
		if (!IsOfflineMode())
		{	
			switch (NetWorkSceneState)
			{
				case SceneState.Lobby:			// loby
				{
					// While in the lobby the user id and Photon player name are refreshed every
					// frame from CommonDataManager.
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserID;
					PhotonNetwork.playerName = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UserName;
				}
				break;
				
				case SceneState.Room:			// room
				{
					// A one-shot step: tapping is enabled again, then the machine parks in
					// RoomWait until another state is set from outside.
					m_IsTap = true;
					NetWorkSceneState = SceneState.RoomWait;
			
				}
				break;
				
				case SceneState.RoomWait:
				{
	
					
				}
				break;
				
				// Each client sends RoomState 4 when its start command succeeds (the host sends 2
				// earlier). Once every listed player is at 3 or more the game scene is entered.
				// For example, with three players at 4, 4 and 2, cnt is 2, which is less than 3,
				// so the machine keeps waiting. An empty list gives 0 >= 0 and moves on at once.
				case SceneState.Start:
				{
					// ゲーム開始判定
					int cnt = 0;
					for (int i = 0; i < GetPlayerInfo().Count; i++)
					{
						if ((int)GetPlayerInfo()[i].m_RoomState >= 3)
						{
							cnt++;
						}
					}
					
					if (cnt >= GetPlayerInfo().Count)
					{
						NetWorkSceneState = SceneState.StartWait;
						// Only the master does anything here. Guests are moved by
						// RPCSendGameStarAfter.
						SendGameStarAfterHost();
						m_ConnectMessage.DispOff();
					}

				}
				break;
				
				case SceneState.StartWait:
				{
					
				}
				break;

				// Waits for the game scene's InGameManager and for m_IsBattle. Local lists are
				// emptied because the player objects are made again in the game scene, the message
				// queue is resumed, and this client's GS property is set to Play so the master can
				// count it.
				case SceneState.Battal:
				{
					if(SingletonMonoBehaviour<InGameManager>.Instance != null)
					{
						if(m_IsBattle)
						{
							m_PlayerInfos.Clear ();
							m_PlayerColumns.Clear ();
							PhotonNetwork.isMessageQueueRunning = true;//自分のmessageQueueを再開する
							var props = new ExitGames.Client.Photon.Hashtable() {{"GS", GameState.Play}};
							PhotonNetwork.player.SetCustomProperties(props);
							// If the room's BS is already "Play", the phase is left as it is. If
							// BS is missing, the cast gives null, which differs from "Play", so
							// Prepare is chosen.
							if((string)PhotonNetwork.room.customProperties["BS"] != "Play")
							{
								m_Phase = Phase.Prepare;
							}
							NetWorkSceneState = SceneState.BattalWait;
						}
					}
				}
				break;

				case SceneState.BattalWait:
				{
					switch (m_Phase)
					{
						// Only the master acts here. It waits until every other player's GS equals
						// Play, then moves all clients to Instance. With no other players both
						// counters are 0 and it proceeds at once.
						case Phase.Prepare:
						{
							if(PhotonNetwork.player.isMasterClient)
							{
								int count = 0;
								int num = PhotonNetwork.otherPlayers.Length;
								if(num != 0)
								{
									foreach (var cus in PhotonNetwork.otherPlayers) {
										if((int)cus.customProperties["GS"] == (int)GameState.Play)
										{
											count++;
										}
									}
								}
								if(count == num)
								{
									m_IsRoomHost = true;
										// When the connection is gone, Update returns here and the
										// Prepare check repeats next frame.
										if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }
										m_PhotonView.RPC("RPCSetPhase",PhotonTargets.All,(int)Phase.Instance);
								}
							}
						}
						break;

						case Phase.Instance:
						{
							// ネットワーク上に自分の情報を作成
							bool prepare = true;
							// マスターはバトル中にネットワーク上にオブジェクト破棄を行うので
							// リクエストによる同期が正常に行われないので明示的に同期する
							prepare = CreatePlyaerInfo();
							// CreatePlyaerInfo has already called MultiClear on failure, so the
							// phase only needs parking at None.
							if (!prepare)
							{
								m_Phase = Phase.None;
							}
							else
							{
								// 自身のパラメータをセット
								GetMyPlyaerInfo(UserId).SetParam_All(UserId,PlayerId,PhotonNetwork.playerName,PhotonNetwork.player.ID,CheckDeckCardType());
								// 自身のパラメータを送信
								SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(UserId).SendParam_All(UserId,PlayerId,PhotonNetwork.playerName,PhotonNetwork.player.ID,CheckDeckCardType());
								
								SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
								GetMyPlyaerInfo(UserId).SendParam_TotalHp( SingletonMonoBehaviour<DeckData>.Instance.totalHp );
								SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
								GetMyPlyaerInfo(UserId).SendParam_CurrentHp(SingletonMonoBehaviour<DeckData>.Instance.curHp );
								SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
								GetMyPlyaerInfo(UserId).SendParam_AfterHp( SingletonMonoBehaviour<DeckData>.Instance.afterHp );
								
								int deckId = (SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
								// The special card is taken from the currently selected deck's
								// m_selectMomongaID, always at level 1.
								m_NetWorkSpecialeCardData.m_Id = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.M_DeckList[deckId].m_selectMomongaID;
									m_NetWorkSpecialeCardData.m_Lv = 1;
									SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
									GetMyPlyaerInfo(UserId).SendParam_SpecialeCardData(m_NetWorkSpecialeCardData);

									SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
									GetMyPlyaerInfo(
											SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId).
												SendParam_IsHost(
															SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster());	

								// プレイヤー情報をソート
								SendPlyaerInfoSort();
								// Marking BS as "Play" lets a client that reaches Battal after
								// this skip the Prepare handshake.
								if (IsMaster())
								{
									ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable() {{"BS", "Play"}};
									PhotonNetwork.room.SetCustomProperties(props);
								}
								// プレイ可能
								m_Phase = Phase.Play;
							}
						}
						break;

						// Moves to Play once the list holds a non-null entry at an index of
						// playerCount - 1 or more. For example, with 4 players in the room an
						// entry at index 3 is needed.
						case Phase.InstanceWait:
						{
							//　プレイヤー情報をため込む
							for (int num = 0; num < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; num++)
							{
								if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[num] != null)
								{
									//　プレイヤー情報をため込む完了
									if (num >= (PhotonNetwork.room.playerCount) - 1)
									{
										Debug.Log("----------Phase.InstanceWait 1    :" + num);
										
										// プレイ可能
										m_Phase = Phase.Play;
									}
								}
								Debug.Log("----------Phase.InstanceWait 2    :" + num);
							}
						}
						break;

						case Phase.Play:
						{
							// インゲームで処理
						}
						break;

						case Phase.GameOver:
						{
							// インゲームで処理
						}
						break;

						case Phase.None:
						{

						}
						break;

					}
				}
				break;

			}
		}
	}
	#endregion

	#region Network
	public PhotonView GetPhotonView
	{
		get { return m_PhotonView; }
	}

	/// <summary>
	/// Offline mode is switched on before disconnecting, so code that checks IsOfflineMode during
	/// the disconnect already sees offline. Nothing happens when not connected.
	/// </summary>
	public void Disconnect()
	{
		if(IsConnected())
		{
			SetOfflineMode(true);
			PhotonNetwork.Disconnect ();
		}
	}

	/// <summary>
	///　メインメニューシーンで１回だけ呼ぶ
	/// </summary>
	public void ConnectPhoton()
	{
		// Offline mode is left even when already connected. A connection with game version "1.0"
		// is started only if none exists.
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetOfflineMode(false);
		if (!PhotonNetwork.connected)
		{
			PhotonNetwork.ConnectUsingSettings("1.0");
		}
	}

	/// <summary>
	/// マルチプレイのゲームを終了する際にこのメソッドを呼ぶ
	/// 必要な情報が全て消えるはず
	/// </summary>
	public void MultiClear()
	{
		// Leaves the room, resets every session field to its initial value, destroys registered
		// popups, disconnects and goes back to offline mode, then removes the deck-change window.
		// LeaveRoom resets some of these fields only when a room exists, so they are reset again
		// here for the case where no room was joined.
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType = CommonDataManager.AreaType.Normal;
		LeaveRoom ();
		m_SceneState = SceneState.None;
		m_Phase = Phase.None;
		m_PlayerInfos.Clear ();
		m_PlayerColumns.Clear ();
		m_Id = DEFAULT_PLAYER_ID;
		m_ConnectType = ConnectType.None;
		m_IsBattle = false;
		m_ClearPlayerCount = 0;
		m_IsTap = true;
		m_RoomHostExit = false;
		m_WatiTime = 0;
		m_IsRead = false;
		m_RoomCount = 0;
		m_IsMultiConnect = false;
		m_WayOfJoin = -1;
		m_IsSetStageInfo = false;
		m_IsRoomHost = false;
		m_IsDisconnectionState = 0;
		m_IsDisconnectionPlayers.Clear();
		TimeDeleteObjectClear();
		m_NetWorkEnemyData.Clear();
		m_MultiOtherPlayerTargets.Clear();
		m_IsCreateRoomVisible = true;
		m_IsPlayerCustomPropUpdate = false;
		m_PlayerCustomPropUpdateCount = 0;
		
		Disconnect();
		SetOfflineMode(true);
		if (m_MultiDeckChange != null)
		{
			Destroy(m_MultiDeckChange.gameObject);
		}
	}

	public void PlayerInfoClear()
	{
		m_PlayerInfos.Clear ();
		m_PlayerColumns.Clear ();
	}

	/// <summary>
	/// Needs a scene that holds SubMenu_MultiPlay_Make, MultiOrderSelectWindow and ServerMessage.
	/// m_SelectWindow and m_ConnectMessage are used later by the order-select RPCs, LeaveRoom and
	/// the start sequence.
	/// </summary>
	public void SetMarkPanel()
	{
		m_UiPanel = GameObject.FindObjectOfType<SubMenu_MultiPlay_Make>().m_PlayerColum;
		m_SelectWindow = FindObjectOfType(typeof(MultiOrderSelectWindow)) as MultiOrderSelectWindow;
		m_ConnectMessage = FindObjectOfType(typeof(ServerMessage)) as ServerMessage;
		m_MultiMake = GameObject.FindObjectOfType<SubMenu_MultiPlay_Make>();
	}

	/// <summary>
	/// Looks the object up by its exact scene name.
	/// </summary>
	public void SetConnect()
	{
		m_Connect = GameObject.Find ("InGameNetWorkConnect").GetComponent<InGameNetWorkConnect>();
	}

	public void SetConnectBattle()
	{
		m_ConnectBattle = GameObject.Find ("InGameNetWorkConnect_Battle").GetComponent<InGameNetWorkConnect_Battle>();
	}

	/// <summary>
	/// Runs on all clients, the sender included, so every client's InGameManager gets the same
	/// random seed.
	/// </summary>
	[RPC]
	private void RPCSendRandomSeed(int seed)
	{
		SingletonMonoBehaviour<InGameManager>.Instance.RandNum = seed;
	}

	/// <summary>
	/// ルームの人数が揃った時のシード値送信
	/// </summary>
	public void SendRandomSeed(int seed)
	{
		// Broadcasts the seed so every client starts from the same RandNum.
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }
		m_PhotonView.RPC("RPCSendRandomSeed", PhotonTargets.All,seed);
		
	}
	
	/// <summary>
	/// The phase travels as an int and is cast back. Prepare uses this to move all clients to
	/// Instance together.
	/// </summary>
	[RPC]
	private void RPCSetPhase(int phase)
	{
		m_Phase = (Phase)phase;
	}

	#region ClearPlayerCount
	/// <summary>
	/// Runs on all clients and overwrites the local count with the value GameClear_ computed on the
	/// master.
	/// </summary>
	[RPC]
	private void RPCSendClearPlayerCount(int count)
	{
		m_ClearPlayerCount = count;
	}

	/// <summary>
	/// クリアプレイヤー数の同期を取る
	/// </summary>
	public void SendClearPlayerCount(int count)
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }
		m_PhotonView.RPC("RPCSendClearPlayerCount", PhotonTargets.All,count);
	}
	#endregion


	/// <summary>
	/// 自分のプレイヤー情報オブジェクトを作成
	/// </summary>
	public bool CreatePlyaerInfo()
	{
		// Instantiates the "PlayerInfo" resource over the network. If the result has no
		// MultiPlay_PlayerInfo component, the whole session is cleared and false is returned.
		bool ret = true;
		// プレイヤー情報オブジェクトを作成
		m_PlayerInfo = PhotonNetwork.Instantiate("PlayerInfo", new Vector3(0,0,0), Quaternion.identity, DEFAULT_PLAYER_ID).
			GetComponent<MultiPlay_PlayerInfo>();
		if (m_PlayerInfo == null)
		{
			MultiClear();
				ret = false;
		}
		return ret;
	}

	/// <summary>
	/// Duplicates are not checked; each call adds one entry.
	/// </summary>
	public void PlyaerInfoAdd(MultiPlay_PlayerInfo info)
	{
		m_PlayerInfos.Add (info);
	}

	/// <summary>
	/// プレイヤーのソート
	/// </summary>
	public void PlyaerInfoSort()
	{
		// Sorts ascending by m_PlayerId. For example, ids 3, 1, 2 become 1, 2, 3, and players
		// still at 0 (no order chosen) come first.
		m_PlayerInfos.Sort(delegate(MultiPlay_PlayerInfo a, MultiPlay_PlayerInfo b)
		{
			// プレイヤー情報をソートする
			return a.m_PlayerId - b.m_PlayerId;
		});

	}

	/// <summary>
	/// With a negative photonId the entry is matched by user id, otherwise by Photon id. Entries
	/// marked auto are never removed, and only the first match is removed.
	/// </summary>
	public void PlyaerInfoRemove(string userId,int photonId = -1)
	{
		if(photonId < 0)
		{
			MultiPlay_PlayerInfo info = m_PlayerInfos.Find( (x) => x.m_UserId == userId  && !x.m_IsAuto);
			if ( info != null)
			{
				m_PlayerInfos.Remove(info);
			}
		}else{
			Debug.Log ("PlyaerInfoRemove photonId "+photonId);
			MultiPlay_PlayerInfo info = m_PlayerInfos.Find( (x) => x.m_PhotonId == photonId  && !x.m_IsAuto);
			if ( info != null)
			{
				m_PlayerInfos.Remove(info);
			}
		}
	}

	public List<MultiPlay_PlayerInfo> GetPlayerInfo()
	{
		return m_PlayerInfos;
	}

	/// <summary>
	/// ユーザーIDから情報取得
	/// </summary>
	public MultiPlay_PlayerInfo GetMyPlyaerInfo(string userId)
	{
		// Returns the first entry whose m_UserId matches, or null when there is none.
		return m_PlayerInfos.Find( (x) => x.m_UserId == userId );
		
	}

	[UnityEngine.RPC]
	private void RPCSendPlyaerInfoSort()
	{
		PlyaerInfoSort();
	}

	/// <summary>
	/// ソート情報送信
	/// </summary>
	public void SendPlyaerInfoSort()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }
		m_PhotonView.RPC("RPCSendPlyaerInfoSort", PhotonTargets.All);
	}

	/// <summary>
	/// オフラインモードにさせるかどうか
	/// </summary>
	/// <param name="flag">true=オフライン</param>
	public void SetOfflineMode(bool flag)
	{
		// Goes straight to PhotonNetwork.offlineMode and ignores the disconnection state.
		PhotonNetwork.offlineMode = flag;
	}
	
	/// <summary>
	/// The disconnection state overrides Photon's flag, so the auto-play code keeps treating the
	/// session as multiplayer after a drop.
	/// </summary>
	public bool IsOfflineMode()
	{
		if (m_IsDisconnectionState >= 1)
		{
			return false;
		}
		return PhotonNetwork.offlineMode;
	}

	public int GetDisconnectionState()
	{
		return m_IsDisconnectionState;
	}

	/// <summary>
	/// 自分のプレイヤーカラム情報オブジェクトを作成
	/// </summary>
	public void CreatePlyaerColumn()
	{
		// プレイヤー情報オブジェクトを作成
		m_PlayerColumn = PhotonNetwork.Instantiate("PlayerColumn", new Vector3(0,0,0), Quaternion.identity, DEFAULT_PLAYER_ID).
				GetComponent<MultiPlay_PlayerColumn>();
	}

	public List<MultiPlay_PlayerColumn> GetPlayerCharaInfo()
	{
		return m_PlayerColumns;
	}

	public MultiPlay_PlayerColumn GetMyPlyaerCharaInfo(string userId)
	{
		return m_PlayerColumns.Find( (x) => x.m_UserId == userId );
	}

	/// <summary>
	/// プレイヤーのソート
	/// </summary>
	public void PlyaerCharaInfoSort()
	{
		// Does nothing on an empty list. Otherwise columns are sorted by M_PlayerId, and then this
		// client's own column is told to sort, which needs this client's column to be in the list.
		if( m_PlayerColumns != null && m_PlayerColumns.Count > 0)
		{
			m_PlayerColumns.Sort( delegate(MultiPlay_PlayerColumn a, MultiPlay_PlayerColumn b)
			{
				// プレイヤー情報をソートする
				return a.M_PlayerId - b.M_PlayerId;
			});

			GetMyPlyaerCharaInfo(UserId).Sort();
		}
	}

	/// <summary>
	/// Unlike PlyaerInfoRemove, this removes every matching column and ignores the auto flag.
	/// </summary>
	public void PlyaerCharaInfoRemove(string userId,int photonId = -1)
	{
		if(photonId < 0)
		{
			m_PlayerColumns.RemoveAll( (x) => x.m_UserId == userId);
		}else{
			m_PlayerColumns.RemoveAll( (x) => x.m_PhotonId == photonId);
		}
	}

	/// <summary>
	/// ユーザーキャラクター情報をネットワークへ送信
	/// </summary>
	public void SendPlyaerCharaInfo(bool myself)
	{
		// Runs after a 3-second delay. It builds the five card slots of the selected deck plus its
		// momonga. With myself true it sets this client's column and sends its ready state; with
		// false it sends the parameters and ready state to the network. Both branches then refresh
		// every client's order window. DeckChangeDecision calls both forms, so two delayed runs
		// start.
		StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.WaitFunc(3f,()=>
		{
			int deckId = (SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
			CommonDataManager.cls_OneCardData[] datas = new CommonDataManager.cls_OneCardData[5];
		
			for (int i = 0; i < datas.Length; i++)
			{
				string cardId = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards
							(deckId, i);
				datas[i] = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(cardId);
			}

			int momongaIndex = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.M_DeckList[deckId].m_selectMomongaID;
			CommonDataManager.cls_Data_Momonga murimuri = SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(momongaIndex);
				
			if(myself)
			{
				// 自分のみ
				if(GetMyPlyaerCharaInfo(m_UserId) != null)
				{
					// 自分のキャラクター情報をセット
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(m_UserId).SetParam(UserId,0,PhotonNetwork.playerName, PlayerId ,PhotonNetwork.player.ID,CheckDeckCardType(),datas,murimuri,m_RoomCount);
				
					// 自分の準備状態を外部ネットワークへ送信
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(m_UserId).SendReadyState( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(m_UserId) .m_ReadyState);
				}
			}else{
				if(GetMyPlyaerCharaInfo(m_UserId) != null)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(m_UserId).SendParam(UserId,0,PhotonNetwork.playerName, PlayerId ,PhotonNetwork.player.ID,CheckDeckCardType(),datas,murimuri,m_RoomCount);
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(m_UserId).SendReadyState( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(m_UserId).m_ReadyState);
				}
			}
			SendSelectOrderDispUpdate();
		}));
	}
	
	[UnityEngine.RPC]
	private void RPCSendSelectOrderDispUpdate()
	{
		m_SelectWindow.SelectOrderDispUpdate();
	}
	
	/// <summary>
	/// Does nothing unless connected and in a room.
	/// </summary>
	public void SendSelectOrderDispUpdate()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }
		if(PhotonNetwork.room == null) return;
		
		m_PhotonView.RPC("RPCSendSelectOrderDispUpdate", PhotonTargets.All);
	}
	
	/// <summary>
	/// 順番が確定された情報を受け取る
	/// </summary>
	public void SelectOrderPlyaerCharaInfo( string userId , int selectId )
	{
		// The chosen order becomes this client's PlayerId and is pushed to both the player-info
		// and the column object. Then the order display is refreshed and free slots are handed
		// out.
		PlayerId = selectId;
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId ).SendParam_PlayerId(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId );
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId ).SendParam_CulumPlayerId(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId );
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId ).SendParam_CulumDeckType(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerId);
		SendSelectOrderDispUpdate();

		LHDebug.Log("SelectOrderPlyaerCharaInfo1  PlayerId "+PlayerId );
		
		NoSelectOrderSort();
	}

	/// <summary>
	/// Only the master acts here. The list is put into Photon join order, the slots already taken
	/// by m_PlayerId are marked in no[], and each player still at 0 is sent the lowest free slot as
	/// its order id. For example, three players with ids 2, 0, 0 give no = [0,2,0,0], so the first
	/// unassigned player gets 1 and the second gets 3. Only m_OrderId is sent here; GameStart_
	/// later copies it into m_PlayerId.
	/// </summary>
	public void NoSelectOrderSort()
	{
		if(IsMaster())
		{
			
			#region 送られてきた順番に名前を当てはめる方法
			GetPlayerInfo().Sort(delegate(MultiPlay_PlayerInfo a, MultiPlay_PlayerInfo b)
			{
				// プレイヤー情報をソートする
				return a.m_PhotonId - b.m_PhotonId;
			});
			#endregion
			
			#region 残りのプレイヤーが選んでいない順番を割り振る方法
			//選んでいない人を抽出
			int[] no = new int[4];
			for (int j = 0; j < GetPlayerInfo().Count; j++)
			{
				if(GetPlayerInfo()[j].m_PlayerId != 0)
				{
					// A player id of k marks slot k-1, so ids must be 1 to 4 to fit the four
					// slots.
					no[GetPlayerInfo()[j].m_PlayerId-1 ] = GetPlayerInfo()[j].m_PlayerId;
				}
			}

			//何もしていなかったら
			for (int i = 0; i < GetPlayerInfo().Count; i++)
			{
				
				if(GetPlayerInfo()[i].m_PlayerId == 0)
				{
					for (int j = 0; j < no.Length; j++)
					{	
						if(no[j] == 0)
						{
							GetPlayerInfo()[i].SendParam_OrderId(j +1 );
							no[j] = j +1;
							LHDebug.Log("!!!!!!!!!!!!!! GameStart_()  i "+ i + " choose " + no[j]);
							break;
						}
					}
				}
			}
			#endregion
			
		}
	}

	/// <summary>
	/// Collects six types, the five deck cards plus the deck's momonga, and returns the first type
	/// that occurs more than 3 times. For example, types A, A, A, B, C with momonga A give A (four
	/// times). With no type reaching four it returns None.
	/// </summary>
	public CharaMaster.Type CheckDeckCardType()
	{
		List<CharaMaster.Type> cardTypeList = new List<CharaMaster.Type> ();
		for (int i = 0; i < 5; i++)
		{
			string cardId = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards
														(SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck, i);
			CommonDataManager.cls_OneCardData data = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetOneCardData(cardId);
			cardTypeList.Add(data.M_Type);
		}
		int temp = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.GetDeckMomongaNo(SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
		cardTypeList.Add(SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(temp).M_MomoType);
				
		foreach (CharaMaster.Type _type in cardTypeList)
		{
			int count = cardTypeList.FindAll( (x) => x == _type ).Count;
			
			if(count > 3)
			{
				return _type;
			}
		}
		
		return CharaMaster.Type.None;
	}
	#endregion
	#region Room
	/// <summary>
	/// ルームを作成
	/// </summary>
	public void CreateRoom()
	{
		// Refuses when already in a room. The stage-info flag is set because the creator holds the
		// stage data locally.
		if ( PhotonNetwork.room != null )
		{
			LHDebug.LogWarning("########## CreateRoom Exist");
			return;
		}
		
		m_IsSetStageInfo = true;
		m_Connect.CreateRoom();
	}

	/// <summary>
	/// ルームから抜ける
	/// </summary>
	public void LeaveRoom()
	{
		// Only acts when in a room. Local player-info and column objects are destroyed, the order
		// window is closed when outside the game scene, the lists are emptied, and this client's
		// network objects are destroyed. The room's BS is set to "idle" while PhotonNetwork.room
		// still refers to the joined room, then the room is left and the room-level fields are
		// reset.
		if ( PhotonNetwork.room != null )
		{
			// データベースに登録していたプレイヤー情報オブジェクトを破棄
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i] != null)
				{
					Destroy(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].gameObject);
				}
			}
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCharaInfo().Count; i++)
			{
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCharaInfo()[i] != null)
				{
					Destroy(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCharaInfo()[i].gameObject);
				}
			}
			if (InGameManager.Instance == null)
			{
				m_SelectWindow.WindowClose();
			}
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Clear();
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCharaInfo().Clear();

			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkSceneState = SceneState.Lobby;
			
			// 自分のオブジェクトをネットワーク上から破棄する
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerObjectDestroy(PhotonNetwork.player);
			
			ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable() {{"BS", "idle"}};
			PhotonNetwork.room.SetCustomProperties(props); 
			
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkSceneState = SceneState.Lobby;
			PhotonNetwork.LeaveRoom ();
			m_IsTap = true;
			m_RoomHostExit = false;
			m_WatiTime = 0;
			m_IsRead = false;
			m_RoomCount = 0;
			m_IsRoomHost = false;
			m_IsDisconnectionState = 0;
			m_IsDisconnectionPlayers.Clear();
			TimeDeleteObjectClear();
		}
	}

	/// <summary>
	/// ルーム入室
	/// </summary>
	public void JoinRoom()
	{
		m_Connect.JoinRoom();
	}

	/// <summary>
	/// ランダムルーム入室
	/// </summary>
	public void JoinRandomRoom()
	{
		m_Connect.JoinRandomRoom();

	}

	/// <summary>
	/// プレイヤーオブジェクトを破棄
	/// </summary>
	public void PlayerObjectDestroy(PhotonPlayer player)
	{
		// Only the master, or the owning player itself, may destroy a player's network objects.
		if (IsMaster() || PhotonNetwork.player == player)
		{
			PhotonNetwork.DestroyPlayerObjects (player);
		}
	}

	/// <summary>
	/// ルームが作られているかどうか
	/// </summary>
	public bool isRoomExist()
	{
		// Reports whether the lobby's room list, as Photon last received it, holds any room at
		// all.
		bool ret = true;
		if (PhotonNetwork.GetRoomList().Length == 0)
		{
			ret = false;
		}
		return ret;
	}
	
	/// <summary>
	///  接続中かどうか
	/// </summary>
	/// <returns></returns>
	public bool IsConnected()
	{
		// Connected, ready and not still connecting must all hold, so a half-open connection
		// counts as not connected.
		if (!PhotonNetwork.connected) { return false; }
		if (!PhotonNetwork.connectedAndReady) { return false; }
		if (PhotonNetwork.connecting) { return false; }
		return true;
	}

	/// <summary>
	/// 自分の入室させたルームにカウントが入ってるかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsRoomMaxPlayer()
	{
		// True whenever this client is in a room holding at least one player.
		bool ret = false;
		if (PhotonNetwork.room != null)
		{
			if (PhotonNetwork.room.playerCount >= 1)
			{
				ret = true;
			}
		}
		return ret;
	}
	/// <summary>
	/// 自分の入室させたルームの人数を取得
	/// </summary>
	/// <returns></returns>
	public int RoomPlayerNum()
	{
		int num = 0;
		if (PhotonNetwork.room != null)
		{
			num = PhotonNetwork.room.playerCount;
		}
		return num;
	}

	/// <summary>
	/// ルームが存在するかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsMyRoomExist()
	{
		if (PhotonNetwork.room != null)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	///  自分がマスターかどうか
	/// </summary>
	public bool IsMaster()
	{
		// Outside a room the local client counts as master. In the disconnection state it is
		// always master, so the surviving client runs the host-only code for the auto players.
		bool ret = false;
		// ルームではないときは自分(ローカル)はマスター
		if (PhotonNetwork.room != null)
		{
			ret = PhotonNetwork.isMasterClient;
		}
		else { ret = true; }

		if (m_IsDisconnectionState >= 1)
		{
			ret = true;
		}
		return ret;
	}

	#endregion

	#region Battle
	/// <summary>
	/// Free order slots are assigned first. If any column reports ready state 2, the "not ready"
	/// confirmation opens instead of the normal one. Both popups lead to ActionYES on OK.
	/// </summary>
	public void GameStart()
	{
		NoSelectOrderSort();
		
		for (int i = 0; i < GetPlayerCharaInfo().Count; i++)
		{
			if(GetPlayerCharaInfo()[i].m_ReadyState == 2)
			{
				MultiNotReadyPlayerWarning();
				return;
			}
		}
		
		
		MultiPlayerStartWarning();
	}
	
	/// <summary>
	/// 出撃可能でないプレイヤーがいる時のアラートボックス
	/// </summary>
	public void MultiNotReadyPlayerWarning()
	{
		// アラートボックスの表示
		string title_text = "!出発確認!";
		// The popup is parented to the scene's UIRoot at depth 10010, like the other warnings
		// here.
		string main_text = "出発準備が完了していない\n";
		main_text += "プレイヤーがいます\n";
		main_text += "本当に出撃しても良いですか？";
		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_CommonWinPrefs) as GameObject;
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showTwoBtnWindow(title_text,
		                              main_text,
		                              () => { ActionYES(); },
		                              () =>	{ ActionNO(); },
		                              false);	
	}

	/// <summary>
	/// マルチプレイのアラートボックス
	/// </summary>
	public void MultiPlayerStartWarning()
	{
		// アラートボックスの表示
		int num = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count;
		string title_text = "!出発確認!";
		// The headcount is the number of entries in the player-info list.
		string main_text = string.Format("{0}人で出撃します\n", num);
		main_text += "よろしいですか？";
		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_CommonWinPrefs) as GameObject;
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showTwoBtnWindow(title_text,
		                              main_text,
		                              () => { ActionYES(); },
		                              () =>	{ ActionNO(); } ,
		                              false);	
	}
	
	/// <summary>
	/// Uses the first UIRoot found in the scene as the parent for every popup.
	/// </summary>
	private GameObject findWindowParent()
	{
		# region 親オブジェクト取得
		UIRoot root_obj = (UIRoot)FindObjectOfType( typeof( UIRoot ) );
		return root_obj.gameObject;
		#endregion
	}
	
	/// <summary>
	/// Looks up "MultiObjectParent" by name; the target cursors are placed under it.
	/// </summary>
	private GameObject findMultiObjectParent()
	{
		# region 親オブジェクト取得
		GameObject obj = GameObject.Find("MultiObjectParent");
		return obj;
		#endregion
	}

	/// <summary>
	/// Tapping is blocked on every client before the host's start coroutine begins, so no one can
	/// act while the server start runs.
	/// </summary>
	private void ActionYES()
	{
		SendTap(false);

		StartCoroutine(GameStart_ ());
		LHDebug.Log("########## ActionYES_Normal");
		
	}
	
	private void ActionNO()
	{
		LHDebug.Log("########## ActionNO");
	}
	#endregion

	#region Clear
	/// <summary>
	/// クリア側のゲストに、リザルト用処理のクリア処理系列を行う旨を通知
	/// </summary>
	[RPC]
	private void RPCSendGameClear()
	{
		// Only guests whose own GS is Clear or ClearedDead start the guest clear report. The
		// master ignores this RPC because it reports through GameClear_.
		if (GetMyPlyaerInfo(UserId) != null)
		{
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCustomProperties()
				== InGameNetWorkManager.GameState.Clear || SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCustomProperties()
				== InGameNetWorkManager.GameState.ClearedDead)
			{
				if (!IsMaster())
				{
					StartCoroutine(GameClear_Guest());
				}
			}
		}
	}

	/// <summary>
	/// Only guests react. They switch the wait sprite's text and either show it or hide it, so
	/// guests see when the host is retrying its clear report.
	/// </summary>
	[RPC]
	private void RPCSendCrearHostWait(bool isDisp)
	{
		if (!IsMaster())
		{
			if (isDisp)
			{
				SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.TextSpriteChange("Message_ServerConnectText3");
				SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OnDisp();
			}
			else
			{
				SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.TextSpriteChange("Message_ServerConnectText2");
				SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OffDisp();
			}
		}
	}

	public void SendCrearHostWait(bool isDisp)
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }
		m_PhotonView.RPC("RPCSendCrearHostWait",PhotonTargets.All,isDisp);
	}
	/// <summary>
	/// クリア側のゲストに、リザルト用処理のクリア処理系列を行う旨を通知
	/// </summary>
	public void SendSendGameClear()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }
		m_PhotonView.RPC("RPCSendGameClear",PhotonTargets.All);
	}

	/// <summary>
	/// クリア通信
	/// </summary>
	/// <returns></returns>
	public IEnumerator GameClear_()
	{
		// The whole body runs only on the master. is_end and ok are shared with the server
		// callbacks, and the loop below polls is_end once per frame.
		bool is_end = false;
		bool ok = true;
		NwErrorManager.Instance.IsTitleBack = false;
		NwErrorManager.Instance.IsWindowNone = true;
		
		
		DungeonNetWork connect = new DungeonNetWork();
		MultiplayNetwork connect_ = new MultiplayNetwork();
		
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
		connect_.DungeonType = 
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType;
		// One flag per slot: 1 for each non-auto player at that list index. For example, three
		// players with the second on auto give [1,0,1,0] and a count of 2.
		int[] userClearFlags = new int[4];
		
		if(IsMaster())
		{
			for (int i = 0; i < userClearFlags.Length; i++)
			{
				userClearFlags[i] = 0;
			}
			
			int count = 0;
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i] != null)
				{
					if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsAuto)
					{
					userClearFlags[i] = 1;
					count++;
					}
				}
			}
			
			SendClearPlayerCount(count);
			
			for (int i = 0; i < userClearFlags.Length; i++)
			{
				LHDebug.Log("######## userClearFlags[i] "+userClearFlags[i] + " i " + i);
			}
			
			string lotterUserId = "0";

			// A client that became master only through the disconnection reports a guest clear.
			// The room host, or a normal session, reports the full clear with the flags.
			if (!m_IsRoomHost && m_IsDisconnectionState >= 1)
			{
				connect_.StartNwCmdMultiplayGuestclear(GetClearOrOverSingleFlag(),(NetworkManager.Result result) =>
				                                       {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
					is_end = true;
					if(result.Error == NetworkError.NoError)
					{
						SingletonMonoBehaviour<InGameManager>.Instance.gameResultFrame.ClearData = connect.GetDungeonClear_DATA;
						Debug.Log("############### StartNwCmdMultiplayClear host guest  result.Error " + result.Error);
					}else
					{
						// On failure is_end goes back to false, and only the retry coroutine's
						// endEvent can end the wait. Guests are shown the host-wait message
						// meanwhile.
						is_end = false;
						Action<bool> endEvent = (f) =>
						{
							is_end = true;
							NwErrorManager.Instance.IsTitleBack = true;
							NwErrorManager.Instance.IsWindowNone = false;
							ok = f;
						};
						SendCrearHostWait(true);
						StartCoroutine(GameClear_Retry(connect,connect_,endEvent,false,null,string.Empty,
						                                                GetClearOrOverSingleFlag()));
						Debug.Log("############### StartNwCmdMultiplayClear host guest  result.Error " + result.Error);
					}
				});
			}else
			{
				connect_.StartNwCmdMultiplayClear(userClearFlags, lotterUserId,
				                                 GetClearOrOverSingleFlag(),(NetworkManager.Result result) => 
				                                 {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
					is_end = true;
					if(result.Error == NetworkError.NoError)
					{
						SingletonMonoBehaviour<InGameManager>.Instance.gameResultFrame.ClearData = connect.GetDungeonClear_DATA;
					}else{
						is_end = false;
						Action<bool> endEvent = (f) =>
						{
							is_end = true;
							NwErrorManager.Instance.IsTitleBack = true;
							NwErrorManager.Instance.IsWindowNone = false;
							ok = f;
						};
						SendCrearHostWait(true);
						StartCoroutine(GameClear_Retry(connect,connect_,endEvent,true,userClearFlags,lotterUserId,
						                                                GetClearOrOverSingleFlag()));
						Debug.Log("############### StartNwCmdMultiplayClear host  result.Error " + result.Error);
					}
				});
			}
			
			
			
			while(!is_end)
			{
				yield return 0;
			}

			// On success guests are told the host is done, this client's GS becomes Result_OK, and
			// the clear RPC starts each guest's own report.
			if(ok)
			{
				#region クリア後死亡処理
				SendCrearHostWait(false);
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
					SetPlayerCustomProperties(InGameNetWorkManager.GameState.Result_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
					AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.Result_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				SendSendGameClear();
             	#endregion
			}
			
		}
	}

	/// <summary>
	/// The delegate runs when the popup's button is pressed.
	/// </summary>
	public void EndConnectRetryWarning(ShopResultPopupWindow.PushActBtnDel del = null)
	{
		// アラートボックスの表示
		string title_text = "!通信に失敗しました!";
		string main_text = "通信に失敗しました\n";
		main_text += "通信環境の良いところで\n";
		main_text += "再度お試しください";		
		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_BattleWinPrefs) as GameObject;
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showWindow(title_text,
			main_text,
			string.Empty, true);	
		resultWindow.setActBtnDel(del);
	}

	/// <summary>
	/// Loops until the server accepts: show the failure popup, wait for its button, show the
	/// loading indicator, wait 0.5 s, resend the host or guest command, and wait for the reply.
	/// Success calls endEvent(true) and ends the loop; failure goes round again, so there is no
	/// limit on retries. isHost chooses which command is sent.
	/// </summary>
	private IEnumerator GameClear_Retry(DungeonNetWork connect, MultiplayNetwork connect_, Action<bool> endEvent, 
	                                    bool isHost, int[] userClearFlags, string lotterUserId, int clearOrOverSingleFlag)
	{
		bool isEnd = false;
		bool isConnectEnd = false;
		bool isButton = false;
		
		NwErrorManager.Instance.IsTitleBack = false;
		NwErrorManager.Instance.IsWindowNone = true;
		
		while (!isEnd)
		{
			EndConnectRetryWarning(() => 
			                       {
				SingletonMonoBehaviour<InGameManager>.Instance.CardMan.isActiveTouch = true;
				isButton = true;
			});
			
			while (!isButton)
			{
				yield return 0;
			}
			
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
			yield return new WaitForSeconds(0.5f);
			
			if (isHost)
			{
				connect_.StartNwCmdMultiplayClear(userClearFlags, lotterUserId,
				                                 GetClearOrOverSingleFlag(), (NetworkManager.Result result) =>
				                                 {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
					if(result.Error == NetworkError.NoError)
					{
						SingletonMonoBehaviour<InGameManager>.Instance.gameResultFrame.ClearData = connect.GetDungeonClear_DATA;
						isEnd = true;
						isConnectEnd = true;
						endEvent (true);
					}else{
						Debug.Log("############### PhaseEndConnectRetry  result.Error " + result.Error);
						isConnectEnd = true;
					}
				});
			}
			else
			{
				connect_.StartNwCmdMultiplayGuestclear(GetClearOrOverSingleFlag(),(NetworkManager.Result result) =>
				                                       {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
					if(result.Error == NetworkError.NoError)
					{
						SingletonMonoBehaviour<InGameManager>.Instance.gameResultFrame.ClearData = connect.GetDungeonClear_DATA;
						isEnd = true;
						isConnectEnd = true;
						endEvent (true);
					}else{
						Debug.Log("############### PhaseEndConnectRetry  result.Error " + result.Error);
						isConnectEnd = true;
					}
				});
			}
			
			while (!isConnectEnd)
			{
				yield return 0;
			}
			isButton = false;
			yield return 0;
		}
	}
	
	/// <summary>
	/// ゲスト側のクリア通信
	/// </summary>
	public IEnumerator GameClear_Guest()
	{
		// Only guests run the body. Failures go through the same retry loop as the host's. The
		// final GS is Result_OK or Result_NG depending on ok. AutoPlaySendBattleState has an empty
		// body here, so only the GS property carries the outcome.
		if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
		{
			NwErrorManager.Instance.IsTitleBack = false;
			NwErrorManager.Instance.IsWindowNone = true;			
			
			bool is_end = false;
			bool ok = true;
			DungeonNetWork connect = new DungeonNetWork();
			MultiplayNetwork connect_ = new MultiplayNetwork();

			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);

			connect_.DungeonType = 
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType;
		
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
			
			connect_.StartNwCmdMultiplayGuestclear
				(GetClearOrOverSingleFlag (),(NetworkManager.Result result) => {
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
				is_end = true;
				if(result.Error == NetworkError.NoError)
				{
						SingletonMonoBehaviour<InGameManager>.Instance.gameResultFrame.ClearData = connect.GetDungeonClear_DATA;
				}else
				{
					is_end = false;
					Action<bool> endEvent = (f) =>
					{
						is_end = true;
						NwErrorManager.Instance.IsTitleBack = true;
						NwErrorManager.Instance.IsWindowNone = false;
						ok = f;
					};
					StartCoroutine(GameClear_Retry(connect,connect_,endEvent,false,null,string.Empty,
					                               GetClearOrOverSingleFlag ()));
					Debug.Log("############### StartNwCmdMultiplayClear guest  result.Error " + result.Error);
				}
			});
			
			while(!is_end)
			{
				yield return 0;
			}
			
			if(ok)
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				SetPlayerCustomProperties(InGameNetWorkManager.GameState.Result_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.Result_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			}else{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				SetPlayerCustomProperties(InGameNetWorkManager.GameState.Result_NG,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.Result_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			}
		}
	}
	#endregion
	
	#region GameOver
	/// <summary>
	/// ゲストに、リザルト用処理のゲームオーバー系列を行う旨を通知
	/// </summary>
	[RPC]
	private void RPCSendGameFail()
	{
		// Only guests whose own GS is Dead start their game-over report.
		if (GetMyPlyaerInfo(UserId) != null)
		{
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerCustomProperties()
				== InGameNetWorkManager.GameState.Dead)
			{
				if (!IsMaster())
				{
					StartCoroutine(GameFail_Guest());
				}
			}
		}
	}
	
	/// <summary>
	/// ゲストに、リザルト用処理のゲームオーバー系列を行う旨を通知
	/// </summary>
	public void SendSendGameFail()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }
		m_PhotonView.RPC("RPCSendGameFail",PhotonTargets.All);
	}
	
	/// <summary>
	/// ゲームオーバー通信
	/// </summary>
	/// <returns></returns>
	public IEnumerator GameFail_()
	{
		// Only the master runs the body, choosing the guest or host fail command as in GameClear_.
		// There is no retry: on failure ok stays false, no GS change is made and guests are not
		// notified.
		bool is_end = false;
		bool ok = true;
		MultiplayNetwork connect_ = new MultiplayNetwork();
		
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
		connect_.DungeonType = 
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType;
		
		if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
		{
			if (!m_IsRoomHost && m_IsDisconnectionState >= 1)
			{
				connect_.StartNwCmdMultiplayGuestfail(GetClearOrOverSingleFlag(),(NetworkManager.Result result) =>
				                                      {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
					is_end = true;
					if(result.Error == NetworkError.NoError)
					{
						Debug.Log("############### StartNwCmdMultiplayFail host guest  result.Error " + result.Error);
					}else
					{
						ok = false;
						Debug.Log("############### StartNwCmdMultiplayFail guest  result.Error " + result.Error);
					}
				});
			}else
			{
				connect_.StartNwCmdMultiplayFail(GetClearOrOverSingleFlag(),(NetworkManager.Result result) => 
				                                 {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
					is_end = true;
					if(result.Error == NetworkError.NoError)
					{
						
					}else{
						ok = false;
						Debug.Log("############### StartNwCmdMultiplayFail host  result.Error " + result.Error);
						
					}
				});
			}
			
			
			while(!is_end)
			{
				yield return 0;
			}
			
			if(ok)
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				SetPlayerCustomProperties(InGameNetWorkManager.GameState.GameOver_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.GameOver_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				SendSendGameFail();
			}
			
		}
	}
	
	/// <summary>
	/// ゲスト側のゲームオーバー通信
	/// </summary>
	public IEnumerator GameFail_Guest()
	{
		// Only guests run the body. A single fail command is sent, and the GS becomes GameOver_OK
		// or GameOver_NG to show whether it succeeded.
		if (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
		{
			bool is_end = false;
			bool ok = true;
			MultiplayNetwork connect_ = new MultiplayNetwork();
			
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
			connect_.DungeonType = 
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType;
			
			SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
			connect_.StartNwCmdMultiplayGuestfail(GetClearOrOverSingleFlag(),(NetworkManager.Result result) => 
			                                      {
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
				is_end = true;
				if(result.Error == NetworkError.NoError)
				{
				}else{
					ok = false;
					Debug.Log("############### StartNwCmdMultiplayFail guest  result.Error " + result.Error);
				}
			});
			
			while(!is_end)
			{
				yield return 0;
			}
			
			if(ok)
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				SetPlayerCustomProperties(InGameNetWorkManager.GameState.GameOver_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.GameOver_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			}else{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				SetPlayerCustomProperties(InGameNetWorkManager.GameState.GameOver_NG,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState.GameOver_OK,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
			}
			
		}
	}
	#endregion

	#region GameStar
	/// <summary>
	/// Guests move to Battal, stop the BGM, fade out into the "Game" scene and destroy their own
	/// network objects. The master, which already did its own transition in SendGameStarAfterHost,
	/// destroys every networked object in the room.
	/// </summary>
	[RPC]
	private void RPCSendGameStarAfter()
	{
		// ゲストだけが通る
		if (!IsMaster())
		{
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkSceneState = InGameNetWorkManager.SceneState.Battal;
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop(SoundPlayerType.Bgm);
			SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0.5f, () => Application.LoadLevel("Game"));
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerObjectDestroy(PhotonNetwork.player);
		}
		
		
		if(IsMaster())
		{
			PhotonNetwork.DestroyAll();
			Debug.LogWarning("Normally we would load the game scene right now.");
		}
	}

	/// <summary>
	/// The host changes its own scene first and then broadcasts, so every guest follows the same
	/// transition through the RPC.
	/// </summary>
	public void SendGameStarAfterHost()
	{
		//ホストのみ
		if( IsMaster() )
		{
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkSceneState = InGameNetWorkManager.SceneState.Battal;
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop(SoundPlayerType.Bgm);
			SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0.5f, () => Application.LoadLevel("Game"));
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerObjectDestroy(PhotonNetwork.player);
			SendGameStarAfter();
		}
	}
	
	/// <summary>
	/// ゲーム開始選択可能画面を作るタイミングでみんなに送る
	/// </summary>
	public void SendGameStarAfter()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendGameStarAfter",PhotonTargets.All);
	}

	//	ゲーム開始
	[RPC]
	private void RPCSendGameStart()
	{
		// Every client takes its final player id from its own info entry, which GameStart_ filled
		// through SendParam_PlayerId. The deck-change window is removed, and guests then start
		// their own server start command.
		LHDebug.Log("!!!!!!!!!!!!!! RPCSendGameStart()  PlayerId "+ PlayerId + " m_OrderId " + GetMyPlyaerInfo(UserId).m_PlayerId + " UserId" + UserId);
		
		
		
		PlayerId = GetMyPlyaerInfo(UserId).m_PlayerId;

			
		if(m_MultiDeckChange != null)
		{
			Destroy(m_MultiDeckChange.gameObject);
		}
		if(!IsMaster())
		{
			StartCoroutine(GameStart_Guest());
		}
	}

	public void SendGameStart()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendGameStart",PhotonTargets.All);
	}

	/// <summary>
	/// ホスト側のゲーム開始通信
	/// </summary>
	/// <returns></returns>
	public IEnumerator GameStart_()
	{
		// Only the master runs the server part. end and ok are shared with the callback and polled
		// below.
		bool end = false;
		bool ok = true;
		MultiplayNetwork connect = new MultiplayNetwork();
		
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
		string[] userIDs = new string[4];
		if(IsMaster())
		{
		// State切り替え
		GetMyPlyaerInfo(UserId).SendParam_RoomState(2);
		
		 for (int i = 0; i < userIDs.Length; i++)
		{
			 userIDs[i] = "0";
		}
		// プレイヤー情報をため込む
		for (int i = 0; i < GetPlayerInfo().Count; i++)
		{
			// A player who never chose an order takes the slot NoSelectOrderSort handed out.
			if (( GetPlayerInfo()[i] != null) && (GetPlayerInfo()[i].m_PlayerId == 0))
			{
				GetPlayerInfo()[i].m_PlayerId = GetPlayerInfo()[i].m_OrderId;
				LHDebug.Log("############# GameStart_()  userId "+GetPlayerInfo()[i].m_UserId + " m_PlayerId " + GetPlayerInfo()[i].m_PlayerId + " i " + i);
			}
		}
		
		for (int i = 0; i < GetPlayerInfo().Count; i++)
		{
			LHDebug.Log("######## GetPlayerInfo[i]B m_PlayerId " + GetPlayerInfo()[i].m_PlayerId + " m_UserId " + GetPlayerInfo()[i].m_UserId + " i " + i);
		}
		
		// プレイヤー情報をソート
		PlyaerInfoSort();
		
		// After sorting, ids are renumbered by position so they run 1..n without gaps. For
		// example, ids 3, 1, 4 sort to 1, 3, 4 and are sent as 1, 2, 3.
		for (int i = 0; i < GetPlayerInfo().Count; i++)
		{
			if (GetPlayerInfo()[i] != null)
			{
				GetPlayerInfo()[i].SendParam_PlayerId(i + 1);
			}
		}
		
		for (int i = 0; i < GetPlayerInfo().Count; i++)
		{
			LHDebug.Log("######## GetPlayerInfo[i]A m_PlayerId " + GetPlayerInfo()[i].m_PlayerId + " m_UserId " + GetPlayerInfo()[i].m_UserId + " i " + i);
		}
		
		// userIDs has four slots that default to "0". They are filled in the sorted order, so slot
		// i holds player id i+1.
		for (int i = 0; i < GetPlayerInfo().Count; i++)
		{
			if (GetPlayerInfo()[i] != null)
			{
				userIDs[i] = GetPlayerInfo()[i].m_UserId.ToString();
			}
		}
		for (int i = 0; i < userIDs.Length; i++)
		{
			LHDebug.Log("######## userIDs[i] "+userIDs[i] + " i " + i);
		}
		
		connect.DungeonType = 
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType;
		
		// 通信開始
		
		connect.StartNwCmdMultiplayStart(userIDs, (NetworkManager.Result result) =>
			{
			
			// クエスト挑戦リザルトコマンド
			if(result.Error == NetworkError.NoError)
			{
				
				Debug.Log("############### GameStart_ host  userID " + m_UserId);
				// ダンジョンデータ取得
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA = DungeonNetWork.GetDungeonStart_DATA;
				// The dungeon data returned to the host is packed and broadcast, so every client
				// holds the same stage data.
				SendParam_StageData (SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA);
				NwDataMultiStageInfo selectEventStageData = getSelectEventStageData ();
				// The _06 field of the selected event stage entry is cleared locally before the
				// assets load.
				selectEventStageData._06 = 0;
				getSelectEventStageData ();
				// ダンジョンに同梱されたアセットの順次取得
				SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle((error) =>
				                                                                    {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
					
					// end is set only after the asset bundles finish loading, so the coroutine
					// waits for both the server reply and the assets.
					end = true;

					//ダンジョンに紐づく背景textureの取得
					SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundleBackground();
				});
				
			}else
			{
				
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
				end = true;
				ok = false;
				
				// When the start command fails, tapping is enabled again on every client so the
				// host can try again.
				SendTap(true);
				Debug.Log("############### GameStart_ host  result.Error " + result.Error);
				
			}
		});
		
		
		
		while(!end)
		{
			yield return 0;
		}
		
		}
		

		// On success the master goes to Start, reports RoomState 4, hides and closes the room,
		// marks BS "Standing", and sends the game-start RPC that starts each guest's own server
		// call.
		if(ok && IsMaster ())
		{
			// 状態遷移をマスタークライアントで書き換えて、OPENをはずす
			m_SceneState = SceneState.Start;
			// それぞれの状態を送信。
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId)
					.SendParam_RoomState(4);
			
			// ルームは閉じる
			SetRoomPrivate(true);
			PhotonNetwork.room.open = false;
			ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable() { {"BS", "Standing"}, };
			PhotonNetwork.room.SetCustomProperties(props);
			
			m_ConnectMessage.DispOn();
			
			SendGameStart();
		}
	}

	/// <summary>
	/// ゲスト側のゲーム開始通信
	/// </summary>
	/// <returns></returns>
	public IEnumerator GameStart_Guest()
	{
		// Sends the guest start command with the way this client joined. After the server reply
		// and the asset load it reports RoomState 4, which Update's Start case on the master
		// counts.
		bool end = false;
		bool ok = true;
		
		MultiplayNetwork connect = new MultiplayNetwork();
		
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
		connect.DungeonType = 
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType;
		
		connect.StartNwCmdMultiplayGueststart(m_WayOfJoin,(NetworkManager.Result result) =>
		                                      {
			
			// クエスト挑戦リザルトコマンド
			if(result.Error == NetworkError.NoError)
			{
				Debug.Log("############### GameStart_ guest  userID " + m_UserId);
				
				// ダンジョンに同梱されたアセットの順次取得
				
				SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundle((error) =>
				                                                                    {
					SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
					
					end = true;
					SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssetBundleBackground();
				});
				
			}else
			{
				SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
				
				end = true;
				ok = false;
				Debug.Log("############### GameStart_ guest result.Error " + result.Error);
			}
			
		});
		
		while(!end)
		{
			yield return 0;
		}
		
		if(ok)
		{
			// 状態遷移をマスタークライアントで書き換えて、OPENをはずす
			m_SceneState = SceneState.Start;
			// それぞれの状態を送信。
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.
				GetMyPlyaerInfo(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId)
					.SendParam_RoomState(4);
			
			m_ConnectMessage.DispOn();
		}
	}

	
	/// <summary>
	/// An empty string is ignored. Otherwise the data is unpacked with this client's RoomToken and
	/// stored both in CommonDataManager and as DungeonNetWork's start data.
	/// </summary>
	[RPC]
	private void RPCSendParam_StageData (string datas)
	{		
		if(datas != string.Empty)
		{
			//シリアライズされたstringをクラス化
			var data = NetworkPacker.Unpack<DungeonNetWork.DungeonDATA>( datas, RoomToken , NetworkPacker.Type.MsgPack );
			SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA = data;
			DungeonNetWork.SetDungeonStart_DATA = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DATA;
		}
	}
	public void SendParam_StageData (DungeonNetWork.DungeonDATA data)
	{
		// The data is packed before the connection check, so the packing cost is paid even when
		// nothing is sent.
		string datas  = NetworkPacker.Pack( data ,RoomToken , NetworkPacker.Type.MsgPack );
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendParam_StageData",PhotonTargets.All,datas);
	}
	
	/// <summary>
	/// Stores the stage selection on every client and sets the flag that shows stage info has
	/// arrived.
	/// </summary>
	[RPC]
	private void RPCSendParam_StageInfo(int areaId,int stageId, int dungeonType, string _eventName)
	{
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea = areaId;
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId = stageId;
		// 0=通常クエスト 1=共闘バトル参加時 2=イベントクエスト
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType = dungeonType;
		// MLE用座標データのファイル名用
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectEventName = _eventName;

		m_IsSetStageInfo = true;
	}
	public void SendParam_StageInfo(int areaId,int stageId, int dungeonType, string _eventName)
	{
		// 0=通常クエスト 1=共闘バトル参加時
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendParam_StageInfo",PhotonTargets.All,areaId,stageId,dungeonType,_eventName);
	}
	
	#endregion
	
	#region Lobby

	/// <summary>
	/// Tears the session down and returns to "MainMenu". It leaves the room, destroys this client's
	/// objects (the master destroys every networked object when coming from battle), stops the BGM,
	/// clears the session, shows the loading screen and loads the menu after 1 second.
	/// </summary>
	public void LobbyStartFunc(bool isBattle)
	{
		LeaveRoom ();
		if ( PhotonNetwork.room != null )
		{
			//状態を待機中にしておく
			ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable() {{"BS", "idle"}};
			PhotonNetwork.room.SetCustomProperties(props); 
		}
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkSceneState = SceneState.Lobby;
		
		if(IsConnected())
		{
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerObjectDestroy(PhotonNetwork.player);
			if( IsMaster() )
			{
				if(isBattle)
				{
					PhotonNetwork.DestroyAll();
				}
				Debug.LogWarning ("Normally we would load the Lobby scene right now.");
			}
		}
		if(isBattle)
		{
			SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop(SoundPlayerType.Bgm);
		}
		SingletonMonoBehaviour<CybeVex.SoundManager>.Instance.Stop(SoundPlayerType.Bgm, 2);
		MultiClear();
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startLoading();
		StartCoroutine(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.WaitFunc(1.0f,()=>
		                                                        {
			                                                        Application.LoadLevel("MainMenu");
		}));
	}
	
	[RPC]
	private void RPCSendLobbyStart()
	{	
		LobbyStartFunc(true);
	}

	/// <summary>
	/// After a disconnection, or with no connection, the lobby return runs locally. Otherwise it is
	/// sent to all clients so the whole room leaves together.
	/// </summary>
	public void SendLobbyStart()
	{
		if(m_IsDisconnectionState >= 1 || !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
		{
			LobbyStartFunc(true);
			return;
		}
		m_PhotonView.RPC("RPCSendLobbyStart", PhotonTargets.All);
	}

	/// <summary>
	/// ロビーに行く前に呼び出す
	/// </summary>
	public void LobbyStart()
	{
		// Runs the lobby return and then clears the session again.
		SendLobbyStart();
		MultiClear();

	}
	#endregion
	
	#region Game
	/// <summary>
	/// Hides the wait sprite, blocks card touches and primes the solitaire-start flags and timer,
	/// then plays the countdown effect. When the effect's callback runs, play touch mode is set and
	/// the countdown flags are raised.
	/// </summary>
	private void StartCountDown_()
	{
		SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OffDisp();
		// カウントダウン
		SingletonMonoBehaviour<InGameCardManager>.Instance.SetTouchMode( InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_MULTI_COUNTDOWN );//カードを触れないようにする
		SingletonMonoBehaviour<InGameManager>.Instance.CardMan.MultiStartButton = true;
		SingletonMonoBehaviour<InGameCardManager>.Instance.MultiSolitaireStart = true;
		SingletonMonoBehaviour<InGameCardManager>.Instance.MultiSolitaireStartTimer = 0;
		SingletonMonoBehaviour<InGameCardManager>.Instance.MultiIsSendSolitaireStartTimer = false;
		SingletonMonoBehaviour<EffectLoader>.Instance.Call(SingletonMonoBehaviour<InGameManager>.Instance.m_MultiCountDown, () =>	// 計測開始
		                                                   {	
			LHDebug.Log(" --------------------- RPCSendStartCountDown");
		SingletonMonoBehaviour<InGameCardManager>.Instance.SetTouchMode( InGameCardManager.E_TOUCH_MODE.E_TOUCH_MODE_PLAY );//戦闘可能状態へ
		SingletonMonoBehaviour<InGameCardManager>.Instance.SetCountDown(true);
			SingletonMonoBehaviour<InGameCardManager>.Instance.MultiStartCountDown = true;
			SingletonMonoBehaviour<InGameManager>.Instance.m_TimerCount.SetActive(false);
			SingletonMonoBehaviour<InGameManager>.Instance.MultiPlayerInfo(false);
		});
	}
	
	#region StartCountDown
	[RPC]
	private void RPCSendStartCountDown()
	{
		StartCountDown_();
	}


	/// <summary>
	/// In the disconnection state the countdown starts locally. If a connection still exists, the
	/// RPC is sent as well.
	/// </summary>
	public void SendStartCountDown()
	{
		if(m_IsDisconnectionState >= 1)
		 {
			StartCountDown_();
		}
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendStartCountDown", PhotonTargets.All);
	}
	#endregion

	#region SolitaireStartTimer
	[RPC]
	private void RPCSendSolitaireStartTimer(float timer)
	{
		// Every client copies the sender's solitaire start timer.
		SingletonMonoBehaviour<InGameCardManager>.Instance.MultiSolitaireStartTimer = timer;
	}


	public void SendSolitaireStartTimer(float timer)
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendSolitaireStartTimer", PhotonTargets.All,timer);
	}
	#endregion
	#region Enemy情報
	/// <summary>
	/// Only non-master clients apply the data, only when this PhotonView is not theirs, and only
	/// when their own GS is not already EnemyStateSend, so one send is applied once.
	/// </summary>
	[RPC]
	private void RPCSendEnemyData(string userId, string datas)
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
		{
			if(!m_PhotonView.isMine)
			{
				if(GetPlayerCustomProperties() != GameState.EnemyStateSend)
				{
					if(datas != string.Empty)
					{
						//シリアライズされたstringをクラス化
						var data = NetworkPacker.Unpack<List<NetWorkEnemyData>>( datas, RoomToken , NetworkPacker.Type.MsgPack );
				
						for (int i = 0; i < SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.Count; i++)
						{
							// Entries are copied by index, so the unpacked list needs at least as
							// many entries as CurEnemyDatas.
							SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].afterHp = data[i].m_Hp;
							SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].curSkillID = data[i].m_SkillId;
							SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas[i].isAlive = data[i].m_IsAlive;

							m_NetWorkEnemyData[i].m_Hp = data[i].m_Hp;
							m_NetWorkEnemyData[i].m_SkillId = data[i].m_SkillId;
							m_NetWorkEnemyData[i].m_IsAlive = data[i].m_IsAlive;
						}
						
					}
					
					// Set even when the packed string was empty, which ends this client's wait for
					// the enemy state.
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(GameState.EnemyStateSend,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);

				}
				LHDebug.Log("-----------RPCSendEnemyData1 Send    userId "+userId + " UserId " + UserId);				
			}
		}	
		LHDebug.Log("-----------RPCSendEnemyData2 userId "+userId + " UserId " + UserId);				
	}
	/// <summary>
	/// 敵情報送信
	/// </summary>
	public void SendEnemyData(string userId,List<NetWorkEnemyData> data)
	{
		// The sender marks its own GS as EnemyStateSend before broadcasting, which also makes its
		// own copy of the RPC skip the apply step.
		string datas  = NetworkPacker.Pack( data ,RoomToken , NetworkPacker.Type.MsgPack );
		
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetPlayerCustomProperties(GameState.EnemyStateSend,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
		
		m_PhotonView.RPC("RPCSendEnemyData", PhotonTargets.All,userId,datas);
	}
	#endregion

	/// <summary>
	/// ルームエラーの状態を取得
	/// </summary>
	public InGameNetWorkConnect.RoomErrorIndex IsRoomError()
	{
		// With no connect object this returns RoomErrorIndex cast from -1.
		return ((m_Connect != null) ? m_Connect.RoomError : (InGameNetWorkConnect.RoomErrorIndex)(-1));
	}
	
	#region インゲーム
	
	#region 攻撃カード取得
	/// <summary>
	/// 攻撃可能なカードを抜粋して返却する
	/// </summary>
	/// <param name="element">属性</param>
	/// <param name="type">型式</param>
	/// <param name="tribe">種族</param>
	public CardData[] MultiGetAttackUnits(string userId,CharaMaster.Element element, CharaMaster.Type type, CharaMaster.Tribe tribe, LeaderSkillMaster.GroupLogic logic_ET = LeaderSkillMaster.GroupLogic.OR, LeaderSkillMaster.GroupLogic logic_TT = LeaderSkillMaster.GroupLogic.OR, LeaderSkillMaster.GroupLogic logic_TE = LeaderSkillMaster.GroupLogic.OR)
	{
		// A None argument becomes a null filter, which the overload below treats as matching any
		// value.
		CharaMaster.Element[] elements = ((element == CharaMaster.Element.None) ? null : new CharaMaster.Element[]{ element });
		CharaMaster.Type[] types = ((type == CharaMaster.Type.None) ? null : new CharaMaster.Type[] { type });
		CharaMaster.Tribe[] tribes = ((tribe == CharaMaster.Tribe.None) ? null : new CharaMaster.Tribe[] { tribe });
		return MultiGetAttackUnits(userId,elements, types, tribes, logic_ET, logic_TT, logic_TE);
	}
	
	/// <summary>
	/// 攻撃可能なカードを抜粋して返却する
	/// </summary>
	public CardData[] MultiGetAttackUnits(string userId,CharaMaster.Element[] elements, CharaMaster.Type[] types, CharaMaster.Tribe[] tribes, LeaderSkillMaster.GroupLogic logic_ElementType = LeaderSkillMaster.GroupLogic.OR, LeaderSkillMaster.GroupLogic logic_TypeTribe = LeaderSkillMaster.GroupLogic.OR, LeaderSkillMaster.GroupLogic logic_TribeElement = LeaderSkillMaster.GroupLogic.OR)
	{
		// Only non-null cards with IsAttack pass. Each pair of filter results is combined by its
		// own logic operator, and all three pair results must hold. With every filter null the
		// player's card array is returned as it is, unfiltered, including null and non-attacking
		// entries.
		var selectList = new List<CardData>();
		CardData[] srcUnits = GetMyPlyaerInfo(userId).m_CardDatas;
		if (elements != null || types != null || tribes != null)
		{
			for (int i = 0; i < srcUnits.Length; i++)
			{
				if (srcUnits[i] != null && srcUnits[i].IsAttack == true)
				{
					bool isMatchElement = (elements == null || InGameCardManager.IsInclude(srcUnits[i].CharaParam.element, elements));
					bool isMatchType = (types == null || InGameCardManager.IsInclude(srcUnits[i].CharaParam.type, types));
					bool isMatchTribe = (tribes == null || InGameCardManager.IsInclude(srcUnits[i].CharaParam.tribe, tribes));
					
					if (InGameCardManager.LogicOperation(logic_ElementType, isMatchElement, isMatchType)
					    & InGameCardManager.LogicOperation(logic_TypeTribe, isMatchType, isMatchTribe)
					    & InGameCardManager.LogicOperation(logic_TribeElement, isMatchTribe, isMatchElement)
					    )
						selectList.Add(srcUnits[i]);
				}
			}
			
			return selectList.ToArray();
		}
		else return srcUnits;
	}
#endregion
	
  #region 攻撃カード数
	/// <summary>
	/// 攻撃可能なカードを抜粋し、枚数を返却する
	/// </summary>
	/// <param name="element">属性</param>
	/// <returns></returns>
	public int MultiGetAttackUnitCount(string userId,CharaMaster.Element element = CharaMaster.Element.None)
	{
		// Without an element the stored m_AttackCount is returned. With an element, the attacking
		// cards of that element are counted.
		int count = 0;
		if (element != CharaMaster.Element.None)
		{
			for (int i = 0; i < GetMyPlyaerInfo(userId).m_CardDatas.Length; i++)
			{
				if (GetMyPlyaerInfo(userId).m_CardDatas[i] != null &&
				    GetMyPlyaerInfo(userId).m_CardDatas[i].IsAttack == true &&
				    GetMyPlyaerInfo(userId).m_CardDatas[i].CharaParam.element == element)
					count++;
			}
		}else
		{
			count = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).m_AttackCount;
		}
		return count;
	}
	#endregion
	
	#region 攻撃カード数2
	/// <summary>
	/// 攻撃可能なカードを抜粋し、枚数を返却する
	/// </summary>
	public int MultiGetAttackUnitCount(string userId,CharaMaster.Element[] elements, CharaMaster.Type[] types, InGameCardManager.LogicOperator logic = InGameCardManager.LogicOperator.OR)
	{
		// The cards are scanned only when elements is given. With elements null the stored
		// m_AttackCount is returned, even when types is set.
		int count = 0;
		if (elements != null)
		{
			for (int i = 0; i < GetMyPlyaerInfo(userId).m_CardDatas.Length; i++)
			 {
				if (GetMyPlyaerInfo(userId).m_CardDatas[i] != null && 
				    GetMyPlyaerInfo(userId).m_CardDatas[i].IsAttack == true)
				{
					bool isMatchElement = (elements == null || InGameCardManager.IsInclude(GetMyPlyaerInfo(userId).m_CardDatas[i].CharaParam.element, elements));
					bool isMatchType  = (types == null || InGameCardManager.IsInclude(GetMyPlyaerInfo(userId).m_CardDatas[i].CharaParam.type, types));
					
					if (InGameCardManager.LogicOperation(logic, isMatchElement, isMatchType))
							count++;
				}
			}
		}else
		{
			count = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).m_AttackCount;
		}
		return count;
	}
#endregion
	
#region 回復処理
	/// <summary>
	/// Every client clears all status ailments and restores full HP.
	/// </summary>
	[RPC]
	public void RPCSendBattleHpNumUpdate()
	{
		SingletonMonoBehaviour<PlayerStatusAilement>.Instance.UnSetAll();
		SingletonMonoBehaviour<DeckData>.Instance.HpAllRecovery();
	}

	public void SendBattleHpNumUpdate()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendBattleHpNumUpdate", PhotonTargets.All);
	}
	#endregion

	#endregion

	#region マーカー選定後フェーズ

	public void HostChange()
	{
		StartCoroutine(HostChangeWait());
	}

	/// <summary>
	/// Only the master sends the host-change command for the current room name. The result is only
	/// logged, and the coroutine ends once the reply arrives.
	/// </summary>
	private IEnumerator HostChangeWait()
	{
		bool end = false;
		
		if(IsMaster())
		{
		MultiplayNetwork connect = new MultiplayNetwork();
		
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
		
		connect.RoomId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomName;
		connect.DungeonType = 
		SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType;
		
		connect.StartNwCmdMultiplayChagehost(
		
		                                     (NetworkManager.Result result) =>
		                                     {
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			end = true;
			// クエスト挑戦リザルトコマンド
			if(result.Error == NetworkError.NoError)
			{	
				Debug.Log("############### HostChangeWait " + m_UserId);
			}else{
				Debug.Log("############### HostChange host  result.Error " + result.Error);
			}
		});
		
		while(!end)
		{
			yield return 0;
		}
		}
		
	}
	#region デッキ選択	
	/// <summary>
	/// endEvent runs before the first yield, so it runs within the StartCoroutine call, before
	/// DeckChangeDecision returns.
	/// </summary>
	public IEnumerator DeckChangeWait(Action<bool> endEvent = null)
	{
		if(endEvent != null)
		{
			endEvent(true);
		}
		yield return 0;
	}
	#endregion

	/// <summary>
	/// 自分の名前をクリックするとそれぞれのプレイヤーの詳細ウィンドウを開く
	/// プレイヤー外追放の文字がクリックとすると
	/// 部屋にいる人を内在君から取得してもう一度開きなおす
	/// </summary>
	/// <param name="userId">離脱させたいプレイヤーのユーザーID</param>
	public void PlayerLeaveRoom(string userId)
	{
		// Only the master can remove a player, and never itself.
		if (IsMaster())
		{
			if(UserId != userId)
			{
				//アラートを表示して
				PlayerLeaveRoomWarning( userId );
			}
		}
	}
	
	#region 部屋外追放アラートボックス
	/// <summary>
	/// 部屋外追放アラートボックスを表示し、確認
	/// </summary>
	public void PlayerLeaveRoomWarning(string userId)
	{
		// アラートボックスの表示
		string title_text = "!メンバーを退出させます!";
		// The popup text starts with the target's player name, so the target must be in the player
		// list.
		string main_text = GetMyPlyaerInfo(userId).m_PlayerName;
		main_text += "\n上記のプレイヤーを退出させます\n";
		main_text += "よろしいですか？";
		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_CommonWinPrefs) as GameObject;
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showTwoBtnWindow(title_text,
		                              main_text,
		                              () => { ActionYES_PlayerLeaveRoom(userId); },
		                              () =>	{ ActionNO_PlayerLeaveRoom(); },
		                              false);	
	}
	
	private void ActionYES_PlayerLeaveRoom( string userId )
	{
		// 退場処理を送信
		SendPlayerLeaveRoom(userId);
		
		LHDebug.Log("########## ActionYES_PlayerLeaveRoom");
	}
	
	private void ActionNO_PlayerLeaveRoom()
	{

		LHDebug.Log("########## ActionNO_PlayerLeaveRoom");
		
	}
	#endregion

	/// <summary>
	/// Every client receives this, but only the named user leaves, sees the notice, and after OK
	/// clears the session and fades back to "MainMenu".
	/// </summary>
	[RPC]
	private void RPCSendPlayerLeaveRoom(string userId)
	{
		if( UserId == userId )
		{
			LeaveRoom();
			PlayerLeaveRoomExitWarning(() => {
				MultiClear();
				SingletonMonoBehaviour<TransitionManager>.Instance.FadeOut(0.5f, () => Application.LoadLevel("MainMenu") );
			});
		}
	}
	
	/// <summary>
	/// Only the master can send the removal.
	/// </summary>
	public void SendPlayerLeaveRoom(string userId)
	{
		if(IsMaster())
		{
			if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
			m_PhotonView.RPC("RPCSendPlayerLeaveRoom",PhotonTargets.All,userId);
		}
	}

	public void PlayerLeaveRoomExitWarning(ShopResultPopupWindow.PushActBtnDel del = null)
	{
		// アラートボックスの表示
		string title_text = "!ルームから退場しました!";
		string main_text = "参加していたルームから\n";
		main_text += "退場となりました\n";
		main_text += "離脱します";
		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_CommonWinPrefs) as GameObject;
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showWindow(title_text,
		                              main_text,
			string.Empty, true);	
		resultWindow.setActBtnDel(del);
	}
	


	public void GoToQuestToWarning(ShopResultPopupWindow.PushActBtnDel del = null)
	{
		// アラートボックスの表示
		string title_text = "通信に失敗しました";
		string main_text = "クエストTOPへ戻ります\n";					
		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_BattleWinPrefs) as GameObject;
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showWindow(title_text,
			main_text,
			string.Empty, true);	
		resultWindow.setActBtnDel(del);
	}
	#region 通信が切断されたアラートボックス
	/// <summary>
	/// 通信が切断された時点で、各アラートボックスを表示し、確認
	/// </summary>
	/// <param name="isRoom">ルーム内かのフラグ</param>
	/// <param name="returnMenu">ロビーに戻る(true)か、ルーム内にとどまる(false)か</param>
	/// <param name="cause">切断理由</param>
	public void NetWorkOutWarning(bool isRoom, bool returnMenu, DisconnectCause cause, ShopResultPopupWindow.PushActBtnDel del = null)
	{
		// The screen fades in at once. The popup is skipped while this client's GS is a result
		// state (Clear, GameOver_NG, GameOver_OK, Result_OK, Result_NG), and del is then never
		// called. In the disconnection state GS reads ConncetOut, so the popup always shows there.
		SingletonMonoBehaviour<TransitionManager>.Instance.FadeIn(0.0f);
		string title_text = string.Empty;
		string main_text = string.Empty;
		#region 結果処理中以外のみ表示
		if (GetPlayerCustomProperties() != GameState.Clear && 
		    GetPlayerCustomProperties() != GameState.GameOver_NG &&
		    GetPlayerCustomProperties() != GameState.GameOver_OK &&
		    GetPlayerCustomProperties() != GameState.Result_OK &&
		    GetPlayerCustomProperties() != GameState.Result_NG)
		{
			
		// 各分岐
		if (!isRoom)										// ルーム外キック
		{
			if (returnMenu)
			{
				m_IsDisconnectionState = 3;
				title_text = "!通信が切断されました!";
				main_text = "通信が切断されました\n";
				main_text += "離脱します";
			}
			else
			{
				title_text = "!通信が切断されました!";
				main_text = "通信が切断されました\n";
				main_text += "あなた以外の操作は自動化されます";
			}
		}
		else if (returnMenu)											// ルーム内Non-Error
		{
			title_text = "!通信が切断されました!";
			main_text = "通信が切断されました\n";
			main_text += "離脱します";
		}
		else
		{
			title_text = "!通信に失敗しました!";
			main_text = "通信に失敗しました\n";
			main_text += "時間をおいてからリトライしてください";
		}
		
		GameObject obj = null;
		// In-room warnings use the common window prefab and the others use the battle window
		// prefab. Each popup is registered so LeaveRoom or MultiClear can destroy it.
		if (isRoom)
		{
			obj = NGUITools.AddChild(findWindowParent(), m_CommonWinPrefs) as GameObject;
		}
		else
		{
			obj = NGUITools.AddChild(findWindowParent(), m_BattleWinPrefs) as GameObject;
		}
		
			TimeDeleteObjectAdd(obj);
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showWindow(title_text,
		                              main_text,
			string.Empty, true);	
		resultWindow.setActBtnDel(del);
		
		}
		#endregion
	}
	
	public IEnumerator NetWorkOutWarning_Wait()
	{
		// Runs only in state 1 and moves it to 2 first, so the self-disconnect notice shows once.
		// The coroutine ends when its button is pressed.
		if(m_IsDisconnectionState == 1)
		{
			m_IsDisconnectionState = 2;
			bool end = false;
			NetWorkOutWarning(false, false, DisconnectCause.None,()=>{
				end = true;
			});
			
			while(!end)
			{
				yield return 0;
			}
		}
	}
	
	
	public IEnumerator NetWorkOutPlayerWarning_Wait()
	{
		// Runs only when this client itself is not disconnected. Queued players get one popup
		// each, shown one after another, and the queue is emptied after the last one.
		if(m_IsDisconnectionState == 0)
		{
		for (int i = 0; i < m_IsDisconnectionPlayers.Count; i++)
		{
			if(m_IsDisconnectionPlayers[i] != 0)
			{
				
				bool end = false;
				NetWorkOutPlayerWarning(m_IsDisconnectionPlayers[i],()=>{
					end = true;
				});
				
				while(!end)
				{
					yield return 0;
				}
			}
		}
		
		m_IsDisconnectionPlayers.Clear();
		}
	}
	
	/// <summary>
	/// 指定の人が切断したアラートボックス
	/// </summary>
		public void NetWorkOutPlayerWarning(int pId ,ShopResultPopupWindow.PushActBtnDel del = null)
	{
		// When this client is itself disconnected, del is called at once without a popup, so a
		// callback must be given. The player is looked up by player id; the UnityEngine.Object
		// bool check leaves the name empty when no match exists.
		if(m_IsDisconnectionState != 0)
		{
		del ();
		}else
		{
			
			MultiPlay_PlayerInfo player = GetPlayerInfo().Find( (x) => x.m_PlayerId == pId );
		// プレイヤー名
		string playerName = string.Empty;
		if((bool)player)
		{
			playerName = player.m_PlayerName;
		}
		// 各分岐
		string title_text = string.Empty;
		string main_text = string.Empty;
			// 通信切断
		title_text = "!通信が切断されました!";
		main_text = string.Format("{0}さんの通信が切断されました\n", playerName);
		main_text += string.Format("{0}さんの操作は自動化されます", playerName);
		
		GameObject obj = null;
			obj = NGUITools.AddChild(findWindowParent(), m_BattleWinPrefs) as GameObject;
		
			TimeDeleteObjectAdd(obj);
		
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showWindow(title_text,
		                              main_text,
			string.Empty, true);	
		resultWindow.setActBtnDel(del);
	}
	}

	public void SetDisconnectionPlayers(int pId)
	{
		// Ids are queued without a duplicate check.
		m_IsDisconnectionPlayers.Add(pId);
	}
	#endregion
	
	#region コンティニュー失敗アラートボックス
	/// <summary>
	/// コンティニュー失敗のアラートボックスを表示し、確認
	/// </summary>
	public void CanNotContinueWarning(ShopResultPopupWindow.PushActBtnDel del = null)
	{
		// アラートボックスの表示
		string title_text = "!コンティニューできません!";
		// Uses the result window prefab rather than the common or battle prefabs.
		string main_text = "参加していた共闘が終了したため、\n";
		main_text += "コンティニューを行うことができませんでした\n";
		main_text += "(コンティニューアイテムは消費していません)";		
		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_ResultWinPrefs) as GameObject;
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showWindow(title_text,
		                              main_text,
			string.Empty, true);	
		resultWindow.setActBtnDel(del);
	}
	#endregion
	
	#region ホスト移行アラートボックス
	/// <summary>
	/// ホスト移行のアラートボックスを表示し、確認
	/// </summary>
	public void HostChangeWarning()
	{
		// アラートボックスの表示
		string title_text = "!ホストが変更になりました!";
		// The popup's buttons are relabelled after it is shown. OK only logs, while "解散する" sends
		// the host-exit RPC.
		string main_text = "ホストが離脱したため、\n";
		main_text += "あなたがホストになりました\n";
		main_text += "準備が整い次第、\n";
		main_text += "共闘開始ボタンを選択してください\n";
		main_text += "ルームを解散する場合は\n";
		main_text += "「解散する」ボタンを選択してください";		
		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_RoomWinPrefs) as GameObject;
		MultiRoomPopupWindow resultWindow = obj.GetComponent<MultiRoomPopupWindow>();

		resultWindow.Depth = 10010;
		resultWindow.showTwoBtnWindow(title_text,
		                              main_text,
		                              () => { ActionYES_HostChange(); },
		                              () =>	{ ActionNO_HostChange(); });				
		resultWindow.m_NoBtnText.text = "解散する";
		resultWindow.m_YesBtnText.text = "OK";
		
	}
	
	/// <summary>
	/// ホスト移行のアラートボックスのYESボタンで呼ばれる
	/// </summary>
	private void ActionYES_HostChange()
	{
		LHDebug.Log("########## ActionYES_HostChange");
	}
	
	private void ActionNO_HostChange()
	{
		// Sends the host-exit RPC to every client.
		SendRoomHostExit();
		LHDebug.Log("########## ActionNO_HostChange");
	}
	#endregion

	/// <summary>
	/// ルームホスト退出のアラートボックスを表示し、確認
	/// </summary>
	public void RoomHostExitWarning(MultiRoomPopupWindow.PushActBtnDel del = null)
	{
		// アラートボックスの表示
		string title_text = Localization.Get ("MultiPlay_RoomHostExit_Title");
		// The text comes from Localization keys rather than fixed strings.
		string main_text = Localization.Get ("MultiPlay_RoomHostExit_Text");
		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_RoomWinPrefs) as GameObject;
		MultiRoomPopupWindow resultWindow = obj.GetComponent<MultiRoomPopupWindow>();

		resultWindow.Depth = 10010;
		// ルームホストが退出したとき
		resultWindow.showWindow(title_text,
		                              main_text,
			string.Empty);	
		resultWindow.setActBtnDel(del);
		
	}
	
	[RPC]
	private void RPCSendRoomHostExit()
	{
		// Every client, the sender included, records that the host left and shows the notice.
		// After OK, a client whose next menu is MultiIn leaves the room and switches its submenu;
		// any other client returns to the lobby.
		m_RoomHostExit = true;
		RoomHostExitWarning(() => {
            
			if (MainMenu.NextMenu == MainMenu.MenuMode.MultiIn)
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LeaveRoom();
             
				m_MultiMake.SubMenuChange();
      }
			else
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LobbyStartFunc(false);
            
			}
		});
	}
	
	public void SendRoomHostExit()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendRoomHostExit", PhotonTargets.All);
	}
	
	#region 初顔合わせ報酬アラートボックス
	/// <summary>
	/// 初顔合わせ報酬のアラートボックスを表示し、確認
	/// </summary>
	public IEnumerator MultiFirstMeetBonusWindow(DungeonNetWork.DungeonClearDATA data)
	{
		// Does nothing when m_ItemFlag is 0. The text lists every user id in every bonus, then one
		// line per bonus with the item name and count.
		if(data.MultiFirstMeetBonus.m_ItemFlag != 0)
		{
		// アラートボックスの表示
		string title_text = "!ボーナス報酬獲得!";
		string main_text = "下記の初顔合わせボーナスとして\n";
		main_text += "アイテムを獲得しました\n";
		main_text += "\n";
			for (int i = 0; i < data.MultiFirstMeetBonus.m_Bonus.Count; i++)
			{
				for (int j = 0; j < data.MultiFirstMeetBonus.m_Bonus[i].m_UserIds.Count; j++)
				{
					string str = data.MultiFirstMeetBonus.m_Bonus[i].m_UserIds[j];
					main_text += str;
					main_text += "\n";
				}
			}
		main_text += "\n";
		
			// リザルト報酬アイテム
		List<GameObject> objects = new List<GameObject>();
			for (int i = 0; i < data.MultiFirstMeetBonus.m_Bonus.Count; i++)
		{

		string tex = string.Empty;
					string item = string.Empty;
				int num = data.MultiFirstMeetBonus.m_Bonus[i].m_Item.m_ItemNum;
			switch (data.MultiFirstMeetBonus.m_Bonus[i].m_Item.m_ItemType)
		{
					case 0:												// カード
				{
						
						CharaMaster CharaMasterData = DataLoader.GetMasterData<CharaMaster> ();
						int charaId = data.MultiFirstMeetBonus.m_Bonus[i].m_Item.m_ItemId;
						CharaMaster.Param charaParam = CharaMasterData.sheets [0].list [charaId];
						// The icon path pads the id to three digits; for example, charaId 7 gives
						// "card/icon/icon_007".
						tex = string.Format("card/icon/icon_{0:000}",charaId);
						item = charaParam.name;
							
				}break;
					case 1:
					case 2:
						tex = "Icon_CrystalWind";
						item = "風結晶";
						break;
					// Type 3 leaves both tex and item empty.
					case 3:
						
						break;
					case 7:
						tex = "Icon_CrystalWind";
						item = "風結晶";
						break;
					case 9:
						MomongaItemMaster MomongaItemData = DataLoader.GetMasterData<MomongaItemMaster>();
						int momongaItemId = data.MultiFirstMeetBonus.m_Bonus[i].m_Item.m_ItemId;
						MomongaItemMaster.Param momongaItemParam = MomongaItemData.sheets[0].list[momongaItemId];
						tex = momongaItemParam.IconFullPath;
						item = "モモンガアイテム";
						break;
				}
			
				// 報酬アイテム
				GameObject obj_ = (GameObject)Instantiate(m_ResultRewardItemPrefs);
				UI2DSprite sprite = obj_.GetComponent<UI2DSprite>();
				sprite.nextSprite = ResourceManager.LoadSprite(tex);
				
				obj_.SetActive(false);
				objects.Add(obj_);
			
				main_text += string.Format("{0} {1}個\n", item, num);
			}
			
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_ResultWinPrefs) as GameObject;
			ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
			
		resultWindow.Depth = 10010;
		resultWindow.showWindow(title_text,
		                              main_text,
			string.Empty, true);
			
			for (int i = 0; i < objects.Count; i++)
			{
				NGUITools.MoveChild(obj, objects[i]);
				// Icons are spaced 150 apart at height 220; for example, the third icon sits at
				// (300, 220).
				objects[i].transform.localPosition = new Vector3(i * 150, 220f, 0f);
			}
			StartCoroutine(RewardDispWait(objects));
			
			bool end = false;
		resultWindow.setActBtnDel(() => { end = true; });	// OKボタン
			// The coroutine ends when OK is pressed, so callers can chain the next popup after it.
			while (!end)
			{
				yield return null;
			}
	}
		#endregion
	}	//	 MultiFirstMeetBonusWindow end
	
#region クエストクリアアラートボックス
	/// <summary>
	/// クエストクリアのアラートボックスを表示し、確認
	/// </summary>
	public IEnumerator StageClearRewardWindow(DungeonNetWork.DungeonClearDATA data, string stageName)
	{
		// Does nothing unless the stage clear reward flag is set. After OK the popup is moved to y
		// 5000, out of view, instead of being destroyed.
		if(data.m_StageClearRewardFlag)
		{
		// アラートボックスの表示
		string title_text = "!ボーナス報酬獲得!";
			string main_text = string.Format("{0}のクリア済み報酬を\n", stageName);
		main_text += "獲得しました\n";
		main_text += "\n";
			main_text += string.Format("獲得経験値\t{0} \n", data.m_StageClearExp);
			main_text += string.Format("獲得金\t\t{0} \n", data.m_StageClearMoney);

		GameObject obj = NGUITools.AddChild(findWindowParent(), m_ResultWinPrefs) as GameObject;
			ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
			
		resultWindow.Depth = 10010;
		resultWindow.showWindow(title_text,
		                              main_text,
			string.Empty, true);
			
			
			bool end = false;
		resultWindow.setActBtnDel(() => { end = true; });	// OKボタン
			while (!end)
			{
				yield return null;
			}
			obj.transform.localPosition = new Vector3(0,5000,0);
	}
	}
	
	public IEnumerator RewardDispWait(List<GameObject> sprites)
	{
		// Shows the reward icons after 0.5 s and skips any that were destroyed meanwhile.
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < sprites.Count; i++)
		{
			if (sprites[i] != null)
			{
				sprites[i].SetActive(true);
			}
		}
	}
	#endregion
	/// <summary>
	/// デッキ切り替えウィンドウを生成
	/// </summary>
	public void DeckChangeCreate()
	{
		LHDebug.Log("######## DeckChangeCreate  UserId " + UserId);
		
		// The window is created active but parked at x 2000 with depth 1, so
		// DeckChangeDispSwitching only has to move it.
		GameObject m_DeckChangeObj = NGUITools.AddChild(findWindowParent(), m_DeckChangePrefs) as GameObject;
		m_MultiDeckChange = m_DeckChangeObj.GetComponent<MultiDeckChange>();
		
		m_MultiDeckChange.gameObject.SetActive(true);
		m_MultiDeckChange.transform.localPosition = new Vector3(2000,0,0);
		m_MultiDeckChange.GetComponent<UIPanel>().depth = 1;
	}
	/// <summary>
	/// デッキ切り替えウィンドウの表示切り替え
	/// </summary>
	public void DeckChangeDispSwitching(string userId, bool flag)
	{
		// Only acts for this client's own user id. Showing puts the window at the origin at depth
		// 990; hiding parks it at x 2000 with depth 1 and deactivates it.
		if(userId == UserId )
		{
			if(flag)
			{
				m_MultiDeckChange.GetComponent<UIPanel>().depth = 990;
				m_MultiDeckChange.transform.localPosition = new Vector3(0,0,0);
				m_MultiDeckChange.gameObject.SetActive(true);
			}else
			{
				m_MultiDeckChange.GetComponent<UIPanel>().depth = 1;
				m_MultiDeckChange.transform.localPosition = new Vector3(2000,0,0);
				m_MultiDeckChange.gameObject.SetActive(false);
			}
		}
	}
	
	public void DeckChangeDecision()
	{
		// After a deck choice the window is hidden, the chosen deck is sent locally and to the
		// network, and the matching-room properties are updated. The property update only acts on
		// the master.
		Action<bool> endEvent = 
									(f) => 
									{
										SingletonMonoBehaviour<InGameNetWorkManager>.Instance.DeckChangeDispSwitching(UserId,false);
									
									// シーン前にえらんだキャラクター情報を送信
										SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendPlyaerCharaInfo(true);
										SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendPlyaerCharaInfo(false);
									
										SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetMatchingRoomListCustomProperties();
									};
		
		StartCoroutine(DeckChangeWait(endEvent));
	}
	#endregion
#endregion	
	
	#region ゲーム中用
	public IEnumerator PlayerCustomPropertiesUpDateWait(GameState state)
	{
		// Does nothing unless connected. In the first stage it waits until every player in
		// playerList reports GS equal to state. In the second, each client reports once and the
		// master, once its count reaches the player count, broadcasts the release. For example,
		// with three players the master releases after the third report. A dropped connection also
		// ends the wait.
		if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected ()){
			
		
		SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OnDisp();
		bool end = false;
		while (!end)
		{
			
			PhotonPlayer[] player = PhotonNetwork.playerList;
			int count = 0;
			for (int i = 0; i < player.Length; i++)
			{
				if((int)player[i].customProperties["GS"]  == (int)state)
				{
					LHDebug.LogWarning("###### PlayerCustomPropertiesUpDateWait  count : "+count+" name "+player[i].name+ " state "+ state);
					count++;
				}
			}
			if(count == player.Length)
			{
				LHDebug.LogWarning("###### PlayerCustomPropertiesUpDateWait2  state : "+state+ " count "+count);
				end = true;
			}
			
			
			yield return 0;
		}//全員の状態が揃ったか確認完了
		
		SendPlayerCustomPropUpdateCount();
		//相手の状態を合わせる
		while (!m_IsPlayerCustomPropUpdate)
		{
			PhotonPlayer[] player = PhotonNetwork.playerList;
			if(IsMaster())
			{
				if(m_PlayerCustomPropUpdateCount >= player.Length )
				{
					// The master keeps sending the release every frame until its own flag is set
					// by the RPC.
					SendPlayerCustomPropUpdate();
				}
			}
			if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
			{
				m_IsPlayerCustomPropUpdate = true;
			}
			
			yield return 0;
		}
		
		SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OffDisp();
		// Both handshake values are reset so the next wait starts clean.
		m_IsPlayerCustomPropUpdate = false;
		m_PlayerCustomPropUpdateCount = 0;
		}
	}

	public GameState GetPlayerCustomProperties()
	{
		// Returns ConncetOut in the disconnection state, when not connected, or with no local
		// player. Otherwise the GS property is read and cast; it must have been set before this is
		// called.
		if(m_IsDisconnectionState >= 1)
		{
			return GameState.ConncetOut;
		}

		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected ()){return GameState.ConncetOut;}
		if(PhotonNetwork.player == null ){return GameState.ConncetOut;}

		return (GameState)((int)PhotonNetwork.player.customProperties["GS"]);
	}
	
	public void SetPlayerCustomProperties(GameState state, string userId)
	{
		// Applies only when userId is this client's own. A call naming another user changes
		// nothing here.
		if( UserId == userId )
		{
			LHDebug.LogWarning("###### SetPlayerCustomProperties  state : "+state+" userId "+userId);
			var props = new ExitGames.Client.Photon.Hashtable() { {"GS", state}, };
    		PhotonNetwork.player.SetCustomProperties(props);
		}
	}
	
	[RPC]
	private void RPCSendSetPlayerCustomProperties(int state, string userId)
	{
		SetPlayerCustomProperties((GameState)state , userId);
	}
	
 	public void SendSetPlayerCustomProperties(GameState state, string userId)
	{	
		// Applied locally first, so the change also takes effect offline. The RPC then lets the
		// named user's own client apply it.
		SetPlayerCustomProperties(state , userId);
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return;}
		m_PhotonView.RPC("RPCSendSetPlayerCustomProperties", PhotonTargets.All, (int)state , userId);
	}
	
	[RPC]
	private void RPCSendSetPlayerResurrection()
	{
		SingletonMonoBehaviour<InGameManager>.Instance.SetIsPlayerResurrection();
	}
	
	public void SendSetPlayerResurrection()
	{
		// Applied locally before the connection check, so it also takes effect offline.
		SingletonMonoBehaviour<InGameManager>.Instance.SetIsPlayerResurrection();
		
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }

		m_PhotonView.RPC("RPCSendSetPlayerResurrection", PhotonTargets.All);
	}
	#endregion
	
	#region Auto処理
 	public void SendBattleState(MultiPlay_PlayerInfo.BattleState state,string userId)
	{
	}
	
 	public void AutoPlaySendBattleState(MultiPlay_PlayerInfo.BattleState state,string userId)
	{
	}
	
	public void AutoPlayDeadCheck()
	{

	}

	public void AutoPlayHpUpdata(int damage)
	{

	}
	
 	public void AutoPlaySetInit()
	{
		// マスターだけ通る
		if(IsMaster())
		{
			// Only the master does this, and only for auto players. Their turn flags and attack
			// count are reset, every card is marked as neither attacking nor special, and the card
			// data is sent. The momonga data comes from this client's own selected deck.
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				// 自動操作のキャラだけ通るように
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsAuto)
				{
					// 真偽が入れ替わりながら回るので最初にすべて偽にしておく
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendParam_IsBattleStart(false);
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendParam_IsComplete(false);
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendParam_ActiveSkill(false);
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendParam_AttackCount(0);
					
					NetWorkCardData[] datas = new NetWorkCardData[SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas.Length];
					CardData[] datas2 = new CardData[SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas.Length];
					for (int j = 0; j < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas.Length; j++)
					{
						// NetWorkCardDataをセットする
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].SetNetWorkCardData();
						datas[j] = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].NetWorkCardData;
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].IsAttack = false;
						datas[j].m_IsAttack = false;
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].IsSpecial = false;	// 特殊攻撃不可
						datas[j].m_IsSpecial = false;												// 特殊攻撃不可
						datas2[j] = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j];
					}
					
					int deckId = (SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
			
				int index0 = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.M_DeckList[deckId].m_selectMomongaID;
				CommonDataManager.cls_Data_Momonga murimuri0 = SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(index0);
				
					
					// 自身のパラメータをセット
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendParam_CardData(datas,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_UserId
					                                                                                                  ,datas2,murimuri0
					                                                                                                  ,true);
				}
			}
		}
	}
	

	public void AutoPlaySetAction()
	{
		// マスターだけ通る
		if(IsMaster())
		{
			// Only the master does this, for each auto player. attackTotal distinct slots are
			// drawn from UserRandom.Range(0,6); a duplicate draw is undone by stepping j back, so
			// the loop repeats until enough distinct slots are found.
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsAuto)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendParam_IsBattleStart(true);
					
					int attackTotal = UserRandom.Range(1, 3);
					List<int> isAttack = new List<int>(); 
					LHDebug.Log("##### AutoPlaySetAction attack " + attackTotal);
					
					for (int j = 0; j < attackTotal; j++)
					{
						int rand = UserRandom.Range(0,6);
						if (isAttack.FindAll((x) => x == rand).Count == 0)
						{
							isAttack.Add(rand);
							LHDebug.Log("##### AutoPlaySetAction isAttack.Add " + rand);
						}
						else
						{
							LHDebug.Log("##### AutoPlaySetAction isAttack -- " + rand);
							j--;	// もう一回
						}
					}
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendParam_AttackCount(attackTotal);
					NetWorkCardData[] isAtackDatas = new NetWorkCardData[SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas.Length];
					CardData[] datas2 = new CardData[SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas.Length];
					for (int j = 0; j < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas.Length; j++)
					{
						NetWorkCardData data = new NetWorkCardData();
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].SetNetWorkCardData();
						
						isAtackDatas[j] = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].NetWorkCardData;
						
						// Only the chosen slots are marked attacking and copied into datas2. The
						// other datas2 entries stay null, and the other cards' IsAttack is left as
						// AutoPlaySetInit set it.
						if (isAttack.FindAll((x) => x == j).Count != 0)
						{
							SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].IsAttack = true;
							isAtackDatas[j].m_IsAttack = true;
							LHDebug.Log("##### AutoPlaySetAction data.m_IsAttack " + isAtackDatas[j].m_IsAttack + " index " + j);
							isAtackDatas[j].m_IsSpecial = false;	// 特殊攻撃不可
							datas2[j] = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j];
						}
					
					}
					
					int deckId = (SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck);
			
				int index0 = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.M_DeckList[deckId].m_selectMomongaID;
				CommonDataManager.cls_Data_Momonga murimuri0 = SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(index0);
				
					
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendParam_CardData(isAtackDatas,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_UserId
					                                                 ,datas2,murimuri0,true);
				}
			}
		}
	}
	
	/// <summary>
	/// 自動操作プレーヤーのスキルスキル処理
	/// </summary>
	public void AutoPlaySkillSkillStateUpdate()
	{
		// マスターだけ通る
		if(IsMaster())
		{
			// Only the master does this, asking each auto player's info object to send its
			// skill-state update.
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				// 自動操作のキャラだけ
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsAuto)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendSkillState_Update();
				}
			}
		}
	}
	
	/// <summary>
	/// 自動操作プレーヤーのダメージ計算
	/// </summary>
	public void AutoPlayDamageCalc()
	{
		// The leader-skill refresh runs on every client. Only the master then computes damage for
		// each card of each auto player and sends the final damage values.
		LeaderSkillManager.Instance.EntryPoint_LeaderSkill_Refresh(LeaderSkillManager.CorrectionPhase.ATTACK);
		
		bool isAnimation = false;
		// マスターだけ通る
		if(IsMaster())
		{
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				// 自動操作のキャラだけ
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsAuto)
				{
					isAnimation = true;
					for (int j = 0, num = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas.Length; j < num; j++)
					{
						BattleLogic.AttackInfo[] attackInfo = null;
						BattleLogic.AttackInfo[] attackInfo2 = null;
						int[] damages = null;
						int[] damages2 = null;
						int add = 0;
						
						#region BOOST
						// A special card first computes standby-skill damage. For a momonga card
						// the skill comes from the momonga standby sheet by StandBySkillId. A
						// recovery skill also computes the heal amount. For non-special cards
						// damages stays null and add stays 0.
						if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].IsSpecial)
						{
							StandBySkillMaster.Param skill = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].StandBySkillParam;
							if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].m_IsMomonga)
							{
								int MomongaId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].StandBySkillId;
								skill = SingletonMonoBehaviour<StandBySkillManager>.Instance.MomongaSkill_S_Master.sheets[0].list[MomongaId];
							}
							attackInfo = SingletonMonoBehaviour<BattleLogic>.Instance.MultiStandBySkillAttackCalcDamage
								(skill, i, SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray(),SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
							
							damages = new int[attackInfo.Length];
							for (int k = 0; k < attackInfo.Length; k++)
							{
								damages[k] = attackInfo[k].damageC.damage_last;
							}
							if (skill.IsRecovery())
							{
								add = SingletonMonoBehaviour<BattleLogic>.Instance.MultiStandBySkillRecoveryCalc
									(i, skill,SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId);
							}
						}
						#endregion
						
						CharaMaster.Param data = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[j].CharaParam;
						
						// The normal attack is computed for every card, special or not, and
						// damage_last of each hit is what gets sent.
						attackInfo2 = SingletonMonoBehaviour<BattleLogic>.Instance.MultiAttackCalcDamage(j, SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas.ToArray(),SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId, data);
						// 最後のダメージを算出しておく
						damages2 = new int[attackInfo2.Length];
						for (int k = 0; k < attackInfo2.Length; k++)
						{
							damages2[k] = attackInfo2[k].damageC.damage_last;
						}
						
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].SendAttackDamage(j, damages2, damages, add,false);
					}
				}
			}
		}
	}
	#endregion
	
	#region 切断

	public void AutoPlayDisconnectionSet()
	{
		// Entering state 1 flips IsMaster and IsOfflineMode for this client and marks every other
		// player as auto, so the host-only auto-play code now runs here for them.
		m_IsDisconnectionState = 1;
		for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
		{
				if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_UserId != UserId)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsAuto = true;
				}
		}
	}
	#endregion
	#region 操作待ち
	
	[RPC]
	private void RPCSendTap(bool isTap)
	{
		// Every client takes the sender's tap permission.
		m_IsTap = isTap;
	}
	
	public void SendTap(bool isTap)
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendTap", PhotonTargets.All,isTap);
	}
	
	[RPC]
	private void RPCSendStatusAilment(int status, int turn, bool isEndNextWave, float val, bool isParmament, bool isPlayerSkill, string userId, bool only)
	{
		return;
	}
	
	public void SendStatusAilment()
	{
		// Remaining turns are packed into a 20-slot array at fixed slots. Where several statuses
		// share a slot, the else-if chain picks which baseData entry is read. For example,
		// POISON_FIELD, alone or with POISON_STOCK, reads baseData[24], and POISON_STOCK alone
		// reads baseData[25]; both go into slot 7.
		int[] datas = new int[20];
		int total = 0;
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_FIELD) &&
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_STOCK))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[24].turnleft;
			
			datas[7] = total;
		}
		else if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_FIELD))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[24].turnleft;
			
			datas[7] = total;
		}
		else if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.POISON_STOCK))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[25].turnleft;
			
			datas[7] = total;
		}
		
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.SLOW))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[26].turnleft;
			
			datas[13] = total;
		}
		
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.CARD_TEXTURE_ROMA))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[36].turnleft;
			
			datas[15] = total;
		}
		
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.STUN_PLAYER))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[146].turnleft;
			
			datas[11] = total;
		}
		
		
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.SEAL_FIELD_LINE) &&
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.SEAL_CHARACTER) &&
			SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.SEAL_BOOSTCARD))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[12].turnleft;
			
			datas[12] = total;
		}
		else if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.SEAL_FIELD_LINE))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[12].turnleft;
			
			datas[12] = total;
		}
		else if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.SEAL_CHARACTER))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[13].turnleft;
			
			datas[12] = total;
		}
		else if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.SEAL_BOOSTCARD))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[14].turnleft;
			
			datas[12] = total;
		}
		
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.FIELD_DARKNESS_CARD))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[7].turnleft;
			
			datas[14] = total;
		}
		
		if (SingletonMonoBehaviour<PlayerStatusAilement>.Instance.IsAilement(PlayerStatusAilement.STATUS.CARD_PETRIFY))
		{
			total = SingletonMonoBehaviour<PlayerStatusAilement>.Instance.baseData[34].turnleft;
			
			datas[10] = total;
		}
		
		// Sent through this client's own player-info object; unset slots stay 0.
		GetMyPlyaerInfo(UserId).SendStatusAilmentUpdate(datas, UserId);
	}

	public bool CheckRpcRead()
	{
		bool ret = false;
		bool checkRead = false;
		
		// Polled once per frame by the caller. It returns true when every listed player has
		// reported read or is auto, or on timeout. When not connected it returns true at once.
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
		{
		SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OnDisp();
		int cond = 0;
		for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
		{
			if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_Read ||
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_IsAuto)
			{
				cond++;
			}
		}	
		
		// Past 5 s of waiting this client sends its own read flag once; past 10 s with that flag
		// sent, the wait is released whoever is missing. For example, a poll at 5.02 s sends the
		// flag and a poll at 10.01 s releases.
		if( m_WatiTime > 5  && !m_IsRead)
		{
			GetMyPlyaerInfo(UserId).SendParam_Read(true);
			m_IsRead = true;
			
		}else if( m_WatiTime > 10  && m_IsRead)
		{
			checkRead = true;
		}
		m_WatiTime += Time.deltaTime;
		LHDebug.Log("######## m_WatiTime :: " + m_WatiTime);
		if(cond >= SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count)
		{
			checkRead = true;
		}

		if(checkRead)
		{
			// On release every player's read flag and both timers are reset for the next wait.
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_Read = false;
			}
			ret = true;
			m_WatiTime = 0;
			m_IsRead = false;
			SingletonMonoBehaviour<InGameManager>.Instance.m_OtherPlayerWaitSprite.OffDisp();
			LHDebug.Log("######## CheckRpcRead Fin");
		}
		}else
		{
			ret = true;
		}
		return ret;
	}

	#region Target
	public void CreateTargetEnemyObject()
	{
		// Creates one hidden cursor for each player other than this one. The sprite uses the
		// player id padded to two digits; for example, id 2 gives "UI_MultiPlay_TargetCursor_02".
		for (int i = 0; i < GetPlayerInfo().Count; i++)
		{
			if(GetPlayerInfo()[i].m_UserId == UserId) continue;	// 自分のプレイヤーは生成しない
			
			int id = GetPlayerInfo()[i].m_PlayerId;
			MultiEnemyTargetObject target = (MultiEnemyTargetObject)Instantiate(m_MultiOtherPlayerTargetPrfab);
			NGUITools.MoveChild(findMultiObjectParent(), target.gameObject);
			
			string icon = string.Format("UI_MultiPlay_TargetCursor_{0:00}", id);
			target.m_Sprite.nextSprite = ResourceManager.LoadSprite(icon);
			target.ID = id;
			target.gameObject.SetActive(false);
			m_MultiOtherPlayerTargets.Add(target);
		}
	}
	
	[RPC]
	private void RPCSendSelectTargetEnemy(string userId, int index)
	{
		// The cursor is found by the sender's player id. This client has no cursor of its own, so
		// its own broadcast returns early.
		int id = GetMyPlyaerInfo(userId).m_PlayerId;
		
		MultiEnemyTargetObject target = m_MultiOtherPlayerTargets.Find(x => x.ID == id);
		if (target == null)return;
		// Index -1 hides the cursor. Otherwise it is placed over the enemy with that index, offset
		// by x = id*40 - 100 and y 150; for example, id 1 gives -60 and id 4 gives 60. With no
		// matching enemy the cursor keeps its previous state.
		if (index == -1)
		{
			
			target.gameObject.SetActive(false);
			return;
		}
		
		foreach (var e in SingletonMonoBehaviour<StageManager>.Instance.CurEnemyDatas)
		{
			if (e != null && e.index == index)
			{//対象のenemyが存在すればそこに座標を移動
				Vector3 adj = new Vector3((id * 40) - 100, 150, 0);
				target.gameObject.SetActive(true);
				target.transform.localPosition = e.obj.gameObject.transform.localPosition + adj;
				break;
			}
		}
	}
	
	/// <summary>
	/// 他のプレイヤーがターゲットを何かしたときに、対象のキャラクターを外部に送信
	/// </summary>
	/// <param name="userId">選べる状態の自分の型のUserId</param>
	/// <param name="index">ターゲット対象のEnemyのindex</param>
	public void SendSelectTargetEnemy(string userId, int index)
	{
		// The target index goes to the player-info object first, so it is recorded even when the
		// RPC cannot be sent.
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).SendParam_TargetEnemyIndex(index);
		
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		
		m_PhotonView.RPC("RPCSendSelectTargetEnemy", PhotonTargets.All,userId,index);
	}
	#endregion
	
	#endregion
	
	#region マッチング
	/// <summary>
	/// 現在作られているルームリストを取得
	/// </summary>
	/// <returns></returns>
	public RoomInfo[] GetRoomList()
	{
		RoomInfo[] ret = PhotonNetwork.GetRoomList();
		
		return ret;
	}
	
	public List<RoomInfo> GetMatchingRoomList(string aId, string bId)
	{
		// Rooms whose ALID is "-1" are skipped. The others are kept only when both ALID and BLID
		// equal the given ids exactly.
		var roomList = GetRoomList();
		var list = new List<RoomInfo>();
		LHDebug.Log("####### GetMatchingRoomList[0] " + roomList.Length);
		for(int i=0;i<roomList.Length;i++)
		{
			LHDebug.Log("######## infos  "+roomList[i].customProperties.ToStringFull()+" i "+i);
			
			LHDebug.Log("####### GetMatchingRoomList[1] " + i);
			if((string)roomList[i].customProperties["ALID"] != "-1" )
			{
				LHDebug.Log("####### GetMatchingRoomList[2] " + i);
				if( (string)roomList[i].customProperties["ALID"] == aId && (string)roomList[i].customProperties["BLID"] == bId )
				{
					
					LHDebug.Log("####### GetMatchingRoomList[3] " + i +" HN " );
					list.Add(roomList[i]);
				}
			}
		}
		return list;
	}
	#endregion
	
#region カスタムプロパティ
	/// <summary>
	/// カスタムプロパティを取得
	/// </summary>
	/// <returns></returns>
	public string GetCustomProperties(string val)
	{
		// Needs a joined room and reads the value as a string.
		return (string)PhotonNetwork.room.customProperties[val];
	}
	
	/// <summary>
	/// カスタムプロパティ値をセット
	/// </summary>
	/// <param name="key"></param>
	/// <param name="val"></param>
	public void SetCustomProperties(string key ,string val)
	{
		
		// Only the master, and only while in a room, can change a property, and only for a key
		// that already exists; a missing key is only logged. The room's current property table is
		// edited and sent back as a whole.
		if (IsMaster ())
		{
			if (PhotonNetwork.room != null)
			{
				ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
				hash = PhotonNetwork.room.customProperties;
				if (hash.ContainsKey(key)) 		//　キーが存在するか確認する
				{
					hash[key] = val;				//　値を格納する
					PhotonNetwork.room.SetCustomProperties(hash);
					LHDebug.Log("######## ContainsKey        key"+key + " val " + val);
				}else
				{
					LHDebug.Log("######## ContainsKey null   key"+key + " val " + val);
				}
			}
		}
	}
	
	/// <summary>
	/// マッチングルームリストにデータを送信する
	/// </summary>
	public void SetMatchingRoomListCustomProperties()
	{
		// Only the master publishes its host name, first card's master id, momonga id, master
		// version and client version. Each key must already exist in the room properties to be
		// written.
		if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster() )
		{
		int deckId = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		CommonDataManager.cls_OneCardData data = new CommonDataManager.cls_OneCardData();
		
		string cardId = SingletonMonoBehaviour<CommonDataManager>.Instance.GetUseNo_5cards(
																	deckId, 
																	0);

			data = SingletonMonoBehaviour<CommonDataManager>.Instance.GetCardData_Use(cardId);
			
		int m_Idmomonga = SingletonMonoBehaviour<CommonDataManager>.Instance.m_AllItemData.M_DeckList[deckId].m_selectMomongaID;
		CommonDataManager.cls_Data_Momonga murimuri = SingletonMonoBehaviour<CommonDataManager>.Instance.GetMomongaData(m_Idmomonga);
			
	    
		int id = data.m_CardMaster_ID;
			int lId = murimuri.M_MomongaId;
			
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetCustomProperties("HN",SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_UserName);
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetCustomProperties("LID",id.ToString());
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetCustomProperties("MID",lId.ToString());
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetCustomProperties("MV",SingletonMonoBehaviour<AssetBundleManager>.Instance.MasterVersion);
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetCustomProperties("CV",SingletonMonoBehaviour<NetworkManager>.Instance.Config.ClientVersion);
		}
	}
	#endregion

	#region 接続エラー通知
	public IEnumerator MultiConnectErrorWait(System.Action endEvent)
	{
		bool end = false;
		bool ok = true;
		MultiplayNetwork connect = new MultiplayNetwork();
		
		
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0.0f);
		
		
		end = false;
		// endEvent runs only when the server accepts the error report. A failed report ends the
		// coroutine without calling it.
		connect.StartNwCmdMultiplayError((NetworkManager.Result result) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			end = true;
			if(result.Error == NetworkError.NoError)
			{
				LHDebug.Log("############### StartNwCmdMultiplayError");
			}else{
				
				ok = false;
				LHDebug.Log("############### StartNwCmdMultiplaylobbyLobby  result.Error " + result.Error);
			}
		});
		
		while(!end)
		{
			yield return 0;
		}
		
		if(ok)
		{
			endEvent();
		}
	}
	#endregion
	
	public void TimeDeleteObjectAdd(GameObject obj)
	{
		// Registered popups are destroyed by TimeDeleteObjectClear.
		m_TimeDeleteObject.Add(obj);
	}
	
	public void TimeDeleteObjectClear()
	{
		// Skips entries already destroyed, then empties the list.
		for (int i = 0; i < m_TimeDeleteObject.Count; i++)
		{
			if (m_TimeDeleteObject[i] != null)
			{
				Destroy(m_TimeDeleteObject[i]);
			}
		}
		m_TimeDeleteObject.Clear();
	}
	#region Help
	/// <summary>
	/// 切断プレイヤーリストをクリア
	/// </summary>
	public void DisconnectionPlayersClear()
	{
		m_IsDisconnectionPlayers.Clear();
	}
	#region クリア、オーバー単独フラグ
	public int GetClearOrOverSingleFlag()
	{
		// クリア、オーバー単独フラグ
			int tmpClearOrOverSingleFlag = 0;
		// Passed to every clear and fail server command: 1 after a disconnection, 0 in normal
		// play.
		if (m_IsDisconnectionState >= 1)
			{
			tmpClearOrOverSingleFlag = 1;
		}
		else
			{
			tmpClearOrOverSingleFlag = 0;
		}
		return tmpClearOrOverSingleFlag;
	}
	#endregion
	#endregion
	
	#region 非公開ルーム管理
	public void SetRoomPrivate(bool flag)
	{
		// Private means hidden from the room list. The flag is kept even when there is no room
		// yet.
		m_IsCreateRoomVisible = !flag;
		if ( PhotonNetwork.room != null )
		{
			PhotonNetwork.room.visible = !flag;
		}
	}
	#endregion
	
	[RPC]
	private void RPCSendPlayerCustomPropUpdate()
	{
		// Releases the second stage of PlayerCustomPropertiesUpDateWait on every client.
		m_IsPlayerCustomPropUpdate = true;
	}
	
	public void SendPlayerCustomPropUpdate()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendPlayerCustomPropUpdate", PhotonTargets.All);
	}

	[RPC]
	private void RPCSendPlayerCustomPropUpdateCount()
	{
		// Each client's report raises the count on every client, but only the master compares it
		// with the player count.
		m_PlayerCustomPropUpdateCount++;
	}
	public void SendPlayerCustomPropUpdateCount()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendPlayerCustomPropUpdateCount", PhotonTargets.All);
	}



	/// <summary>
	/// 順番の確定者が決まった時
	/// 最終確定者がマスターに送る それを受け取りマスターが順番を確定し送る
	/// </summary>
	[RPC]
	private void RPCSendSelectOrderConfirmation(string userId , int selectId)
	{
		// Only the master checks. If no player holds selectId yet, the requester gets it and is
		// sent the decision. If the slot is taken, nothing is sent back.
		if(IsMaster())
		{
			bool ret = true;
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
				if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_PlayerId == selectId)
				{
					ret = false;
				}
			}
			
			if(ret)
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerInfo(userId).m_PlayerId = selectId;
			
				SendSelectOrderDecision(userId,selectId);
			}
		}
	}
	
	public void SendSelectOrderConfirmation(string userId , int selectId)
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendSelectOrderConfirmation", PhotonTargets.All, userId , selectId );
	}
	
	
	[RPC]
	private void RPCSendSelectOrderDecision(string userId , int selectId )
	{
		// Only the named user's order window applies the decision.
		if( UserId == userId )
		{
			m_SelectWindow.SelectOrderDecision(userId,selectId);
		}
	}
	
	private void SendSelectOrderDecision(string userId , int selectId )
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()) return;
		m_PhotonView.RPC("RPCSendSelectOrderDecision", PhotonTargets.All, userId , selectId  );
	}

	[RPC]
	private void RPCSendHostPlayerHp(int hp,bool isAlive)
	{
		
	}
	
	public void SendHostPlayerHp(int hp,bool isAlive)
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected()){ return; }
		m_PhotonView.RPC("RPCSendHostPlayerHp", PhotonTargets.All , hp,isAlive );
	}

	public IEnumerator WaitFunc(float time,Action endEvent)
	{
		// Calls endEvent once after the given number of seconds.
		yield return new WaitForSeconds(time);
		endEvent();
	}

  public void PlayerEnterRoomWarning(InGameNetWorkConnect.RoomErrorIndex error, ShopResultPopupWindow.PushActBtnDel del = null)
	{

			// 各分岐
		string title_text = "!ルームに入室できません!";
		string main_text = string.Empty;
			// Only RoomMax and RoomNameMismatch get body text; any other error shows the title
			// with an empty body.
			if (error == InGameNetWorkConnect.RoomErrorIndex.RoomMax)
			{
			main_text += "ルームが満室のため\n";
			main_text += "入室できませんでした\n";
			}
			else if (error == InGameNetWorkConnect.RoomErrorIndex.RoomNameMismatch)
			{
			main_text += "ルームが存在しないため\n";
			main_text += "入室できませんでした\n";
			}

		
		GameObject obj = NGUITools.AddChild(findWindowParent(), m_CommonWinPrefs) as GameObject;
		ShopResultPopupWindow resultWindow = obj.GetComponent<ShopResultPopupWindow>();
		
		resultWindow.Depth = 10010;
		resultWindow.showWindow(title_text,
		                              main_text,
			string.Empty, true);	
		resultWindow.setActBtnDel(del);
	}
	
	/// <summary>
	/// 自プレイヤーがHPが0になっていて自動で操作している人に攻撃されたら回復させる
	/// </summary>
	public void LeaderSkillReovery()
	{
		// When this client has taken an attack, it sums base_skillPower times the first additive
		// value for each player whose first card's multiLeaderSkillId is 223, and applies the
		// floored sum as a PlayerDamage recovery.
		float val = 0;
		int logic = 0;
		if (m_ReceivedAttack)
		{
			for (int i = 0; i < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; i++)
			{
       logic = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[0].CharaParam.multiLeaderSkillId;
       if (logic == 223)
       {
         LeaderSkillMaster.AdditiveAction_Category[] category = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[0].LeaderSkillParam.GetAdditiveActionCategoryArray();
         LeaderSkillMaster.AdditiveAction_Condition[] condition = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[0].LeaderSkillParam.GetAdditiveActionConditionArray();
         float[] dispVal = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[0].LeaderSkillParam.GetValue_AdditiveActionArray(false);
         val += SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[i].m_CardDatas[0].base_skillPower * dispVal[0];
       }
			}
			SingletonMonoBehaviour<DeckData>.Instance.UpdateValueRecoveryLeaderSkill(DeckData.RecoveryType.PlayerDamage, Mathf.FloorToInt(val));
		}

		// attackSet is true when any card of any player is attacking. Each player whose first
		// card's id is 233, 234 or 235 then adds its share to val, and the running total is
		// applied each time. For example, shares of 10 and 20 give updates of 10 and then 30. Any
		// amount from the part above is included as well.
		for (int j = 0; j < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; j++)
		{
			bool attackSet = false;
			for (int k = 0; k < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo().Count; k++)
			{
				for (int m = 0; m < SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[k].m_CardDatas.Length; m++)
				{
					if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[k].m_CardDatas[m].IsAttack)
					{
						attackSet = true;
					}
				}
			}
			if (attackSet)
			{
				logic = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[j].m_CardDatas[0].CharaParam.multiLeaderSkillId;
				if (logic == 233 ||
				    logic == 234 ||
				    logic == 235)
				{
					LeaderSkillMaster.AdditiveAction_Category[] category = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[j].m_CardDatas[0].LeaderSkillParam.GetAdditiveActionCategoryArray();
					LeaderSkillMaster.AdditiveAction_Condition[] condition = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[j].m_CardDatas[0].LeaderSkillParam.GetAdditiveActionConditionArray();
					float[] dispVal = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[j].m_CardDatas[0].LeaderSkillParam.GetValue_AdditiveActionArray(false);
					val += SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetPlayerInfo()[j].m_CardDatas[0].base_skillPower * dispVal[0];

					SingletonMonoBehaviour<DeckData>.Instance.UpdateValueRecoveryLeaderSkill(DeckData.RecoveryType.EnemyDamage, Mathf.FloorToInt(val));
				}
			}
		}

		// Any positive total starts the automatic HP recovery. The received-attack flag is always
		// cleared.
		if (val > 0)
		{
			InGameManager.Instance.PlayerHPRecoveryAuto();
		}

		m_ReceivedAttack = false;
	}

	private void setEventAreaNewDisable()
	{
		// If any event stage in the selected area still has _06 == 1, the method returns.
		// Otherwise _02 of the matching area entry is set to 0.
		NwDataMultiStageInfo[] nwDataMulti = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA;
		
		for (int i = 0; i < nwDataMulti.Length; i++)
		{
			if (nwDataMulti[i]._01 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea)
			{
				if( nwDataMulti[i]._06 == 1 )// New表示が残っている
				{
					return ;
				}
			}
		}
		
		//newの無いエリアなので off
		NwDataMultiAreaInfo[] nw = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventArea_DATA;
		for (int i = 0; i < nw.Length; i++ )
		{
			if (nw[i]._00 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea ) 
			{
				nw[i]._02 = 0;
			}
		}
	}

	private NwDataMultiStageInfo getSelectEventStageData()
	{
		// The event stage array is copied into a list and searched by _00 against the selected
		// stage master id. Null is returned when there is no match.
		List<NwDataMultiStageInfo> stageList = new List<NwDataMultiStageInfo>(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA);
		NwDataMultiStageInfo stageData = stageList.Find((n) => n._00 == SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId);
		
		return stageData;
	}
	#region Debug
	
	private void OnGUI()
	{
	}
	#region Network Callbacks
	private void OnConnectedToPhoton()
	{
		Debug.Log("OnConnectedToPhoton.");
	}

	private void OnJoinedLobby()
	{
			// Entering Lobby makes Update refresh the user id and Photon player name every frame.
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkSceneState = InGameNetWorkManager.SceneState.Lobby;

		
		
		Debug.Log("We joined the lobby.");
	}

	private void OnPhotonMaxCccuReached()
	{

		Debug.Log("OnPhotonMaxCccuReached.");
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}
	
	/// <summary>
	/// ルームリストアップデートのブロードキャスト
	/// </summary>
	private void OnReceivedRoomListUpdate()
	{
		// Only logs the rooms; empty or null lists are ignored.
		var infos = PhotonNetwork.GetRoomList();
		
		if( infos == null || infos.Length == 0 ) return;
		
		#region デバックログ
		for (int i = 0; i < infos.Length; i++)
		{
			LHDebug.Log("#!#!#!#!#!#!# roomInfo "+infos[i].ToStringFull());
		}
		#endregion
	}

	private void OnPhotonCustomRoomPropertiesChanged()
	{
		Debug.Log("OnPhotonCustomRoomPropertiesChanged.");
	}

	private void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		Debug.Log("OnMasterClientSwitched. newMasterClient : " + newMasterClient);
	}

	private void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		Debug.Log("OnPhotonInstantiate. info : " + info);
	}

	private void OnDisconnectedFromPhoton()
	{
		Debug.Log("Disconnected from Photon.");
	}

	private void OnConnectionFail(DisconnectCause cause)
	{
		// The cause is recorded and the client disconnects. Unless the connect-failure callback
		// already fired, the battle host enters the auto-play disconnection state and a battle
		// guest sees a warning before returning to the lobby. Outside battle m_IsBattle is false,
		// so the warning uses isRoom false, which sets state 3 and uses the battle window prefab.
		m_DisconnectCause = cause;
		m_OnConnectionFail = true;
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.Disconnect();
		
		
		if(!m_OnFailedToConnectToPhoton)
		{
			
			
			if (m_IsBattle)
			{
				if (GetMyPlyaerInfo(UserId).m_IsHost)
				{
					AutoPlayDisconnectionSet();
				}
				else
				{//５	ルームにいないとき　アプリ中断エラーの通知
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutWarning(false , true , m_DisconnectCause , () => {
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LobbyStartFunc(m_IsBattle);
					});
				}
			}
			else
			{
					//４	ルームにいるとき　アプリ中断エラーの通知
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutWarning(m_IsBattle , true , m_DisconnectCause , () => {
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LobbyStartFunc(m_IsBattle);
					});
			}
		}
		
		Debug.Log("OnConnectionFail. cause : " + cause);
	}

	/// <summary>
	/// サーバが起ち上がっていない状態でゲーム起動した時など
	/// </summary>
	/// <param name="parameters"></param>
	private void OnFailedToConnectToPhoton(object parameters)
	{
		// The parameter is cast to int and then to DisconnectCause. The error is reported to the
		// server first, and the branching in endEvent runs only if that report succeeds and no
		// connection-fail callback has fired.
		m_DisconnectCause = (DisconnectCause)(int)parameters;
		m_OnFailedToConnectToPhoton = true;
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.Disconnect();
		Action endEvent = () => 
		{
			if(!m_OnConnectionFail)
			{
				// In a room, m_MultiErrorFlag 1 makes the warning a "leaving" notice that returns
				// to the lobby. Any other value shows the retry notice and stays.
				bool quest = (m_MultiErrorFlag == 1) ? true : false;
			
				if (m_IsBattle)
				{
					if (GetMyPlyaerInfo(UserId).m_IsHost)
					{
						AutoPlayDisconnectionSet();
					}
					else
					{//５	ルームにいないとき　アプリ中断エラーの通知
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutWarning(false , true , m_DisconnectCause , () => {
							SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LobbyStartFunc(m_IsBattle);
						});
					}
				}
				else
				{
						//４	ルームにいるとき　アプリ中断エラーの通知
						SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutWarning(true , quest , m_DisconnectCause , () => {
							if(quest)
							{
								SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LobbyStartFunc(m_IsBattle);
							}
						});
				}
			}
		};
		StartCoroutine(MultiConnectErrorWait(endEvent));
		
		Debug.Log("OnFailedToConnectToPhoton. StatusCode: " + parameters);
	}
	#endregion
	#endregion
}
