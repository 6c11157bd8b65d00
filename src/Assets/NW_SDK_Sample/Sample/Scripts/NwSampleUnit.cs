/*
 * Holds the sample's local list of owned units and sends unit requests built from that list or
 * from two text fields. Units enter the list through AddUnitInfo, which the present screen calls
 * with server data, and leave it when a sale succeeds. The deck request sends the first IDs in the
 * list. Mix, evolve and sale read the text fields through GetFilterIdList, which keeps only the
 * leading non-empty entries. Every request sets sample.IsBusy before sending, and a completion
 * handler clears it after recording the result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ユニット管理
/// </summary>
public class NwSampleUnit : MonoBehaviour {
	/// <summary>
	/// ユニットの情報
	/// </summary>
	private class UnitInfo{
		public string id;
		public int masterId;
		public bool isFavorite = false;

		public UnitInfo(string id, int masterId, int isFavorite) {
			this.id = id;
			this.masterId = masterId;
			// Any value other than IsFavorite.DISABLE counts as favorite: DISABLE gives false, and
			// ENABLE or any other number gives true.
			this.isFavorite = isFavorite != (int)BaseDefine.IsFavorite.DISABLE ? true : false;
		}
		/// <summary>
		/// Used for sold units, where only the id matters; masterId defaults to 0 and favorite to
		/// false.
		/// </summary>
		public UnitInfo(string id, int masterId = 0) {
			this.id = id;
			this.masterId = masterId;
			this.isFavorite = false;
		}
		public override string ToString() {
			// Gives, for example, [u1,5,t] for favorite unit u1 with master ID 5.
			return string.Format("[{0},{1},{2}]", id, masterId, (isFavorite ? "t" : "f"));
		}
	}

	/// <summary>サンプル</summary>
	private NwSampleMain sample = null;
	/// <summary>テキストボックス入力用</summary>
	private string[] tmpUnitStr = new string[2] {string.Empty, string.Empty};

	/// <summary>保有しているユニットの情報</summary>
	private List<UnitInfo> unitInfos = new List<UnitInfo>();

	/// <summary>売却したユニットの情報</summary>
	private List<UnitInfo> saleUnitInfos = new List<UnitInfo>();

	// Use this for initialization
	private void Start() {
		// 通信管理クラスを取得する
		sample = this.gameObject.GetComponent<NwSampleMain>();
	}

	/// <summary>
	/// ユニット情報をクリアする
	/// </summary>
	public void ClearUnitInfo() {
		// Clears only the owned list; the pending sale list is left as is.
		unitInfos.Clear();
	}
	/// <summary>
	/// ユニット情報を生成して保持する
	/// </summary>
	/// <param name="id">ユニットのswf付き個別id</param>
	/// <param name="masterId">ユニットのマスターid</param>
	/// <param name="isFavorite">お気に入り状態</param>
	public void AddUnitInfo(string id, int masterId, int isFavorite) { 
		unitInfos.Add(new UnitInfo(id, masterId, isFavorite));
	}

	/// <summary>
	/// NW通信開始（ユニットデッキ一覧取得）
	/// </summary>
	private void StartNwCmdUnitDecklist() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdUnitDecklist cmd = new NwCmdUnitDecklist();

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdUnitCommonCompleted);
	}

	/// <summary>
	/// NW通信開始（ユニットデッキ編成）
	/// </summary>
	private void StartNwCmdUnitSetdeck() {
		NwCmdUnitSetdeck.InParam inParam = new NwCmdUnitSetdeck.InParam();
		// Builds deck 0 with equip disabled from the first units in list order, capped at
		// DECK_SLOT_MAX. With no units the id array is empty, and the request is still sent.
		inParam.equip = (int)BaseDefine.EquipFlag.DISABLE;
		inParam.deck0 = (int)BaseDefine.IsDeck.TRUE;

		int sendCnt = Math.Min(unitInfos.Count, BaseDefine.DECK_SLOT_MAX);
		inParam.deck0ids = new string[sendCnt];
		for(int i = 0; i < sendCnt; i++) {
			inParam.deck0ids[i] = unitInfos[i].id.ToString();
		}

		sample.IsBusy = true;
		
		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdUnitSetdeck cmd = new NwCmdUnitSetdeck(inParam);
		
		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdUnitCommonCompleted);
	}

	/// <summary>
	/// NW通信開始（ユニット詳細）
	/// </summary>
	/// <param name="id">ユニットのswf付き個別id</param>
	private void StartNwCmdUnitDetail(string id) {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdUnitDetail cmd = new NwCmdUnitDetail(id);

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdUnitCommonCompleted);
	}

	/// <summary>
	/// NW通信開始（ユニット合成）
	/// </summary>
	/// <param name="ids">合成先のユニットのswf付き個別id</param>
	private void StartNwCmdUnitMix(string[] ids) {
		List<string> unitIds = GetFilterIdList(ids);

		// Needs at least two leading IDs: the first becomes the target and the rest are sent as
		// materials. For ["a","b"] the target is a and the materials are [b]. With fewer IDs
		// nothing is sent and IsBusy is not set.
		if(1 < unitIds.Count) {
			string targetId = unitIds[0];
			unitIds.RemoveAt(0);

			sample.IsBusy = true;

			// 送信パラメータを指定してコマンドオブジェクトを生成
			NwCmdUnitMix cmd = new NwCmdUnitMix(targetId, unitIds.ToArray(), (int)BaseDefine.MixType.NONE);

			// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
			sample.GetNetworkManager().Request(cmd, NwCmdUnitCommonCompleted);
		}
	}

	/// <summary>
	/// NW通信開始（ユニット進化）
	/// </summary>
	/// <param name="ids">進化元（同時に合成も行う）</param>
	private void StartNwCmdUnitEvo(string[] ids) {
		List<string> unitIds = GetFilterIdList(ids);

		// Uses the same target-plus-materials split as mixing, again requiring two or more IDs.
		if(1 < unitIds.Count) {
			string targetId = unitIds[0];
			unitIds.RemoveAt(0);

			sample.IsBusy = true;

			// 送信パラメータを指定してコマンドオブジェクトを生成
			NwCmdUnitEvo cmd = new NwCmdUnitEvo(targetId, unitIds.ToArray());

			// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
			sample.GetNetworkManager().Request(cmd, NwCmdUnitCommonCompleted);
		}
	}

	/// <summary>
	/// NW通信開始（ユニット売却）
	/// </summary>
	/// <param name="ids">売却するユニットのswf付き個別id</param>
	private void StartNwCmdUnitSale(string[] ids) {
		// The pending sale list is reset and refilled before sending so the completion knows which
		// IDs to drop. With no usable IDs it stays empty and no request goes out.
		saleUnitInfos.Clear();

		List<string> unitIds = GetFilterIdList(ids);

		// 売却したユニットの情報を生成しておく
		foreach( string id in unitIds) {
			saleUnitInfos.Add(new UnitInfo(id));
		}

		if(0 < saleUnitInfos.Count) {
			sample.IsBusy = true;
			
			// 送信パラメータを指定してコマンドオブジェクトを生成
			NwCmdUnitSale cmd = new NwCmdUnitSale(unitIds.ToArray());
			
			// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
			sample.GetNetworkManager().Request(cmd, NwCmdUnitSaleCompleted);
		}
	}
	/// <summary>
	/// NW通信完了（ユニット売却）
	/// </summary>
	/// <param name="result">NW通信処理結果</param>
	private void NwCmdUnitSaleCompleted(NetworkManager.Result result) {
		sample.SetVariable( result );

		// 通信に成功したら
		if( result.Error == NetworkError.NoError) {
			foreach( UnitInfo sale in saleUnitInfos) {
				// Removes every owned entry whose id matches a sold ID; sold IDs not held locally
				// change nothing. On failure the owned list is kept.
				unitInfos.RemoveAll(u => u.id == sale.id);
			}
		}
		
		sample.IsBusy = false;
	}

	/// <summary>
	/// NW通信開始（お気に入り登録・解除）
	/// </summary>
	/// <param name="id">ユニットのswf付き個別id</param>
	/// <param name="favorite">お気に入り（1:登録、0:解除）</param>
	private void StartNwCmdUnitFavorite(string id, int favorite) {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdUnitFavorite cmd = new NwCmdUnitFavorite(id, favorite);

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdUnitCommonCompleted);
	}

	/// <summary>
	/// NW通信開始（ユニットモードイベント情報取得）
	/// </summary>
	private void StartNwCmdUnitGetmode() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdUnitGetmode cmd = new NwCmdUnitGetmode();

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdUnitCommonCompleted);
	}

	/// <summary>
	/// NW通信完了
	/// </summary>
	/// <param name="result">NW通信処理結果</param>
	private void NwCmdUnitCommonCompleted(NetworkManager.Result result) {
		sample.SetVariable( result );

		if( result.Error == NetworkError.NoError) {
			//  通信成功時の処理

		}

		sample.IsBusy = false;
	}

	/// <summary>
	/// NW送信用のId一覧を取得する（入力の先頭から空でないものを順に集める）
	/// </summary>
	/// <param name="ids">対象ID情報</param>
	private List<string> GetFilterIdList(string[] ids) {
		List<string> filterIdList = new List<string>();

		// Stops at the first null or empty entry: ["a","","b"] yields [a], and ["","b"] yields an
		// empty list.
		foreach(string id in ids) {
			if(!string.IsNullOrEmpty(id)) {
				filterIdList.Add(id);
			} else {
				break;
			}
		}

		return filterIdList;
	}

	/// <summary>
	/// OnGUI処理（サンプル画面の最上部のスペースにGUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUILabel() {
		GUILayout.Label("unit.Count: " + unitInfos.Count );

		if( 0 < unitInfos.Count) {
			string idstr = "(";
			for( int i = 0; i < unitInfos.Count; i++) {
				idstr += unitInfos[i].ToString() + ",";
			}
			// Each unit appends its text and a comma, and the last comma is cut here; two units
			// give ([a,1,f],[b,2,t]). The count check means there is always a comma to cut.
			idstr = idstr.Substring(0, idstr.Length - 1);
			GUILayout.Label(idstr + ")");
		}
	}

	/// <summary>
	/// OnGUI処理（サンプル画面にユニット操作GUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUIUnit() {
		sample.BeginSubMenu();

		for(int i = 0; i < tmpUnitStr.Length; i++) {
			GUILayout.Label("ユニット指定その" + (i + 1));
			// Written back on each pass so typed IDs persist. Detail and favorite use only the
			// first field, while mix, evolve and sale take both.
			tmpUnitStr[i] = GUILayout.TextField(tmpUnitStr[i], (int)sample.buttonHeight);
		}

		sample.SetSpace(2);
		sample.SetButton("ユニット詳細", () => { StartNwCmdUnitDetail(tmpUnitStr[0]); });
		sample.SetButton("ユニット合成", () => { StartNwCmdUnitMix(tmpUnitStr); });
		sample.SetButton("ユニット進化", () => { StartNwCmdUnitEvo(tmpUnitStr); });
		sample.SetButton("ユニット売却", () => { StartNwCmdUnitSale(tmpUnitStr); });
		sample.SetButton("ユニットお気に入り登録", () => { StartNwCmdUnitFavorite(tmpUnitStr[0], (int)BaseDefine.IsFavorite.ENABLE); });
		sample.SetButton("ユニットお気に入り解除", () => { StartNwCmdUnitFavorite(tmpUnitStr[0], (int)BaseDefine.IsFavorite.DISABLE); });
		sample.SetButton("ユニットモードイベント情報取得", () => { StartNwCmdUnitGetmode(); });

		sample.EndSubMenu(() => {});
	}

	/// <summary>
	/// OnGUI処理（サンプル画面にユニットのデッキ編成操作GUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUIUnitDeck() {
		sample.BeginSubMenu();

		sample.SetButton("デッキ一覧取得", () => { StartNwCmdUnitDecklist(); });
		sample.SetButton("デッキ編成", () => { StartNwCmdUnitSetdeck(); });

		sample.EndSubMenu(() => {});
	}
}
