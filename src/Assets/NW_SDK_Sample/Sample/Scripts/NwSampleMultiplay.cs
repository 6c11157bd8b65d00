/*
 * Drives the multiplayer part of the sample screen. Each button drawn by OnGUIMultiplay or
 * OnGUIMultiplayUnit builds one multiplayer command and sends it through the NetworkManager of the
 * NwSampleMain component on the same GameObject. Every sender sets sample.IsBusy before its
 * request, and the completion callback clears it after passing the result to sample.SetVariable.
 * Room registration stores the returned room ID and token on sample, and the deck-select and
 * host-change requests read the room ID from there. The per-user ID and clear-flag arrays are
 * seeded in Start, and the IDs can then be edited in the GUI.
 */
using UnityEngine;

/// <summary>
/// マルチプレイ
/// </summary>
public class NwSampleMultiplay : MonoBehaviour {
	/// <summary>ユーザ人数</summary>
	private const int UserNum = 4;
	/// <summary>サンプル</summary>
	private NwSampleMain sample = null;
	/// <summary>選択するデッキ番号</summary>
	private int deckNo = 0;
	/// <summary>
	/// One user ID per participant slot, sent as-is with the host stage-start request. Slot 0 holds
	/// the local user; the other slots start as "0" until typed into the GUI.
	/// </summary>
	private string[] userIds = new string[UserNum];
	/// <summary>ユーザごとのクリアフラグ</summary>
	private int[] userClearFlags = new int[UserNum];

	// マルチプレイ用固定値
	private int dungeonType = (int)BaseDefine.DungeonType.MULTIPLAY;
	/// <summary>
	/// These fixed values are passed as request parameters, and nothing in this class changes them.
	/// </summary>
	private int areaId = 1;
	private int stageId = 1;
	private int unitId = 1;
	private int strengthType = 1;

	// Use this for initialization
	private void Start() {
		// 通信管理クラスを取得する
		sample = this.gameObject.GetComponent<NwSampleMain>();

		// Slot 0 gets the local user from sample.Auth and is marked CLEAR. Slots 1 to 3 (UserNum
		// is 4) get ID "0" and flag MIDDLE. StartNwCmdMultiplayClear sends this flag array
		// unchanged.
		userIds[0] = sample.Auth.UserId.ToString();
		userClearFlags[0] = (int)BaseDefine.ClearFlag.CLEAR;
		for( int i = 1; i < UserNum; i++) {
			userIds[i] = "0";
			userClearFlags[i] = (int)BaseDefine.ClearFlag.MIDDLE;
		}
	}

	/// <summary>
	/// NW通信開始（マルチプレイ用ルーム登録）
	/// </summary>
	private void StartNwCmdMultiplayRegister() {
		// The callback clears this at its end, on both success and failure.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayRegister cmd = new NwCmdMultiplayRegister(dungeonType, areaId, stageId);

		// コマンド実行後に呼ばれるメソッドからコマンド情報にアクセスできるようラムダ式でラップしておく
		sample.GetNetworkManager().Request(cmd, (NetworkManager.Result result) => {
			// 変数ビューに値をセットする
			sample.SetVariable(result);

			// 通信に成功していたら空きルームのroomId・Tokenを取得する
			if( result.Error == NetworkError.NoError ) {
				// On success the response's _01 is stored as the room ID and _02 as the token.
				// They are kept on sample, so later deck-select and host-change requests pick up
				// the room ID.
				sample.RoomId    = cmd.outParam._01;
				sample.RoomToken = cmd.outParam._02;

				LHDebug.Log("roomId: "    + sample.RoomId);
				LHDebug.Log("roomToken: " + sample.RoomToken);

				sample.PackTest();
			}

			sample.IsBusy = false;
			return;
		});
	}

	/// <summary>
	/// NW通信開始（マルチプレイ用ルームステージ開始）
	/// </summary>
	private void StartNwCmdMultiplaySelectdeck() {
		// Sends whatever sample.RoomId holds, whether it came from the last registration or was
		// typed into the room ID field.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplaySelectdeck cmd = new NwCmdMultiplaySelectdeck(dungeonType, sample.RoomId, deckNo);

		// NW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdMultiplayCompleted);
	}

	/// <summary>
	/// NW通信開始（マルチプレイ用ステージ開始）
	/// </summary>
	private void StartNwCmdMultiplayStart() {
		// Sends the whole userIds array as edited in the GUI, including slots still at "0".
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayStart cmd = new NwCmdMultiplayStart(dungeonType, userIds);

		// successCallbackを指定してNW通信を開始
		sample.GetNetworkManager().Request(cmd, (NetworkManager.Result result) => {
			// NW通信処理完了
			NwCmdMultiplayCompleted(result);

			// 通信に成功していたらバトルデータのアセットバンドルをダウンロードして、アセットバンドルロード処理を開始
			if( result.Error == NetworkError.NoError ) {
				// By this point NwCmdMultiplayCompleted has already recorded the result and
				// cleared IsBusy. On success the bundle named by outParam._08 is queued for the
				// Game load timing, and loading starts at once.
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle( cmd.outParam._08, AssetBundleManager.LoadTiming.Game);
				sample.StartLoadAssetBundle();
			}
		});
	}

	/// <summary>
	/// NW通信開始（マルチプレイ用ステージ開始（その他））
	/// </summary>
	private void StartNwCmdMultiplayGueststart() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayGueststart cmd = new NwCmdMultiplayGueststart(dungeonType);

		// successCallbackを指定してNW通信を開始
		sample.GetNetworkManager().Request(cmd, (NetworkManager.Result result) => {
			// NW通信処理完了
			NwCmdMultiplayCompleted(result);

			// 通信に成功していたらバトルデータのアセットバンドルをダウンロードして、アセットバンドルロード処理を開始
			if( result.Error == NetworkError.NoError ) {
				// Same flow as the host start, but the guest response carries the bundle name in
				// _01 instead of _08.
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ReserveDownloadAssetBundle( cmd.outParam._01, AssetBundleManager.LoadTiming.Game);
				sample.StartLoadAssetBundle();
			}
		});
	}

	/// <summary>
	/// NW通信開始（マルチプレイ用ホスト変更）
	/// </summary>
	private void StartNwCmdMultiplayChagehost() {
		// Like deck select, this targets the current sample.RoomId.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayChangehost cmd = new NwCmdMultiplayChangehost(dungeonType, sample.RoomId);

		// NW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdMultiplayCompleted);
	}

	/// <summary>
	/// NW通信開始（マルチプレイ用ステージ成功）
	/// </summary>
	private void StartNwCmdMultiplayClear() {
		// Sends the seeded per-user clear flags (local user CLEAR, others MIDDLE), with "0" and 0
		// as the remaining arguments.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayClear cmd = new NwCmdMultiplayClear(dungeonType, userClearFlags, "0", 0);

		// NW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdMultiplayCompleted);
	}
	/// <summary>
	/// NW通信開始（マルチプレイ用ステージ成功（その他））
	/// </summary>
	private void StartNwCmdMultiplayGuestclear() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayGuestclear cmd = new NwCmdMultiplayGuestclear(dungeonType, 0);

		// NW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdMultiplayCompleted);
	}
	/// <summary>
	/// NW通信開始（マルチプレイ用ステージ失敗）
	/// </summary>
	private void StartNwCmdMultiplayFail() {
		// Host and guest failure both report the MIDDLE flag.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayFail cmd = new NwCmdMultiplayFail(dungeonType, (int)BaseDefine.ClearFlag.MIDDLE);

		// NW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdMultiplayCompleted);
	}
	/// <summary>
	/// NW通信開始（マルチプレイ用ステージ失敗（その他））
	/// </summary>
	private void StartNwCmdMultiplayGuestfail() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayGuestfail cmd = new NwCmdMultiplayGuestfail(dungeonType, (int)BaseDefine.ClearFlag.MIDDLE);

		// NW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdMultiplayCompleted);
	}
	/// <summary>
	/// NW通信開始（マルチプレイ用ユニットレベルアップ開始）
	/// </summary>
	private void StartNwCmdMultiplayunitLevelup() {
		// The unit commands send the fixed unitId and strengthType fields.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayunitLevelup cmd = new NwCmdMultiplayunitLevelup(unitId, strengthType);

		// NW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdMultiplayCompleted);
	}
	/// <summary>
	/// NW通信開始（マルチプレイ用ユニット解散）
	/// </summary>
	private void StartNwCmdMultiplayunitUnitopen() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayunitUnitopen cmd = new NwCmdMultiplayunitUnitopen(unitId);

		// NW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdMultiplayCompleted);
	}
	/// <summary>
	/// NW通信開始（マルチプレイ用デッキ数設定）
	/// </summary>
	private void StartNwCmdMultiplayunitDeckset() {
		// Passes the same fixed unitId for all five deck arguments.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdMultiplayunitDeckset cmd = new NwCmdMultiplayunitDeckset(unitId, unitId, unitId, unitId, unitId);

		// NW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdMultiplayCompleted);
	}

	/// <summary>
	/// NW通信完了（返り値は受け取らない）
	/// </summary>
	/// <param name="result">NW通信処理結果</param>
	private void NwCmdMultiplayCompleted(NetworkManager.Result result) {
		// Shared completion for requests whose response fields are not read. It records the result
		// and clears IsBusy on success and failure alike. The stage-start callbacks call it first
		// and then act on success themselves.
		sample.SetVariable(result);

		// 通信に成功していたら
		if( result.Error == NetworkError.NoError) {
			//  受信したレスポンスが不要な場合はノーチェック
		}

		sample.IsBusy = false;
	}

	/// <summary>
	/// OnGUI処理（サンプル画面の最上部のスペースにGUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUILabel() {
	}

	/// <summary>
	/// OnGUI処理（サンプル画面にマルチプレイ用GUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUIMultiplay() {
		sample.BeginSubMenu();

		for( int i = 0; i < userIds.Length; i++) {
			// Runs every GUI pass. Each text field returns the possibly edited string, and writing
			// it back keeps the typed text; there is one field per slot.
			userIds[i] = GUILayout.TextField(userIds[i], (int)sample.buttonHeight);
		}

		GUILayout.Label("ルームID:");
		// Writing back to sample.RoomId lets a typed room ID replace the one stored by
		// registration.
		sample.RoomId = GUILayout.TextField(sample.RoomId, (int)sample.buttonHeight);

		sample.SetSpace(1);
		sample.SetButton("共闘ルーム登録", () => { StartNwCmdMultiplayRegister(); });
		sample.SetButton("デッキ決定", () => { StartNwCmdMultiplaySelectdeck(); });
		sample.SetButton("ステージ開始(host)", () => { StartNwCmdMultiplayStart(); });
		sample.SetButton("ステージ開始(その他)", () => { StartNwCmdMultiplayGueststart(); });
		sample.SetButton("ホスト変更", () => { StartNwCmdMultiplayChagehost(); });

		sample.SetButton("ステージ成功(host)", () => { StartNwCmdMultiplayClear(); });
		sample.SetButton("ステージ成功(その他)", () => { StartNwCmdMultiplayGuestclear(); });
		sample.SetButton("ステージ失敗(host)", () => { StartNwCmdMultiplayFail(); });
		sample.SetButton("ステージ失敗(その他)", () => { StartNwCmdMultiplayGuestfail(); });

		sample.EndSubMenu(() => {});
	}

	/// <summary>
	/// OnGUI処理（サンプル画面にマルチプレイ用ユニット操作GUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUIMultiplayUnit() {
		sample.BeginSubMenu();

		GUILayout.Label("ユニットID:");
		sample.SetSpace(1);
		sample.SetButton("共闘用ユニットレベルアップ", () => { StartNwCmdMultiplayunitLevelup(); });
		sample.SetButton("共闘用ユニット解散", () => { StartNwCmdMultiplayunitUnitopen(); });
		sample.SetButton("共闘用デッキ設定", () => { StartNwCmdMultiplayunitDeckset(); });

		sample.EndSubMenu(() => {});
	}
}
