/*
 * Runs the room side of multiplayer over Photon. A startup coroutine waits for the
 * InGameNetWorkManager singleton, then connects and prepares it, and Update polls each frame
 * whether the client is connected and inside a room. Public methods create, join, join at random
 * or leave a room. Photon's callbacks answer them by filling RoomError, RoomConnectFailed and
 * RoomJoionCheck, which outside code reads. On joining, and whenever players arrive or leave, it
 * rebuilds and rebroadcasts player, character and host data through the manager, then resorts the
 * player order.
 */
using UnityEngine;
using System;

using System.Collections;
using System.Collections.Generic;

public class InGameNetWorkConnect : Photon.MonoBehaviour {

	/// <summary>
	/// Last join outcome: RoomOk on success, RoomMax or RoomNameMismatch from
	/// OnPhotonJoinRoomFailed, and back to None when leaving or after OnLeftRoom.
	/// </summary>
	RoomErrorIndex m_RoomError = RoomErrorIndex.None;
	public RoomErrorIndex RoomError{ 
		get{ return m_RoomError;}
		set{ m_RoomError = value;}
	}

	/// <summary>
	/// Holds the boolean returned by PhotonNetwork.JoinRoom or JoinRandomRoom when the request is
	/// made, not the later server answer; LeaveRoom resets it to false.
	/// </summary>
	bool m_RoomConnectFailed = false;
	public bool RoomConnectFailed{ 
		get{ return m_RoomConnectFailed;}
		set{ m_RoomConnectFailed = value;}
	}

    /// <summary>
    /// Both OnJoinedRoom and OnPhotonJoinRoomFailed set this to true, so it becomes true once a
    /// join attempt has an answer either way; only LeaveRoom clears it.
    /// </summary>
    bool m_RoomJoionCheck = false;
    public bool RoomJoionCheck
    {
        get { return m_RoomJoionCheck; }
        set { m_RoomJoionCheck = value; }
    }

    /// <summary>
    /// RoomUpDate refreshes this from PhotonNetwork.room every frame while in a room; after
    /// leaving, it keeps the last name.
    /// </summary>
    public string m_RoomName;
	
    void Awake(){
    }
	void Start(){
	
		StartCoroutine (StartedInit());
	}

	/// <summary>
	/// Yields one frame at a time until the manager singleton exists, since Start may run before it
	/// is created; everything after the loop then runs once.
	/// </summary>
	IEnumerator StartedInit()
	{
		bool isEnd = false;
		while(isEnd == false)
		{
			if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null ){
				isEnd = true;
			}
			yield return null;
		}

		// ConnectPhoton runs first; if ConnectType is still None afterwards it defaults to Create,
		// so this scene creates a room unless something chose a type beforehand.
		SingletonMonoBehaviour<InGameNetWorkManager> .Instance.ConnectPhoton();

		if( InGameNetWorkManager.Instance.ConnectType_ == InGameNetWorkManager.ConnectType.None){

			InGameNetWorkManager.Instance.ConnectType_ = InGameNetWorkManager.ConnectType.Create;
		}
        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetMarkPanel();
        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetConnect();
        //デッキ切り替え作成 
        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.DeckChangeCreate();
        // IsMultiConnect is set last, after the mark panel, the connection and deck switching are
        // prepared.
        SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMultiConnect = true;
    }

    /// <summary>
    /// Per-frame dispatch: connected and in a room goes to RoomUpDate, connected but in no room
    /// goes to LobbyUpDate, and not connected goes to Disconnected.
    /// </summary>
    void Update()
    {
        if (PhotonNetwork.connected)
        {

            if (PhotonNetwork.room != null)
            {
                RoomUpDate();
            }
            else
            {
                LobbyUpDate();
            }

        }
        else
        {
            Disconnected();
        }
    }
    
    void LobbyUpDate(){

        // ネットワークに接続できた場合
        if (InGameNetWorkManager.Instance.IsConnected ()) {
		
			if( InGameNetWorkManager.Instance.ConnectType_ == InGameNetWorkManager.ConnectType.None){
			}
			else
			{
			
			}
			
		}
		else
		{
		}
	}

	void RoomUpDate(){
        // ルーム名の取得
        m_RoomName = PhotonNetwork.room.name;
    }
	
    void Disconnected()
    {
    }

	/// <summary>
	/// Returns false only when a listed room has the given name and its CV or MV property differs
	/// from this client's client version or master version. A name that is not in the list returns
	/// true. Example: room A listed with a matching CV but a different MV gives false, while asking
	/// about B when only A is listed gives true.
	/// </summary>
	public bool RoomVersionCheck(string roomName){

		bool flg = true;
		
		RoomInfo[] rooms = InGameNetWorkManager.Instance.GetRoomList ();
		// The loop does not stop at the first match, so any room with that name whose versions
		// differ makes the result false.
		for (int i = 0, max = rooms.Length; i < max; ++i)
		{
			if( rooms[i].name == roomName) 
			{
				if((string)rooms[i].customProperties["CV"] != NetworkManager.Instance.Config.ClientVersion ||
				   (string)rooms[i].customProperties["MV"] != AssetBundleManager.Instance.MasterVersion)
				{
					flg = false;
				}
			}
		}
		
		return flg;
		
		
	}
	public void CreateRoom(){

		// Builds a room of at most four players, open for joining, with its visibility taken from
		// the manager.
		RoomOptions roomOptions = new RoomOptions();
		roomOptions.maxPlayers = 4;
		roomOptions.isOpen = true;
        roomOptions.isVisible = InGameNetWorkManager.Instance.IsCreateRoomVisible;

        #region●● フィルターするから。注意 
        // フィルタでしか使われない変数以外(VLEVとか)は設定すると編集不可になるので注意 
        // フィルタでしか使われない変数
        string[] strA = new string[]{"BS","ALID","BLID","LID","MID","QID","HN","MV","CV" };
        // These nine keys are the properties exposed in the lobby room list, where other clients
        // can read them; RoomVersionCheck, for example, reads CV and MV from the listed rooms.
        roomOptions.customRoomPropertiesForLobby = strA;
        #endregion
        // Hashtable.Add throws on a repeated key, so each property below must be added exactly
        // once.
        roomOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
		// The leader card comes from slot 0 of the selected deck and the momonga from that deck's
		// chosen ID; their master IDs and the selected stage ID are stored below as strings in
		// LID, MID and QID.
		int deckNo = CommonDataManager.Instance.M_SelectDeck;

		//リーダー
		CommonDataManager.cls_OneCardData oneCard = new CommonDataManager.cls_OneCardData();
		{
			//リーダーの使用ナンバーを取得
			string str_UseNo = CommonDataManager.Instance.GetUseNo_5cards(deckNo,0);
			oneCard =  CommonDataManager.Instance.GetCardData_Use(str_UseNo);
		}
		//モモンガ
		int momongaUseNo = CommonDataManager.Instance.m_AllItemData.M_DeckList[deckNo].m_selectMomongaID;
		CommonDataManager.cls_Data_Momonga momongaData = CommonDataManager.Instance.GetMomongaData(momongaUseNo);

        string str;
		int leaderId;
		int momongaId;
		int questId;
		
		str = "idle";
		leaderId = oneCard.m_CardMaster_ID;
		momongaId = momongaData.M_MomongaId;
		questId = CommonDataManager.Instance.m_StageData.m_SelectStageMasterId;
		
		
		
		roomOptions.customRoomProperties.Add("BS", str);//ルームのバトル状態の初期化 
		// ALID is stored as a string, while BLID is stored as the manager field itself.
		roomOptions.customRoomProperties.Add("ALID", InGameNetWorkManager.Instance.m_LobbyId_A.ToString() );
		roomOptions.customRoomProperties.Add("BLID", InGameNetWorkManager.Instance.m_LobbyId_B);
		roomOptions.customRoomProperties.Add("HN", CommonDataManager.Instance.m_UserData.m_UserName);
		//フィルタでしか使わないやつ 
		roomOptions.customRoomProperties.Add("LID", leaderId.ToString());
		roomOptions.customRoomProperties.Add("MID", momongaId.ToString());
		roomOptions.customRoomProperties.Add("QID", questId.ToString());
		// MV and CV record this client's versions, which RoomVersionCheck on a joining client
		// compares with its own.
		roomOptions.customRoomProperties.Add("MV", AssetBundleManager.Instance.MasterVersion);
		roomOptions.customRoomProperties.Add("CV", NetworkManager.Instance.Config.ClientVersion);
		
		// The scene state switches to Room as soon as the request is sent, without waiting for
		// OnCreatedRoom or OnPhotonCreateRoomFailed.
		PhotonNetwork.CreateRoom (InGameNetWorkManager.Instance.RoomName, roomOptions, TypedLobby.Default);
		InGameNetWorkManager.Instance.NetWorkSceneState = InGameNetWorkManager.SceneState.Room;
	}
	/// <summary>
	/// Does nothing when not in a room; otherwise it asks the manager to leave and returns the
	/// three result fields to their defaults for the next join.
	/// </summary>
	public void LeaveRoom() {
		
		// ルームにいた場合
		if (PhotonNetwork.room != null) {
			
			InGameNetWorkManager.Instance.LeaveRoom();
			m_RoomError = RoomErrorIndex.None;
			m_RoomConnectFailed = false;
            m_RoomJoionCheck = false;
        }
	}
    /// <summary>
    /// Checks the target room's versions first and returns without a message on a mismatch, leaving
    /// RoomError and the flags unchanged. Otherwise it sends the join and marks RoomOk when
    /// PhotonNetwork.JoinRoom returns true; the final answer arrives later in OnJoinedRoom or
    /// OnPhotonJoinRoomFailed.
    /// </summary>
    public void JoinRoom()
    {
        // バージョンが一致するか
        if (!RoomVersionCheck(InGameNetWorkManager.Instance.RoomName))
        {
            return;
        }

        // 一致したらルームに入室する
        m_RoomConnectFailed = PhotonNetwork.JoinRoom(InGameNetWorkManager.Instance.RoomName);
        if (m_RoomConnectFailed)
        {
            RoomError = RoomErrorIndex.RoomOk;
        }
        Debug.Log("m_RoomConnectFailed " + m_RoomConnectFailed);
    }

    /// <summary>
    /// With an empty room list no request is sent and only a log is written; otherwise the return
    /// value of JoinRandomRoom is stored.
    /// </summary>
    public void JoinRandomRoom(){
		
		// ルームが存在しない場合
		if (PhotonNetwork.GetRoomList().Length == 0) {
			LHDebug.Log("Can not JoinRoom"); 
		}
		// ルームが存在した場合
		else {

			m_RoomConnectFailed = PhotonNetwork.JoinRandomRoom();
		}
	}
	// Photonで定義されており、画面イベントなど特殊な処理以外は中身を記載しない。

	// 認証サーバで認証できなかった時（IDやPasswordが間違ってた時など）に呼び出されます。
	void OnCustomAuthenticationFailed(string error)
	{
		Debug.Log("OnCustomAuthenticationFailed. error : " + error);
	}
	
	// ルームを作成したときに呼びだされます。

	void OnCreatedRoom()
	{
		Debug.Log("We have created a room.");
		
	}


	
	// ロビーを退出した時に呼出されます。
	void OnLeftLobby()
	{
		Debug.Log("We left the lobby.");
		
	}

	
	// ルーム一覧が更新された時に呼ばれます

	void OnReceivedRoomListUpdate () {

		Debug.Log("We received a room list update, total rooms now: " + PhotonNetwork.GetRoomList().Length);
	}
	// ロビーでルーム一覧を取得した時に呼ばれます。

	void OnReceivedRoomList () {

		Debug.Log("We received a new room list, total rooms: " + PhotonNetwork.GetRoomList().Length);
	}




	void OnUpdatedFriendList()
	{
		Debug.Log("OnUpdatedFriendList.");
	}




	//ルームを作成に失敗した時に呼び出されます。

	void OnPhotonCreateRoomFailed()
	{
		Debug.Log("A CreateRoom call failed, most likely the room name is already in use.");
		
	}


	void OnPhotonSerializeView(PhotonStream stream,PhotonMessageInfo info){
		if( stream.isWriting ){
		}
		else{
		}
	}


	// ルームに入室成功した時に呼ばれます。自身も同じゲーム内の他プレイヤー全員にも呼ばれます。
	void OnJoinedRoom()
	{
		// The player name is set here, before SetParam_All and SendParam_All below, which read
		// PhotonNetwork.playerName.
		PhotonNetwork.playerName = CommonDataManager.Instance.m_UserData.m_UserName;
		InGameNetWorkManager.Instance.UserId = CommonDataManager.Instance.m_UserID;
		// The scene state is set to Room on the joining side too, as CreateRoom does on the
		// creating side.
		InGameNetWorkManager.Instance.NetWorkSceneState = InGameNetWorkManager.SceneState.Room;

        RoomError = RoomErrorIndex.RoomOk;


        // ルームに突入時にプレイヤーのプロパティを変更 
        ExitGames.Client.Photon.Hashtable PlayerProp = new ExitGames.Client.Photon.Hashtable() { 
		  { "GS", InGameNetWorkManager.GameState.Room }
		};
        // GS is set to Room on this player's custom properties before any player info is built and
        // sent. Player info is then created, filled locally with SetParam_All and broadcast with
        // SendParam_All, using the same arguments for both.
        PhotonNetwork.player.SetCustomProperties(PlayerProp);

        #region ●●情報の作成や送信  
        //プレイヤーの情報の作成 
        InGameNetWorkManager.Instance.CreatePlyaerInfo();

		//プレイヤー情報の設定 
		InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameNetWorkManager.Instance.UserId)
            .SetParam_All(InGameNetWorkManager.Instance.UserId, InGameNetWorkManager.Instance.PlayerId, PhotonNetwork.playerName
                , PhotonNetwork.player.ID,  InGameNetWorkManager.Instance.CheckDeckCardType());
		
		//プレイヤー情報の送信
		InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameNetWorkManager.Instance.UserId)
            .SendParam_All(InGameNetWorkManager.Instance.UserId, InGameNetWorkManager.Instance.PlayerId, PhotonNetwork.playerName
                , PhotonNetwork.player.ID, InGameNetWorkManager.Instance.CheckDeckCardType());

		
		// 未選択の部屋番号を取得 
        InGameNetWorkManager.Instance.NoSelectOrderSort();

		//プレイヤー情報の送信
		InGameNetWorkManager.Instance.SendPlyaerInfoSort ();
		
		//部屋の人数を取得 
		InGameNetWorkManager.Instance.m_RoomCount = InGameNetWorkManager.Instance.RoomPlayerNum();


        //プレイヤーの表示用情報の作成 
        InGameNetWorkManager.Instance.CreatePlyaerColumn ();

        //プレイヤーキャラクタ情報のモンスターの初期化 
        StartCoroutine( InGameNetWorkManager.Instance.WaitFunc(3.0f, () => {

            // This runs inside a three-second WaitFunc delay, so the Photon ID send comes after
            // the immediate character info sends below.
            InGameNetWorkManager.Instance.GetMyPlyaerCharaInfo(InGameNetWorkManager.Instance.UserId).SendPhotonId(PhotonNetwork.player.ID);

        }));

		//プレイヤーキャラクタ情報の送信
		InGameNetWorkManager.Instance.SendPlyaerCharaInfo (true);
		// Both forms of SendPlyaerCharaInfo are sent, the true call first, while the delayed
		// Photon ID send above is still waiting.
		InGameNetWorkManager.Instance.SendPlyaerCharaInfo (false);
        
        //　ホスト権情報の送信 
        InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameNetWorkManager.Instance.UserId).SendParam_IsHost(InGameNetWorkManager.Instance.IsMaster());
        #endregion
		//ルーム入室に成功したのでCheckを取る 
        m_RoomJoionCheck = true;

        //デッキ切り替えが表示されていない場合表示処理 
        InGameNetWorkManager.Instance.DeckChangeDispSwitching(InGameNetWorkManager.Instance.UserId, false); 

        Debug.Log("We have joined a room.");

    }

    // 自身がルームから退室完了したときに呼ばれます。
    void OnLeftRoom()
	{
		//プレイヤー情報のリスト削除 
		InGameNetWorkManager.Instance.GetPlayerInfo().Clear();
		//プレイヤーキャラクタ情報のリスト削除 
		InGameNetWorkManager.Instance.GetPlayerCharaInfo().Clear();
		// Clearing both lists and nulling PlayerInfo and PlayerColumn leaves nothing of the old
		// room; OnJoinedRoom rebuilds them through CreatePlyaerInfo and CreatePlyaerColumn.
		InGameNetWorkManager.Instance.PlayerId = 0;//部屋番号の初期化 
		
		//プレイヤー情報とキャラクタ情報のクラス削除 
		InGameNetWorkManager.Instance.PlayerInfo = null;
        InGameNetWorkManager.Instance.PlayerColumn = null;
        
        RoomError = RoomErrorIndex.None;
		
		Debug.Log("This client has left a game room.");
	}
	
	// 他のプレイヤーが新規でルームに入室した時に通知として呼ばれます。
	void OnPhotonPlayerConnected(PhotonPlayer player)
	{
        //プレイヤー情報の送信 
        InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameNetWorkManager.Instance.UserId)
            .SendParam_All(InGameNetWorkManager.Instance.UserId, InGameNetWorkManager.Instance.PlayerId, PhotonNetwork.playerName
                , PhotonNetwork.player.ID, InGameNetWorkManager.Instance.CheckDeckCardType());

        //プレイヤー情報の送信
        InGameNetWorkManager.Instance.SendPlyaerInfoSort ();
		//プレイヤーキャラクタ情報の送信
		InGameNetWorkManager.Instance.SendPlyaerCharaInfo (false);

        // 部屋番号の再取得 
        InGameNetWorkManager.Instance.NoSelectOrderSort();

        // Only the master client resends the stage area, stage ID, dungeon type and event name.
        // Every client, master or not, resends its own player info, order and host flag.
        if ( InGameNetWorkManager.Instance.IsMaster () )
        {
            //ステージ情報の送信(主に人数変動とかあったときのために)
            SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SendParam_StageInfo(
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectArea,
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectStageMasterId,
                SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType,
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_SelectEventName
            );
			
		}
     
        // ホストコントロールの送信
        InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameNetWorkManager.Instance.UserId).SendParam_IsHost(InGameNetWorkManager.Instance.IsMaster());

        Debug.Log("OnPhotonPlayerConnected. player : " + player + " playerID " + player.ID);
	}
	
	// 他プレイヤーが自ルームより退室、クローズ/ネットワーク切断の場合に呼ばれます。

	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		//Master以外が呼び出す場合は事前にプレイヤー情報を削除しておく 
		for( int i = 0; i < InGameNetWorkManager.Instance.GetPlayerCharaInfo().Count; i++){
			if( InGameNetWorkManager.Instance.GetPlayerCharaInfo()[i].m_PhotonId == player.ID){
				// A matching character entry counts only when the departed player's Photon ID is
				// lower than this client's own character Photon ID; then the local room count
				// drops by one and is rebroadcast along with the character info. Example: with own
				// ID 3, a departed ID 2 decrements the count, but a departed ID 5 leaves it alone.
				if( player.ID < InGameNetWorkManager.Instance.GetMyPlyaerCharaInfo(InGameNetWorkManager.Instance.UserId).m_PhotonId){
					InGameNetWorkManager.Instance.m_RoomCount--;//人数を減らす
					InGameNetWorkManager.Instance.GetMyPlyaerCharaInfo(InGameNetWorkManager.Instance.UserId).SendRoomCount(InGameNetWorkManager.Instance.m_RoomCount);
					InGameNetWorkManager.Instance.SendPlyaerCharaInfo(false);
				}
			}
		}
        
        //部屋の最新情報の送信 
        InGameNetWorkManager.Instance.HostChange ();
		//ルームの情報を再取得 
		InGameNetWorkManager.Instance.SetMatchingRoomListCustomProperties ();
		
		// ホストの方が切断した場合の処理
		MultiPlay_PlayerInfo info = InGameNetWorkManager.Instance.GetPlayerInfo ().Find (x => x.m_PhotonId == player.ID);

		// A room-host exit is sent only by the current master, only while RoomHostExit is still
		// false, and only when the departed player's info was found and flagged as host.
		if( InGameNetWorkManager.Instance.IsMaster() && !InGameNetWorkManager.Instance.RoomHostExit && info != null && info.m_IsHost ){

            InGameNetWorkManager.Instance.SendRoomHostExit();
        }

        // The departed player's entries are removed before the resort and renumbering, so the new
        // order no longer counts them.
        InGameNetWorkManager.Instance.PlyaerInfoRemove(InGameNetWorkManager.Instance.UserId, player.ID);
		InGameNetWorkManager.Instance.PlyaerCharaInfoRemove(InGameNetWorkManager.Instance.UserId, player.ID);

        InGameNetWorkManager.Instance.SendPlyaerInfoSort();
        //列 で人数チェックしてるからここで部屋番号を再設定する 
        InGameNetWorkManager.Instance.NoSelectOrderSort();
        InGameNetWorkManager.Instance.PlayerObjectDestroy(player);

        Debug.Log("OnPhotonPlayerDisconnected. player : " + player + " playerID " + player.ID);
	}
	

	//Photonで定義されており、画面イベントなど特殊な処理以外は中身を記載しない。
	
	// 指定したルーム名でルーム入室に失敗した時に呼ばれます。
	
	void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Debug.Log("A JoinRoom call failed, most likely the room name does not exist or is full.");

		Debug.Log("codeAndMsg[0] " + codeAndMsg[0] + " codeAndMsg[1] " + codeAndMsg[1]);
		// codeAndMsg[0] holds the Photon error code, converted to int for the switch;
		// codeAndMsg[1] is only logged.
		int value = Convert.ToInt32( codeAndMsg[0] );

		// RoomNameMismatch is the starting value for every failure; GameFull is the only case that
		// changes it, to RoomMax.
		m_RoomError = RoomErrorIndex.RoomNameMismatch;

		switch(value)
		{ 
			case ErrorCode.OperationNotAllowedInCurrentState:
				Debug.Log("ErrorCode.OperationNotAllowedInCurrentState"); 
				break;
			case ErrorCode.InvalidOperationCode:
				Debug.Log("ErrorCode.InvalidOperationCode"); 
				break;
			case ErrorCode.InternalServerError:
				Debug.Log("ErrorCode.InternalServerError"); 
				break;
			case ErrorCode.InvalidAuthentication:
				Debug.Log("ErrorCode.InvalidAuthentication"); 
				break;
			case ErrorCode.GameIdAlreadyExists:
				Debug.Log("ErrorCode.GameIdAlreadyExists"); 
				break;
			// Only GameFull, GameClosed and GameDoesNotExist show a warning to the player; every
			// other code is only logged.
			case ErrorCode.GameFull:
				m_RoomError = RoomErrorIndex.RoomMax;
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerEnterRoomWarning(m_RoomError); 
				Debug.Log("ErrorCode.GameFull"); 
				break;
			case ErrorCode.GameClosed:
				{ 
					m_RoomError = RoomErrorIndex.RoomNameMismatch;
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerEnterRoomWarning(m_RoomError); 
					Debug.Log("ErrorCode.GameClosed"); 
				} 
				break;
			case ErrorCode.NoRandomMatchFound:
				Debug.Log("ErrorCode.NoRandomMatchFound"); 
				break;
			case ErrorCode.GameDoesNotExist:
				{ 
					m_RoomError = RoomErrorIndex.RoomNameMismatch;
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerEnterRoomWarning(m_RoomError); 
					Debug.Log("ErrorCode.GameDoesNotExist"); 
				} 
				break;
			case ErrorCode.MaxCcuReached:
				Debug.Log("ErrorCode.MaxCcuReached"); 
				break;
			case ErrorCode.InvalidRegion:
				Debug.Log("ErrorCode.InvalidRegion"); 
				break;
			case ErrorCode.CustomAuthenticationFailed:
				Debug.Log("ErrorCode.CustomAuthenticationFailed"); 
				break;
			default:
				Debug.Log("ErrorCode default  " + value); 
				break; 
		}
        m_RoomJoionCheck = true;
    }
	
	
	// OnPhotonJoinRoomFailedの簡易処理。ランダムルーム入室に失敗した時に呼ばれます。
	
	void OnPhotonRandomJoinFailed()
	{
		Debug.Log("A JoinRandom room call failed, most likely there are no rooms available.");
	}
	
	// プレイヤーカスタムプロパティが変更になった時に投げられる。
	
	void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
	{

	Debug.Log("OnPhotonPlayerPropertiesChanged. playerAndUpdatedProps : " + playerAndUpdatedProps);

	}


	/// <summary>
	/// Values taken by RoomError: None after leaving or a reset, RoomOk when a join goes through,
	/// RoomMax for a full room, and RoomNameMismatch for any other join failure.
	/// </summary>
	public enum RoomErrorIndex{
		None,
		RoomOk,
		RoomMax,
		RoomNameMismatch,
	}
}
