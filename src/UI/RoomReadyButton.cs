/*
 * Runs the multiplayer room's ready, cancel, exit and start buttons. Start caches the scene's room
 * popup, order select window, deck submenu and the local player's column, and Update shows
 * m_Button only to the master client. Ready sends the chosen deck to the server in a coroutine. On
 * success it broadcasts READY, shows the room popup and wires its buttons to Cancel and to the
 * footer tween. Cancel undoes that by sending NOTREADY, reversing the tween and resetting the
 * order to zero. OnButton_OK, OnCancel, OnButton_GO and RoomExit return early unless the manager's
 * IsTap is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RoomReadyButton : MonoBehaviour
{
	public UIButton	m_Button			= null;
	public UITweener	m_FooterTween	= null;

	/// <summary>
	/// This can still be null after Start if the manager had no entry for the local user yet;
	/// GetPlayerColumn retries the lookup.
	/// </summary>
	MultiPlay_PlayerColumn	m_PlayerColumn      = null;
	bool	m_ready                     = false;
	/// <summary>
	/// Stays true while the deck request is in flight, so repeated taps on Ready start no second
	/// request; the response clears it whether or not it failed.
	/// </summary>
	bool m_PushButton = false;

	MultiRoomPopupWindow	m_RoomPopupWindow = null;
	MultiOrderSelectWindow	m_OrderSelectWindow = null;

	SubMenu_MultiPlay_Make						m_MultiMake;

	/// <summary>
	/// Instantiated as the exit confirmation dialog and expected to carry a ShopResultPopupWindow
	/// component.
	/// </summary>
	[SerializeField]
	GameObject		m_ResultWindowPrefs;

	void Awake()
	{
		
	}

	void Start()
	{
		m_ready = false;
		m_MultiMake = GameObject.FindObjectOfType<SubMenu_MultiPlay_Make>();
		m_PlayerColumn	= SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId );
		m_RoomPopupWindow	= GameObject.FindObjectOfType( typeof( MultiRoomPopupWindow ) ) as MultiRoomPopupWindow;
		m_OrderSelectWindow = GameObject.FindObjectOfType( typeof( MultiOrderSelectWindow ) ) as MultiOrderSelectWindow;
	}

	/// <summary>
	/// Visibility is recomputed every frame, so master changes show or hide the button; nothing
	/// changes while the button or the manager is missing.
	/// </summary>
	void Update()
	{
		if(m_Button != null)
		{
			if( SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null)
			{
				if(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster())
				{
					m_Button.gameObject.SetActive(true);
				}
				else
				{
					m_Button.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Polls every 0.1 seconds until the room exists, then mirrors the master flag onto the button
	/// every frame for as long as it runs.
	/// </summary>
	IEnumerator ButtonEnable()
	{
		while (!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.isRoomExist())
		{
			yield return new WaitForSeconds(0.1f);
		}
		while (true)
		{
			m_Button.gameObject.SetActive(SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsMaster());
			yield return null;
		}
	}

	/// <summary>
	/// The lookup result is cached on the first non-null answer; callers call SendReadyState on it
	/// directly.
	/// </summary>
	MultiPlay_PlayerColumn GetPlayerColumn()
    {
        if (m_PlayerColumn != null)
        {
            return m_PlayerColumn;
        }

		return m_PlayerColumn = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo( SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId );
    }

	public void Enable()
	{
	}

	/// <summary>
	/// Only the local flag is cleared; no NOTREADY state is sent to the room.
	/// </summary>
	public void Disable()
	{
		m_ready = false;
	}

	public void Ready()
	{
		// デッキ選択
		if(m_PushButton)
		{
			return;
		}

		base.StartCoroutine(ReadyWait());
	}

	/// <summary>
	/// デッキ決定情報を送り,エラーを検知した場合はログに出力する
	/// </summary>
	/// <returns>The wait.</returns>
	public IEnumerator ReadyWait()
	{
		// Set before any network work so that Ready ignores taps until the callback has run.
		m_PushButton = true;
		// サーバーと通信
		bool end = false;
		bool ok = true;

		int deckNum = SingletonMonoBehaviour<CommonDataManager>.Instance.M_SelectDeck;

		MultiplayNetwork connect = new MultiplayNetwork();

		// ダンジョン情報
		connect.DungeonType = SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_DungeonType;

		connect.RoomId	= SingletonMonoBehaviour<InGameNetWorkManager>.Instance.RoomName;

		// This connect effect is closed by endConnect at the start of the response callback.
		SingletonMonoBehaviour<LoadEffectManager>.Instance.startConnect(0f);

		connect.StartNwCmdMultiplaySelectdeck(deckNum, (NetworkManager.Result result) =>
		{
			SingletonMonoBehaviour<LoadEffectManager>.Instance.endConnect(null);
			end = true;
			m_PushButton = false;

			// サーバ通信が正常にできているかどうか
			if(result.Error == NetworkError.NoError)
			{
			}
			else
			{
				ok = false;
				Debug.Log("############### ReadyWait result.Error "+result.Error);
			}
		});

		// The callback only sets flags, so the coroutine polls end once per frame and acts on the
		// outcome afterwards.
		while (!end)
		{
			yield return 0;
		}
		// On failure the error is only logged; the player stays not ready and can tap again
		// because m_PushButton was already cleared.
		if (ok)
		{
			m_ready = true;
			GetPlayerColumn().SendReadyState((int)MultiPlay_PlayerColumn.ReadyState.READY);

			//部屋情報ペインを表示
			m_RoomPopupWindow.transform.localPosition = new Vector3(0, 0, 0);

			// ルーム情報ボタンハンドラを設定
			m_RoomPopupWindow.setActBtnDel(() => {
				// The pane is hidden by moving it off screen to y 3000, the opposite of the origin
				// position used to show it.
				m_RoomPopupWindow.transform.localPosition = new Vector3(0, 3000, 0);
				Cancel();
			});

			// オーダー選択ボタンハンドラを設定
			m_OrderSelectWindow.setActOrderBtnDel(() => {
				// Plays the footer forward; Cancel plays the same tween in reverse.
				m_FooterTween.PlayForward();
			});
		}
	}

	/// <summary>
	/// ルームから退出ボタンの処理
	/// </summary>
	public void RoomExit()
	{
		//タップされていない状態なら終了
		if( !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsTap )
		{
			return;
		}
		//通信していない場合は終了
		if( !SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsConnected() )
		{
			return;
		}

		// In offline mode no dialog is shown and nothing happens.
		if (SingletonMonoBehaviour<InGameNetWorkManager>.Instance != null && SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsOfflineMode() == false)
		{
			// Two exits are possible: when the next menu is MultiIn the player only leaves the
			// room and returns to the deck submenu; otherwise the multiplayer state is cleared and
			// the MainMenu scene is loaded after a black fade.
			System.Action Exit = ()=> {

				//戻るボタンが押された
				LHDebug.Log("OnPushButtonBack()");

				//マルチプレイのデッキ選択メニューに戻る
				if(MainMenu.NextMenu == MainMenu.MenuMode.MultiIn)
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LeaveRoom();

					m_MultiMake.SubMenuChange();
				}
				else
				{
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.LeaveRoom();
					SingletonMonoBehaviour<InGameNetWorkManager>.Instance.MultiClear();
					SingletonMonoBehaviour<LoadEffectManager>.Instance.startLoading();
					//メインメニューに戻る
					//フェードアウト演出を追加
					SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_Black(0.5f, delegate ()
					{
						Application.LoadLevel("MainMenu");
					});
				}
			};

			// The dialog is made a child of this button, placed at y 0 and given depth 1000 so
			// that it draws above the room UI.
			GameObject buttonPrefs = NGUITools.AddChild(this.gameObject, m_ResultWindowPrefs);
			ShopResultPopupWindow win = buttonPrefs.GetComponent<ShopResultPopupWindow>();

			ExtensionClass.SetPosY(buttonPrefs.transform, 0.0f);

			//前後関係調整
			win.Depth = 1000;

			// タイトルと説明文を変更
			LHDebug.LogWarning("IsHost:"+SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_IsHost);
			// These are localization keys, switched to the guest texts when the player is not the
			// host.
			string title = "MultiPlayRoom_Exit_Host_Title";
			string context = "MultiPlayRoom_Exit_Host_Text";
			if(!SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_IsHost)
			{
				title = "MultiPlayRoom_Exit_Gest_Title";
				context = "MultiPlayRoom_Exit_Gest_Text";
			}

			// Confirming fades to black for 0.5 seconds before running Exit; the second callback
			// is empty, so declining runs nothing here.
			win.showTwoBtnWindow(
				Localization.Get(title),
				Localization.Get(context),
				()=>{
					SingletonMonoBehaviour<MainMenu>.Instance.FadeOut_Black(0.5f, Exit);
				},
				()=>{
				},
				false);
		}
	}

	public void OnButton_OK()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsTap)
		{
			return;
		}
		Ready();
	}

	public void OnCancel()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsTap)
		{
			return;
		}
		Cancel();
	}

	/// <summary>
	/// The order is reset to zero between two NOTREADY sends: the first goes through the cached
	/// column, the second through a fresh lookup.
	/// </summary>
	public void Cancel()
	{
		m_ready = false;
		GetPlayerColumn().SendReadyState((int)MultiPlay_PlayerColumn.ReadyState.NOTREADY);

		m_FooterTween.PlayReverse();



		string selfUserId = SingletonMonoBehaviour<InGameNetWorkManager>.Instance.UserId;

		// オーダーを０（未セット）に変更
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.SelectOrderPlyaerCharaInfo(selfUserId,0);

		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GetMyPlyaerCharaInfo(selfUserId).SendReadyState((int)MultiPlay_PlayerColumn.ReadyState.NOTREADY);
	}

	public void OnButton_GO()
	{
		if(!SingletonMonoBehaviour<InGameNetWorkManager>.Instance.IsTap)
		{
			return;
		}
		OnPushButton_GameStart();
	}

	/// <summary>
	/// There is no IsTap check here, so direct callers start the game regardless of the tap gate.
	/// </summary>
	public void OnPushButton_GameStart()
	{
		SingletonMonoBehaviour<InGameNetWorkManager>.Instance.GameStart();
	}

}
