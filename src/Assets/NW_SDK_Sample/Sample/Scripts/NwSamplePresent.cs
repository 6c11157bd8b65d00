/*
 * Keeps a local list of pending presents fetched from the server and lets the sample claim one or
 * all of them. The list request replaces the list with the response entries. Claim requests split
 * IDs into an item array and a unit array by each entry's type. On success the claimed IDs leave
 * the list, and any units received are passed to the NwSampleUnit component on the same
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレゼント処理
/// </summary>
public class NwSamplePresent : MonoBehaviour {
	/// <summary>
	/// プレゼント情報構造体
	/// </summary>
	private class PresentInfo{
		/// <summary>
		/// type is compared with PresentType.ITEM to decide which receive array the id goes into;
		/// name is only displayed.
		/// </summary>
		public int type;
		public string id;
		public string name;
	}

	
	/// <summary>
	/// サンプル
	/// </summary>
	private NwSampleMain sample = null;
	/// <summary>
	/// ユニット情報
	/// </summary>
	private NwSampleUnit unit = null;

	/// <summary>
	/// プレゼント情報（NW通信の結果を保持）
	/// </summary>
	private List<PresentInfo> presentInfos = new List<PresentInfo>();

	// Use this for initialization
	private void Start () {
		// サンプル画面の取得
		sample = this.gameObject.GetComponent<NwSampleMain>();
		// ユニット管理スクリプトの取得
		unit = this.gameObject.GetComponent<NwSampleUnit>();
	}

	/// <summary>
	/// プレゼント情報をクリア
	/// </summary>
	public void ClearPresentInfo() {
		presentInfos.Clear();
	}
	/// <summary>
	/// NW通信開始（プレゼント一覧取得）
	/// </summary>
	public void StartNwCmdPresentList() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdPresentList cmd = new NwCmdPresentList();

		// 作成したコマンドと完了時呼び出しメソッドを指定してNW通信を開始
		sample.GetNetworkManager().Request(cmd, (NetworkManager.Result result) => {
			// The captured cmd is handed to the completion so that its outParam can be read.
			NwCmdPresentListCompleted(cmd, result);
		});
	}
	/// <summary>
	/// NW通信完了（プレゼント一覧取得）
	/// </summary>
	/// <param name="cmd">プレゼント一覧取得コマンド</param>
	/// <param name="result">NW通信処理結果</param>
	private void NwCmdPresentListCompleted(NwCmdPresentList cmd, NetworkManager.Result result) {
		sample.SetVariable( result );

		// 過去の情報をクリア
		presentInfos.Clear();

		// 通信に成功していたら通信結果をメイン情報に格納
		if( result.Error == NetworkError.NoError ) {
			// The list was cleared before this check, so a failed request leaves it empty rather
			// than holding old entries. Each response entry maps _00 to type, _01 to id and _02 to
			// name.
			foreach( var present in cmd.outParam._00) {
				PresentInfo tempPresentInfo = new PresentInfo();

				tempPresentInfo.type = present._00;
				tempPresentInfo.id = present._01;
				tempPresentInfo.name = present._02;

				presentInfos.Add(tempPresentInfo);
			}
		}

		sample.IsBusy = false;
	}
	/// <summary>
	/// NW通信開始（プレゼント受け取り 1つ）
	/// </summary>
	private void StartNwCmdPresentReceiveOne() {
		// With no presents nothing is sent and IsBusy is left untouched.
		if( presentInfos.Count < 1){
			return;
		}

		sample.IsBusy = true;

		// 送信パラメータの作成
		string[] paramId = new string[1];
		paramId[0] = presentInfos[0].id;

		// NW通信に渡す値を指定して
		NetworkManager networkManager = sample.GetNetworkManager();
		// Only the first listed present is claimed. Its id goes into the first argument if it is
		// an item and into the second otherwise, and the unused argument is null.
		if(presentInfos[0].type == (int)BaseDefine.PresentType.ITEM){
			NwCmdPresentReceive cmd = new NwCmdPresentReceive(paramId, null);
			networkManager.Request(cmd, (NetworkManager.Result result) => {
				NwCmdPresentReceiveCompleted(cmd, result);
			});
		}else{
			NwCmdPresentReceive cmd = new NwCmdPresentReceive(null, paramId);
			networkManager.Request(cmd, (NetworkManager.Result result) => {
				NwCmdPresentReceiveCompleted(cmd, result);
			});
		}
	}

	/// <summary>
	/// NW通信開始（プレゼント受け取り 一括受け取り）
	/// </summary>
	private void StartNwCmdPresentReceiveAll() {
		if( presentInfos.Count < 1){
			return;
		}

		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		List<string> paramProductId = new List<string>();
		List<string> paramUnitId = new List<string>();
		// データからアイテムなのかユニットなのか区別してコマンドに登録する
		for(int i = 0; i < presentInfos.Count; i++) {
			// For example, types [ITEM, other, ITEM] with ids a, b, c give product IDs [a, c] and
			// unit IDs [b]. Either array may be empty, but neither is null here.
			if(presentInfos[i].type == (int)BaseDefine.PresentType.ITEM){
				paramProductId.Add(presentInfos[i].id);
			}else{
				paramUnitId.Add(presentInfos[i].id);
			}
		}
		NwCmdPresentReceive cmd = new NwCmdPresentReceive(paramProductId.ToArray(), paramUnitId.ToArray());

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信開始
		sample.GetNetworkManager().Request(cmd, (NetworkManager.Result result) => {
			NwCmdPresentReceiveCompleted(cmd, result);
		});

	}
	/// <summary>
	/// NW通信完了（プレゼント受け取り）
	/// </summary>
	/// <param name="cmd">プレゼント受け取りコマンド</param>
	/// <param name="result">NW通信処理結果</param>
	private void NwCmdPresentReceiveCompleted(NwCmdPresentReceive cmd, NetworkManager.Result result) {
		sample.SetVariable( result );

		if(result.Error == NetworkError.NoError){
			// 通信に成功していたら結果の受け取り
			NwCmdPresentReceive.OutParam outParam = cmd.outParam;

			// プレゼントリストから受け取り済みプレゼントを削除
			for(int presentIndex = 0; presentIndex < outParam._01.Length; presentIndex++) {
				// Removes every entry whose id matches the received present's _01, so duplicates
				// go together and unknown IDs change nothing.
				presentInfos.RemoveAll(p => p.id == outParam._01[presentIndex]._01);
				LHDebug.Log("present_id: " + presentIndex + " " + outParam._01[presentIndex]._01);
			}

			// ユニットを取得したらユニットリストに追加
			for(int unitIndex = 0; unitIndex < outParam._02.Length; unitIndex++) {
				// Forwards each received unit's _00 id, _01 master ID and _04 favorite value to
				// NwSampleUnit's owned list.
				unit.AddUnitInfo(outParam._02[unitIndex]._00, outParam._02[unitIndex]._01, outParam._02[unitIndex]._04);
				LHDebug.Log("unit_id: "  + unitIndex +"is " +outParam._02[unitIndex]._00
								+ "master_id: " + outParam._02[unitIndex]._01
								+ "favorite: " + outParam._02[unitIndex]._04);
			}
		}

		sample.IsBusy = false;
	}

	/// <summary>
	/// OnGUI処理（サンプル画面の最上部のスペースにGUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUILabel() {
		// プレゼントリストの表示
		GUILayout.Label("present.Count: " + presentInfos.Count );
		for(int i = 0; i < presentInfos.Count; i++)
		{
			GUILayout.Label("[" + i + "] id:" + presentInfos[i].id + " type:" + presentInfos[i].type + " name:" + presentInfos[i].name);
		}
	}

	/// <summary>
	/// OnGUI処理（サンプル画面にプレゼント操作GUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUIPresent() {
		sample.BeginSubMenu();

		sample.SetButton("プレゼント一覧取得", () => { StartNwCmdPresentList(); });
		// The claim buttons are drawn only while at least one present is listed.
		if(presentInfos.Count > 0) {
			sample.SetButton("プレゼント受け取り(一個)", () => { StartNwCmdPresentReceiveOne(); });
			sample.SetButton("プレゼント一括受け取り", () => { StartNwCmdPresentReceiveAll(); });
		}
		sample.EndSubMenu(() => {});
	}
}
