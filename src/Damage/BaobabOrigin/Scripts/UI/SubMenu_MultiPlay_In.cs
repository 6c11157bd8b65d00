/*
 * Multiplayer lobby screen. When the connect type is non-zero, it waits for the lobby connection,
 * then lists up to ten joinable rooms as buttons. A join, from the first button or from a room
 * row, calls JoinRoom, waits for the join check, sends the selected deck to the server and then
 * moves to the next menu. m_IsRoomOnButton is set when a join starts and cleared on any failure,
 * so only one join runs at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class SubMenu_MultiPlay_In : SubMenuBase
{
	[SerializeField]
	private GameObject m_button_1_prefab;

	[SerializeField]
	private GameObject m_button_2_prefab;

	[SerializeField]
	private GameObject m_button_3_prefab;

	private GameObject m_button_2;

	private GameObject m_button_3;

	private bool m_IsRoomOnButton;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
	}

	public override void PreProcess()
	{
		base.PreProcess();
	}

	public override void PostProcess()
	{
		base.PostProcess();
	}

	public override IEnumerator PreProcess_Wait(Action endEvent)
	{
		InGameNetWorkManager.ConnectType type = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.ConnectType_;
		// Connect type 0 skips waiting for the lobby; any other value waits for Connect before the
		// list is built.
		if (type != 0)
		{
			Debug.Log("########## MultiPlay_In  PreProcess_Wait  Connect Start");
			yield return StartCoroutine(Connect());
			Debug.Log("########## MultiPlay_In  PreProcess_Wait  Connect End");
		}
		if (endEvent != null)
		{
			endEvent();
		}
		// The join guard is cleared and the room list rebuilt each time the screen is entered.
		m_IsRoomOnButton = false;
		createList();
		yield return null;
	}

	public override void MenuInEnd()
	{
		base.MenuInEnd();
	}

	public override void InitButtons(int stageNo)
	{
	}

	public void OnPushButton1()
	{
		// Ignored while disconnected or while a join is already running.
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() && !m_IsRoomOnButton)
		{
			m_IsRoomOnButton = true;
			SingletonMonoBehaviour<InGameNetWorkManager>.Instance.JoinRoom();
			StartCoroutine(RoomConnect());
		}
	}

	public IEnumerator ConnectOnPushButton1()
	{
		// Waits for the network layer to raise RoomJoionCheck. The flag is cleared at the end so
		// the next join waits again.
		while (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_Connect.RoomJoionCheck)
		{
			yield return null;
		}
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsRoomError() == InGameNetWorkConnect.RoomErrorIndex.RoomOk)
		{
			Debug.Log("public void OnPushButton1()");
			bool ok = false;
			Action<bool> endEvent = delegate(bool f)
			{
				ok = f;
			};
			yield return StartCoroutine(DeckChangeWait(endEvent));
			if (ok)
			{
				SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(m_NextSubMenu.gameObject);
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_Connect.RoomError = InGameNetWorkConnect.RoomErrorIndex.None;
				// Joins that did not come from a room row (WayOfJoin Input, set in cbPushItem) are
				// recorded as Random.
				if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.WayOfJoin != (int)InGameNetWorkManager.Join.Input)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.WayOfJoin = (int)InGameNetWorkManager.Join.Random;
				}
			}
			else
			{
				// Clearing the guard on failure lets the player try another join.
				m_IsRoomOnButton = false;
			}
		}
		else
		{
			m_IsRoomOnButton = false;
		}
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_Connect.RoomJoionCheck = false;
	}

	public IEnumerator RoomConnect()
	{
		yield return StartCoroutine(ConnectOnPushButton1());
	}

	private IEnumerator DeckChangeWait(Action<bool> endEvent = null)
	{
		bool end = false;
		// ok starts true and is set false only on a network error. end stops the polling loop
		// after the callback runs on either outcome.
		bool ok = true;
		int deckNum = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;
		MultiplayNetwork connect = new MultiplayNetwork();
		connect.DungeonType = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType;
		connect.RoomId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomName;
		// The loading effect is ended inside the callback for both success and error.
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);
		connect.StartNwCmdMultiplaySelectdeck(deckNum, delegate(NetworkManager.Result result)
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			end = true;
			if (result.Error == NetworkError.NoError)
			{
				if (endEvent != null)
				{
					endEvent(ok);
				}
			}
			else
			{
				ok = false;
				if (endEvent != null)
				{
					endEvent(ok);
				}
				Debug.Log("############### DeckChangeWait result.Error " + result.Error);
			}
		});
		while (!end)
		{
			yield return 0;
		}
	}

	public IEnumerator Connect()
	{
		bool ret = false;
		// Exits once the lobby is reached while connected, or once a Photon connection failure is
		// reported. Callers get no indication of which happened.
		while (!ret)
		{
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.NetWorkSceneState == InGameNetWorkManager.SceneState.Lobby && SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected())
			{
				ret = true;
			}
			if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_OnFailedToConnectToPhoton)
			{
				ret = true;
			}
			yield return null;
		}
	}

	public void OnPushButton2()
	{
		// The previous menu is set to this screen before switching.
		m_button_2.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
		SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(m_button_2);
	}

	public void OnPushButton3()
	{
		m_button_3.GetComponent<SubMenuBase>().SetPrevMenu(m_SubMenu);
		SingletonMonoBehaviour<MainMenu>.Instance.MenuChange(m_button_3);
	}

	public void RoomExit()
	{
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() && SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode())
		{
			// Two fades run in sequence: after the first, the room is left, multiplayer state is
			// cleared and loading starts; after the second, the MainMenu scene is loaded.
			Action endEvent = delegate
			{
				LHDebug.Log("OnPushButtonBack()");
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LeaveRoom();
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.MultiClear();
				SingletonMonoBehaviour<LoadEffectManager>.Instance.startLoading();
				SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_Black(0.5f, delegate
				{
					Application.LoadLevel("MainMenu");
				});
			};
			SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_Black(0.5f, endEvent);
		}
	}

	public void createList()
	{
		DereatBtns();
		RoomInfoColumn component;
		List<RoomInfo> list = new List<RoomInfo>();
		list = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMatchingRoomList(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_LobbyId_A.ToString(), SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_LobbyId_B);
		LHDebug.Log("######## createList() " + list.Count);
		List<NwDataMultiStageInfo> list2 = new List<NwDataMultiStageInfo>(SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_MultiEventStage_DATA);
		int num = 0;
		for (int i = 0; i < list.Count; i++)
		{
			// Caps the list at ten buttons. Later rooms are skipped, but the loop still runs to
			// the end.
			if (num >= 10)
			{
				continue;
			}
			// A room is listed only if its MV and CV properties match this client's master and
			// client versions, it is not full, and its QID matches the _00 of a known multiplayer
			// event stage.
			if (!((string)list[i].customProperties["MV"] == SingletonMonoBehaviour<AssetBundleManager>.Instance.MasterVersion))
			{
				continue;
			}
			if ((string)list[i].customProperties["CV"] != SingletonMonoBehaviour<NetworkManager>.Instance.Config.ClientVersion)
			{
				continue;
			}
			if (list[i].playerCount >= list[i].maxPlayers)
			{
				continue;
			}
			int qid = int.Parse((string)list[i].customProperties["QID"]);
			NwDataMultiStageInfo nwDataMultiStageInfo = list2.Find((NwDataMultiStageInfo n) => n._00 == qid);
			if (nwDataMultiStageInfo != null)
			{
				// num is the index of the button just added, so m_btns[num] is that new button.
				m_btns.Add(NGUITools.AddChild(m_buttonGrid, m_stageButtonPrefab));
				component = m_btns[num].GetComponent<RoomInfoColumn>();
				// The free-slot count is maxPlayers minus playerCount. For example, 4 and 1 give
				// 3.
				component.setData((string)list[i].customProperties["HN"], (string)list[i].customProperties["QID"], (string)list[i].customProperties["LID"], (string)list[i].customProperties["MID"], list[i].name, list[i].maxPlayers - list[i].playerCount, list[i]);
				component.setPushITemDel(cbPushItem);
				num++;
			}
		}
		ScrollBarReset();
	}

	private void cbPushItem(string roomId, RoomInfo roomInfo)
	{
		// Taps are ignored during a join. The room list is fetched again so a room that has closed
		// since the list was drawn gets the RoomNameMismatch warning instead of a join attempt.
		if (!m_IsRoomOnButton)
		{
			List<RoomInfo> list = new List<RoomInfo>();
			list = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMatchingRoomList(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_LobbyId_A.ToString(), SingletonMonoBehaviour<InGameNetWorkManager>.Instance.m_LobbyId_B);
			RoomInfo roomInfo2 = list.Find((RoomInfo x) => x.name == roomId);
			if (roomInfo2 != null)
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.WayOfJoin = (int)InGameNetWorkManager.Join.Input;
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomName = roomId;
				OnPushButton1();
			}
			else
			{
				SingletonMonoBehaviour<InGameNetWorkManager>.Instance.PlayerEnterRoomWarning(InGameNetWorkConnect.RoomErrorIndex.RoomNameMismatch, null);
			}
		}
	}
}
