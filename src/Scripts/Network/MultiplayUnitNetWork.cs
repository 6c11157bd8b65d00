/*
 * Sends the multiplayer unit level-up, unit unlock and deck setup requests through the
 * NetworkManager singleton. None of the replies are read or stored here; each callback, when not
 * null, receives the raw result.
 */
using UnityEngine;

public class MultiPlayUnitNetWork {

	public MultiPlayUnitNetWork (){
	}

	public void StartNwCmd_MultiplayunitLevelup (int unitId , int strengthType , NetworkManager.CompletedDelegate del) {

		var cmd = new NwCmdMultiplayunitLevelup (unitId , strengthType);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
			}				
			if (del != null) {
				del(result);
			}
		});
	}
	
	public void StartNwCmd_MultiplayunitUnitopen (int unitId  , NetworkManager.CompletedDelegate del) {
		
		var cmd = new NwCmdMultiplayunitUnitopen (unitId);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
			}				
			if (del != null) {
				del(result);
			}
		});
	}

	public void StartNNwCmd_MultiplayunitDeckset (int deck1 , int deck2 , int deck3 , int deck4 , int deck5 , NetworkManager.CompletedDelegate del) {
		// deck1 to deck5 are passed to the command positionally, in the order given.
		var cmd = new NwCmdMultiplayunitDeckset (deck1, deck2 , deck3 , deck4 , deck5);
		SingletonMonoBehaviour<NetworkManager>.Instance.Request (cmd, delegate (NetworkManager.Result result) {
			if (result.Error == NetworkError.NoError) {
			}				
			if (del != null) {
				del(result);
			}
		});
	}
}
