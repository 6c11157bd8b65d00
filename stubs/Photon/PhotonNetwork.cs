// Stand-in for Photon PUN's PhotonNetwork. There is no Photon cloud here: this is one client alone,
// as PUN's offline mode is. Connecting succeeds and joins the lobby, this client is the master, a room
// it creates or joins holds it alone, and no other room is listed. The callbacks PUN sends by name
// (OnConnectedToPhoton, OnJoinedLobby, OnCreatedRoom, OnJoinedRoom, OnLeftRoom...) go at once to every
// live MonoBehaviour, as SendMessage does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class PhotonNetwork
{
	/// <summary>View ids a player hands out: its ID * 1000 + a count (0 to 999 are the scene's).</summary>
	internal const int MaxViewIds = 1000;

	static bool s_offlineMode;
	static bool s_connected;
	static Room s_room;
	static int s_lastViewId;
	static readonly PhotonPlayer s_player = new PhotonPlayer(1);
	static readonly List<PhotonView> s_instantiated = new List<PhotonView>();

	#region State

	/// <summary>オフラインモード: 接続しなくても接続済み扱い</summary>
	public static bool offlineMode
	{
		get { return s_offlineMode; }
		set { s_offlineMode = value; }
	}

	public static bool connected
	{
		get { return s_offlineMode || s_connected; }
	}

	public static bool connectedAndReady
	{
		get { return connected; }
	}

	/// <summary>Connecting ends at once here.</summary>
	public static bool connecting
	{
		get { return false; }
	}

	public static bool autoCleanUpPlayerObjects { get; set; } = true;

	public static bool isMessageQueueRunning { get; set; } = true;

	/// <summary>This client is alone, so it is the master.</summary>
	public static bool isMasterClient
	{
		get { return true; }
	}

	public static PhotonPlayer player
	{
		get { return s_player; }
	}

	public static string playerName
	{
		get { return s_player.name; }
		set { s_player.name = value; }
	}

	public static PhotonPlayer[] playerList
	{
		get { return new[] { s_player }; }
	}

	public static PhotonPlayer[] otherPlayers
	{
		get { return new PhotonPlayer[0]; }
	}

	public static Room room
	{
		get { return s_room; }
	}

	#endregion

	#region Connection

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (s_connected)
		{
			Debug.LogWarning("PhotonNetwork: ConnectUsingSettings while already connected.");
			return false;
		}
		s_connected = true;
		Debug.Log("PhotonNetwork: connected alone (no Photon cloud), game version " + gameVersion);
		SendMonoMessage("OnConnectedToPhoton", null);
		SendMonoMessage("OnJoinedLobby", null);
		SendMonoMessage("OnReceivedRoomListUpdate", null);
		return true;
	}

	public static void Disconnect()
	{
		if (s_room != null)
		{
			s_room = null;
			SendMonoMessage("OnLeftRoom", null);
		}
		s_connected = false;
		SendMonoMessage("OnDisconnectedFromPhoton", null);
	}

	#endregion

	#region Rooms

	/// <summary>No other client is here, so no room is listed.</summary>
	public static RoomInfo[] GetRoomList()
	{
		return new RoomInfo[0];
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("CreateRoom"))
			return false;
		s_room = new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions ?? new RoomOptions());
		SendMonoMessage("OnCreatedRoom", null);
		SendMonoMessage("OnJoinedRoom", null);
		return true;
	}

	/// <summary>As in offline mode: the room is entered, and holds this client alone.</summary>
	public static bool JoinRoom(string roomName)
	{
		if (!CanEnterRoom("JoinRoom"))
			return false;
		s_room = new Room(roomName, new RoomOptions());
		SendMonoMessage("OnJoinedRoom", null);
		return true;
	}

	public static bool JoinRandomRoom()
	{
		return JoinRoom(Guid.NewGuid().ToString());
	}

	public static bool LeaveRoom()
	{
		if (s_room == null)
		{
			Debug.LogWarning("PhotonNetwork: LeaveRoom while in no room.");
			return false;
		}
		s_room = null;
		SendMonoMessage("OnLeftRoom", null);
		if (s_connected && !s_offlineMode)
			SendMonoMessage("OnJoinedLobby", null);
		return true;
	}

	static bool CanEnterRoom(string operation)
	{
		if (!connected)
		{
			Debug.LogError("PhotonNetwork: " + operation + " while not connected.");
			return false;
		}
		if (s_room != null)
		{
			Debug.LogError("PhotonNetwork: " + operation + " while already in room " + s_room.name + ".");
			return false;
		}
		return true;
	}

	#endregion

	#region Network objects

	/// <summary>Clones the prefab from Resources; its PhotonView gets a view id owned by this client.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (!connected)
		{
			Debug.LogError("PhotonNetwork: Instantiate " + prefabName + " while not connected.");
			return null;
		}
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null)
		{
			Debug.LogError("PhotonNetwork: no prefab " + prefabName + " in Resources.");
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		PhotonView view = go.GetComponent<PhotonView>();
		if (view == null)
			view = go.AddComponent<PhotonView>();
		view.viewID = s_player.ID * MaxViewIds + (++s_lastViewId % MaxViewIds);
		s_instantiated.Add(view);
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(s_player, view), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	public static void Destroy(GameObject targetGo)
	{
		if (targetGo == null)
			return;
		s_instantiated.RemoveAll(v => v == null || v.gameObject == targetGo);
		UnityEngine.Object.Destroy(targetGo);
	}

	/// <summary>Destroys every object made by Instantiate (the master's call).</summary>
	public static void DestroyAll()
	{
		DestroyWhere(v => true);
	}

	public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
	{
		if (targetPlayer == null)
			return;
		DestroyWhere(v => v.OwnerId == targetPlayer.ID);
	}

	static void DestroyWhere(Func<PhotonView, bool> match)
	{
		List<PhotonView> views = s_instantiated.Where(v => v != null && match(v)).ToList();
		s_instantiated.RemoveAll(v => v == null || views.Contains(v));
		foreach (PhotonView view in views)
			UnityEngine.Object.Destroy(view.gameObject);
	}

	internal static void Forget(PhotonView view)
	{
		s_instantiated.Remove(view);
	}

	#endregion

	#region Callbacks

	/// <summary>A PUN callback, by name, to every live MonoBehaviour (once per GameObject, as SendMessage).</summary>
	internal static void SendMonoMessage(string methodName, object parameter)
	{
		List<GameObject> targets = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
			.Where(mb => mb != null)
			.Select(mb => mb.gameObject)
			.Distinct()
			.ToList();
		foreach (GameObject go in targets)
		{
			if (go != null)
				go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}
	}

	#endregion
}
