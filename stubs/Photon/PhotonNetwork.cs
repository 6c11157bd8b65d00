// Stand-in for Photon PUN's PhotonNetwork. There is no Photon cloud here: this is one client alone,
// as PUN's offline mode is. Connecting succeeds and joins the lobby, this client is the master, a room
// it creates or joins holds it alone. The rooms this process created stay in the lobby's list (visible ones,
// with their properties, as if their host were still there) until a fresh start of the player, so this
// client can come back as a guest and join one; a closed one refuses (GameClosed). PhotonTestHook makes the
// cloud unreachable (connecting fails: OnFailedToConnectToPhoton). The callbacks PUN sends by name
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
	static readonly List<Room> s_rooms = new List<Room>();

	static PhotonNetwork()
	{
		// the in-process rooms last as long as the player's process
		EngineHost.Restarted += () => s_rooms.Clear();
	}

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
		if (PhotonTestHook.s_unreachable != null)
		{
			Debug.Log("PhotonNetwork: failed to connect (" + PhotonTestHook.s_unreachable + ")");
			SendMonoMessage("OnFailedToConnectToPhoton", PhotonTestHook.s_unreachable.Value);
			return true;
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

	/// <summary>The visible rooms this process created, but the one this client is in.</summary>
	public static RoomInfo[] GetRoomList()
	{
		return s_rooms.Where(r => r.visible && r != s_room).ToArray();
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanEnterRoom("CreateRoom"))
			return false;
		s_room = new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions ?? new RoomOptions());
		s_rooms.RemoveAll(r => r.name == s_room.name);
		s_rooms.Add(s_room);
		SendMonoMessage("OnCreatedRoom", null);
		SendMonoMessage("OnJoinedRoom", null);
		return true;
	}

	/// <summary>A room this process created is entered with its properties (a closed one refuses); another, as in offline mode, is made. It holds this client alone.</summary>
	public static bool JoinRoom(string roomName)
	{
		if (!CanEnterRoom("JoinRoom"))
			return false;
		Room listed = s_rooms.FirstOrDefault(r => r.name == roomName);
		if (listed != null && !listed.open)
		{
			SendMonoMessage("OnPhotonJoinRoomFailed", new object[] { (short)ErrorCode.GameClosed, "Game closed" });
			return false;
		}
		s_room = listed ?? new Room(roomName, new RoomOptions());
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

/// <summary>Test hook (no PUN member): the Photon cloud unreachable, connecting failing with this cause, or reachable again (null).</summary>
public static class PhotonTestHook
{
	internal static DisconnectCause? s_unreachable;

	public static void Unreachable(DisconnectCause? cause)
	{
		s_unreachable = cause;
	}
}
