// Stand-in for Photon PUN's player, room and message types (PhotonPlayer, RoomInfo, Room, RoomOptions,
// TypedLobby, PhotonTargets, PhotonStream, PhotonMessageInfo, DisconnectCause, ErrorCode) and its
// ToStringFull extension. Custom properties are kept and read back; setting them in a room sends the
// callbacks PUN sends (OnPhotonPlayerPropertiesChanged, OnPhotonCustomRoomPropertiesChanged).
using System.Collections;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonPlayer
{
	readonly int m_id;
	readonly Hashtable m_customProperties = new Hashtable();

	internal PhotonPlayer(int id)
	{
		m_id = id;
		name = string.Empty;
	}

	public int ID
	{
		get { return m_id; }
	}

	public string name { get; set; }

	/// <summary>
	/// Every player here reports whether the local client is the master, so a remote PhotonPlayer
	/// gives the local answer; in PUN it tells whether this player is the master client.
	/// </summary>
	public bool isMasterClient
	{
		get { return PhotonNetwork.isMasterClient; }
	}

	public Hashtable customProperties
	{
		get { return m_customProperties; }
	}

	/// <summary>Merges the keys in (a null value removes its key).</summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
			return;
		Hashtable changed = m_customProperties.Merge(propertiesToSet);
		if (PhotonNetwork.room != null)
			PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { this, changed });
	}

	public override string ToString()
	{
		return string.Format("#{0:00} '{1}'", m_id, name);
	}
}

public class RoomInfo
{
	protected readonly Hashtable m_customProperties = new Hashtable();
	protected bool m_open = true;
	protected bool m_visible = true;
	readonly string m_name;
	readonly byte m_maxPlayers;

	internal RoomInfo(string roomName, RoomOptions options)
	{
		m_name = roomName;
		m_maxPlayers = options.maxPlayers;
		m_open = options.isOpen;
		m_visible = options.isVisible;
		if (options.customRoomProperties != null)
			m_customProperties.Merge(options.customRoomProperties);
	}

	public string name
	{
		get { return m_name; }
	}

	/// <summary>This client alone.</summary>
	public int playerCount
	{
		// PUN counts the players in the room; this stub always gives 1, whoever has joined.
		get { return 1; }
	}

	public byte maxPlayers
	{
		get { return m_maxPlayers; }
	}

	public Hashtable customProperties
	{
		get { return m_customProperties; }
	}

	public string ToStringFull()
	{
		return string.Format("Room: '{0}' {1},{2} {3}/{4} players.\ncustomProps: {5}", m_name,
			m_visible ? "visible" : "hidden", m_open ? "open" : "closed", playerCount, m_maxPlayers, m_customProperties.ToStringFull());
	}
}

public class Room : RoomInfo
{
	internal Room(string roomName, RoomOptions options) : base(roomName, options)
	{
	}

	public bool open
	{
		get { return m_open; }
		// Only the local flag changes here; PUN also sends the new value to the server so that
		// other clients see it.
		set { m_open = value; }
	}

	public bool visible
	{
		get { return m_visible; }
		set { m_visible = value; }
	}

	/// <summary>Merges the keys in (a null value removes its key).</summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null)
			return;
		Hashtable changed = m_customProperties.Merge(propertiesToSet);
		PhotonNetwork.SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", changed);
	}
}

public class RoomOptions
{
	public byte maxPlayers;
	public bool isOpen = true;
	public bool isVisible = true;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
}

/// <summary>What OnPhotonSerializeView gets. Nothing is serialized here: no other client reads it.</summary>
public class PhotonStream
{
	readonly bool m_write;

	internal PhotonStream(bool write)
	{
		m_write = write;
	}

	public bool isWriting
	{
		get { return m_write; }
	}
}

/// <summary>
/// Unlike PUN's PhotonMessageInfo, the sender and view cannot be read back; they show only through
/// ToString.
/// </summary>
public struct PhotonMessageInfo
{
	readonly PhotonPlayer m_sender;
	readonly PhotonView m_photonView;

	internal PhotonMessageInfo(PhotonPlayer sender, PhotonView view)
	{
		m_sender = sender;
		m_photonView = view;
	}

	public override string ToString()
	{
		return string.Format("[PhotonMessageInfo: Sender='{0}' PhotonView='{1}']", m_sender, m_photonView != null ? m_photonView.viewID : 0);
	}
}

public enum DisconnectCause
{
	None = 0,
	ExceptionOnConnect = 1023,
}

/// <summary>PUN's operation error codes (the first of OnPhotonJoinRoomFailed's codeAndMsg).</summary>
public static class ErrorCode
{
	public const int OperationNotAllowedInCurrentState = -3;
	public const int InvalidOperationCode = -2;
	public const int InternalServerError = -1;
	public const int InvalidAuthentication = 32767;
	public const int GameIdAlreadyExists = 32766;
	public const int GameFull = 32765;
	public const int GameClosed = 32764;
	public const int NoRandomMatchFound = 32760;
	public const int GameDoesNotExist = 32758;
	public const int MaxCcuReached = 32757;
	public const int InvalidRegion = 32756;
	public const int CustomAuthenticationFailed = 32755;
}

public static class Extensions
{
	/// <summary>Every key and value, for logs.</summary>
	public static string ToStringFull(this IDictionary origin)
	{
		if (origin == null)
			return "null";
		return "{" + string.Join(", ", origin.Keys.Cast<object>().Select(k => "(" + k.GetType().Name + ")" + k + "=(" + (origin[k] == null ? "null" : origin[k].GetType().Name) + ")" + origin[k])) + "}";
	}
}
