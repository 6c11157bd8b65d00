/*
 * Sends the multiplayer room and dungeon commands, each tagged with the DungeonType property that
 * the caller must set first. StartNwCmdMultiplayRegister saves RoomId and RoomToken on this
 * instance. The deck selection and host change calls on the same instance then send that RoomId.
 * On success the handlers pass replies to a new DungeonNetWork, the CommonDataManager stamina, the
 * InGameNetWorkManager singleton or the dungeon analytics; on failure nothing is changed. Each
 * optional callback gets the result whether or not the request failed.
 */
using UnityEngine;

public class MultiplayNetwork{

	public int DungeonType {get;set;}	
	public string RoomId {get;set;}
	public string RoomToken {get;set;}

	public void StartNwCmdMultiplayRegister(int areaId , int stageId , NetworkManager.CompletedDelegate callback = null)
	{
		var cmd = new NwCmdMultiplayRegister ( DungeonType , areaId , stageId);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				// Fields _01 and _02 are kept only on success, so a failed register leaves any
				// earlier room values in place.
				RoomId = cmd.outParam._01;
				RoomToken = cmd.outParam._02;
			} else {
				//error
			}
			if(callback != null) callback(result);
		});
	}
	
	public void StartNwCmdMultiplaySelectdeck(int deckNo , NetworkManager.CompletedDelegate callback = null)
	{		
		// RoomId is null here unless this same instance has already completed
		// StartNwCmdMultiplayRegister.
		var cmd = new NwCmdMultiplaySelectdeck ( DungeonType , RoomId , deckNo );
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
			} else {
				//error
			}
			if(callback != null) callback(result);
		});
	}
	
	public void StartNwCmdMultiplayStart(string[] userIds , NetworkManager.CompletedDelegate callback = null)
	{
		var cmd = new NwCmdMultiplayStart ( DungeonType ,  userIds);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				//ok
				var dungeonNetWork = new DungeonNetWork();
				// The host's start reply is handed to DungeonNetWork. The game-over id is then
				// reset before the multiplayer start is logged for analytics.
				dungeonNetWork.SetNwCmdMultiplayStartResult(cmd.outParam);
				NwCmdShopContinuebattle.ResetGameoverId();
				DungeonKPI.DungeonStartMultiplay();
			} else {
				//error
			}
			if(callback != null) callback(result);
		});
	}
	
	public void StartNwCmdMultiplayGueststart(int joinType, NetworkManager.CompletedDelegate callback = null)
	{
		var cmd = new NwCmdMultiplayGueststart ( DungeonType , joinType );
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				// For guests, the assets named in _01 are reserved for the Game load timing, along
				// with the stage background, but nothing is loaded here.
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle(cmd.outParam._01, AssetBundleManager.LoadTiming.Game);
				SingletonMonoBehaviour<AssetBundleHelper>.Instance.ReserveDownloadGameBG(StageManager.GetStageBgId());
				NwCmdShopContinuebattle.ResetGameoverId();
				DungeonKPI.DungeonStartMultiplay();
			} else {
				//error
			}

			if(callback != null) callback(result);
		});
	}
	
	public void StartNwCmdMultiplayChagehost(NetworkManager.CompletedDelegate callback = null)
	{
		var cmd = new NwCmdMultiplayChangehost ( DungeonType , RoomId );
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				//ok
			} else {
				//error
			}
			if(callback != null) callback(result);
		});
	}

	public void StartNwCmdMultiplayClear(int[] userClearFlags , string lotteryUserId , int single, NetworkManager.CompletedDelegate callback = null)
	{
		// userClearFlags, lotteryUserId and single are sent as given. The clear reply goes to
		// DungeonNetWork and then to the host clear analytics.
		var cmd = new NwCmdMultiplayClear ( DungeonType , userClearFlags , lotteryUserId , single );
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				//ok
				var dungeonNetWork = new DungeonNetWork();
				dungeonNetWork.SetNwCmdMultiplayClearResult(cmd.outParam);
				DungeonKPI.DungeonClearMultiplayHost(cmd.outParam);
			} else {
				//error
			}
			if(callback != null) callback(result);
		});
	}
	
	public void StartNwCmdMultiplayGuestclear(int single , NetworkManager.CompletedDelegate callback = null)
	{
		var cmd = new NwCmdMultiplayGuestclear ( DungeonType  , single );
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				//ok
				var dungeonNetWork = new DungeonNetWork();
				dungeonNetWork.SetNwCmdMultiplayGuestclearResult(cmd.outParam);
				DungeonKPI.DungeonClearMultiplayGuest(cmd.outParam);
			} else {
				//error
			}
			
			if(callback != null) callback(result);
		});
	}
	
	public void StartNwCmdMultiplayFail(int single  , NetworkManager.CompletedDelegate callback = null)
	{
		var cmd = new NwCmdMultiplayFail ( DungeonType , single);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				//ok
				var data = cmd.outParam;
				// Fields _01 to _03 replace the player's stamina state. The guest fail call below
				// does the same but sends no analytics event.
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.SetStamina(data._01, data._02, data._03);
				DungeonKPI.DungeonFailMultiplay();
			} else {
				//error
			}
			
			if(callback != null) callback(result);
		});
	}
	
	public void StartNwCmdMultiplayGuestfail(int single , NetworkManager.CompletedDelegate callback = null)
	{
		var cmd = new NwCmdMultiplayGuestfail ( DungeonType , single);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				//ok
				var data = cmd.outParam;
				SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.SetStamina(data._01, data._02, data._03);
			} else {
				//error
			}
			
			if(callback != null) callback(result);
		});
	}

	public void StartNwCmdMultiplaylobbyLobby (int recruitFlg , NetworkManager.CompletedDelegate callback = null)
	{

		// Sends the player's level from CommonDataManager together with recruitFlg. The two
		// returned lobby ids are stored on InGameNetWorkManager.
		var cmd = new NwCmdMultiplaylobbyLobby (SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.m_LV , recruitFlg);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				//ok
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_LobbyId_A = cmd.outParam._00;
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_LobbyId_B = cmd.outParam._01;
			} else {
				//error
			}
			
			if(callback != null) callback(result);
		});
	}	

	public void StartNwCmdMultiplayError (NetworkManager.CompletedDelegate callback = null)
	{
		var cmd = new NwCmdMultiplayError ();
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, (NetworkManager.Result result) =>{
			if (result.Error == NetworkError.NoError) {
				//ok	
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_MultiErrorFlag = cmd.outParam._00;
			} else {
				//error
			}
			
			if(callback != null) callback(result);
		});
	}
}
