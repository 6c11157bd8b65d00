/*
 * Battle-scene counterpart of the room handler. On Awake it flags the manager as in battle and
 * opens the battle connection, and Update keeps the same connected, room and lobby dispatch with
 * empty handlers. Its main work is in OnPhotonPlayerDisconnected, which ends the session when the
 * host leaves. Otherwise the master reassigns host flags and either continues, clears or fails the
 * battle depending on the game state.
 */
using UnityEngine;

public class InGameNetWorkConnect_Battle : Photon.MonoBehaviour
{
	void Awake(){
		Init ();
	}

	void Init(){
		Init_Normal ();
	}
	void Init_Normal(){
		//シーンごとの初期化 
		InGameNetWorkManager.Instance.m_IsBattle = true;
		//ネットワークの接続 
		InGameNetWorkManager.Instance.SetConnectBattle ();
	}



	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// ロビーに入っているかどうか
		if (PhotonNetwork.connected) {
			
			// 部屋に入っているかどうか
			if (PhotonNetwork.room != null) {
				RoomUpDate();
			}
			// 部屋に入っていないかどうか
			else {
                LobbyUpDate();
			}
				
		
		}
		// ロビーに入っていないかどうか
		else {
			Disconnected();
		}
	}

	void LobbyUpDate(){

	}
	
	void RoomUpDate(){

	}
	
	void Disconnected()
	{
	}

	

	
	
	
	void OnPhotonSerializeView(PhotonStream stream,PhotonMessageInfo info){
		if( stream.isWriting ){
		}
		else{
		}

    }

    #region ■通信統合したからScene間の処理の一時的な穴埋め状態■ 


    //　ルームに入室成功した時に呼ばれます。自身も同じゲーム内の他プレイヤー全員にも呼ばれます。
    void OnJoinedRoom()
	{
		Debug.Log("We have joined a room.");
		
	}
	
	// 自身がルームから退室完了したときに呼ばれます。
	
	void OnLeftRoom()
	{
		Debug.Log("This client has left a game room.");
	}
	
	// 他のプレイヤーが新規でルームに入室した時に通知として呼ばれます。
	void OnPhotonPlayerConnected(PhotonPlayer player)
	{

        InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameNetWorkManager.Instance.UserId)
            .SendParam_All(InGameNetWorkManager.Instance.UserId, InGameNetWorkManager.Instance.PlayerId, PhotonNetwork.playerName
                , PhotonNetwork.player.ID, InGameNetWorkManager.Instance.CheckDeckCardType());
        InGameNetWorkManager.Instance.SendPlyaerInfoSort ();

		Debug.Log("OnPhotonPlayerConnected. player : " + player + " playerID " + player.ID);
	}
	
	// プレイヤーがルームから退室、クローズ/ネットワーク切断の場合に呼び出される
    void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
		// Looks up the departed player's info by Photon ID and records its player ID as
		// disconnected before anything else runs.
		MultiPlay_PlayerInfo info = InGameNetWorkManager.Instance.GetPlayerInfo ().Find (x => x.m_PhotonId == player.ID);
		// 切断したプレイヤーを格納しておく
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SetDisconnectionPlayers(info.m_PlayerId);
		
		//切断したプレイヤーがホストだったときは阻止する 
		if( info.m_UserId != InGameNetWorkManager.Instance.UserId && info.m_IsHost ){
			
			// When a departed player other than this user held the host flag, a network warning is
			// shown whose callback returns to the lobby through LobbyStartFunc(true), and nothing
			// further runs.
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkOutWarning(false, true, 
			                                                                        default(DisconnectCause),
			                                                                        () => { InGameNetWorkManager.Instance.LobbyStartFunc(true); }
			);
			return;
		}
		
		// 自身がマスターの場合の処理 
		if ( InGameNetWorkManager.Instance.IsMaster() ) {
			
			//ホストの再割り当て 
			InGameNetWorkManager.Instance.GetMyPlyaerInfo(InGameNetWorkManager.Instance.UserId).SendParam_IsHost(InGameNetWorkManager.Instance.IsMaster());
			// This client's host flag is resent from IsMaster and the departed player's flag is
			// sent as false, so host status moves to the master.
			info.SendParam_IsHost(false);
			
			
			//部屋の状態をチェックして通信メッセージを行うか選択 					
			if( InGameNetWorkManager.Instance.GetPlayerCustomProperties() < InGameNetWorkManager.GameState.Dead){
				// States ordered below Dead mean the battle is still running: the headcount change
				// is sent and the departed player is switched to SendParam_Auto(true). In the
				// EnemyAttack_Fin and EnemyStateSend states the host also resends enemy data.
				InGameNetWorkManager.Instance.HostChange ();//人数変動させたから、ネットにも送る 
				InGameNetWorkManager.Instance.GetPlayerInfo().Find(x=>player.ID == x.m_PhotonId ).SendParam_Auto(true);
				
				//敵のデータ送信中 || 送信済みの場合は、Aの攻撃前準備を繰り返す！ 
				if( InGameNetWorkManager.Instance.GetPlayerCustomProperties() == InGameNetWorkManager.GameState.EnemyAttack_Fin 
				   || InGameNetWorkManager.Instance.GetPlayerCustomProperties() == InGameNetWorkManager.GameState.EnemyStateSend ){
					SingletonMonoBehaviour<InGameManager>.Instance.HostSendEnemyData();
					
				}
			}else{
				
				//クリアしている場合 
				if( InGameNetWorkManager.Instance.GetPlayerCustomProperties() == InGameNetWorkManager.GameState.Clear 
				   || InGameNetWorkManager.Instance.GetPlayerCustomProperties() == InGameNetWorkManager.GameState.ClearedDead){
					// At Dead or above, Clear or ClearedDead starts GameClear_ and Dead starts
					// GameFail_, each after HostChange; any other state in that range does
					// nothing.
					InGameNetWorkManager.Instance.HostChange ();//人数変動させたから、ネットにも送る 
					//クリアしたからクリア処理
					StartCoroutine(InGameNetWorkManager.Instance.GameClear_());
				}
				if( InGameNetWorkManager.Instance.GetPlayerCustomProperties() == InGameNetWorkManager.GameState.Dead){
					InGameNetWorkManager.Instance.HostChange ();//人数変動させたから、ネットにも送る 
					//死亡したので失敗処理 
					StartCoroutine(InGameNetWorkManager.Instance.GameFail_());
				}
			}
		}
		Debug.Log("OnPhotonPlayerDisconnected. player : " + player + " playerID " + player.ID);
	}
	
	
	// 指定したルーム名でルーム入室に失敗した時に呼ばれます。
	void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		Debug.Log("A JoinRoom call failed, most likely the room name does not exist or is full.");
		Debug.Log("codeAndMsg[0] " + codeAndMsg[0] + " codeAndMsg[1] " + codeAndMsg[1] );

	}
	
	
	// OnPhotonJoinRoomFailedの簡易処理。ランダムルーム入室に失敗した時に呼ばれます。
	
	void OnPhotonRandomJoinFailed()
	{
		Debug.Log("A JoinRandom room call failed, most likely there are no rooms available.");
	}
	
	// プレイヤーカスタムプロパティが変更になった時に投げられる。
	
	void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
	{
		// Logs only the first two entries of the array.
		Debug.Log("OnPhotonPlayerPropertiesChanged. playerAndUpdatedProps[0] : " + playerAndUpdatedProps[0] +
		          " playerAndUpdatedProps[1] " + playerAndUpdatedProps[1]);
	}
	#endregion
}
