/*
 * Sends shop requests through NwSampleMain's NetworkManager: a listing filtered by shopType, plus
 * stamina recovery, battle continue and unit storage purchase. No handler reads response fields;
 * each only records the result with sample.SetVariable and clears the IsBusy flag set before the
 * request.
 */
using UnityEngine;

/// <summary>
/// ショップ
/// </summary>
public class NwSampleShop : MonoBehaviour {
	/// <summary>サンプル</summary>
	private NwSampleMain sample;
	/// <summary>
	/// 購入で使用するstring
	/// </summary>
	private string signedData;
	private string signature;

	private string receipt;
	private string iosProductId;
	/// <summary>ショップのタイプ</summary>
	private int shopType = (int)BaseDefine.ShopType.GEMS;

	// Use this for initialization
	private void Start () {
		// 通信管理クラスを取得する
		sample = this.gameObject.GetComponent<NwSampleMain>();
	}

	/// <summary>
	/// NW通信開始（ショップ一覧取得）
	/// </summary>
	private void StartNwCmdShopList() {
		// shopType is fixed at GEMS, so the listing always asks for that shop type.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdShopList cmd = new NwCmdShopList(shopType);

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdShopListCompleted);
	}

	/// <summary>
	/// NW通信完了（ショップ一覧取得）
	/// </summary>
	/// <param name="result">NW通信処理結果</param>
	private void NwCmdShopListCompleted(NetworkManager.Result result) {
		sample.SetVariable( result );

		// 通信に成功していたら
		if( result.Error == NetworkError.NoError) {
		}

		// Cleared whether the request succeeded or failed.
		sample.IsBusy = false;
	}

	/// <summary>
	/// 購入用パラメータ作成
	/// </summary>
	private void StartShopBuy() {
	}

	/// <summary>
	/// NW通信開始（購入）
	/// </summary>
	private void StartNwCmdShopBuy() {
		sample.IsBusy = true;
		sample.GetNetworkManager().Request(new NwCmdShopList(shopType), NwCmdShopCompleted);
		sample.SetNwCmdButton("購入", new NwCmdShopBuy("dummy", "signedData", "signature", (int)BaseDefine.ShopType.GEMS));
	}

	/// <summary>
	/// NW通信開始（スタミナ回復）
	/// </summary>
	private void StartNwCmdShopRecoverstamina() {
		// Stamina recovery, battle continue and unit storage purchase take no parameters and share
		// NwCmdShopCompleted.
		sample.IsBusy = true;
		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdShopRecoverstamina cmd = new NwCmdShopRecoverstamina();

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdShopCompleted);
	}

	/// <summary>
	/// NW通信開始（戦闘コンティニュー）
	/// </summary>
	private void StartNwCmdShopContinuebattle () {
		sample.IsBusy = true;
		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdShopContinuebattle cmd = new NwCmdShopContinuebattle();

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdShopCompleted);
	}
	/// <summary>
	/// NW通信開始（ユニット枠購入）
	/// </summary>
	private void StartNwCmdShopBuyunitstorage() {
		sample.IsBusy = true;
		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdShopBuyunitstorage cmd = new NwCmdShopBuyunitstorage();

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdShopCompleted);
	}

	/// <summary>
	/// NW通信完了、ショップに対する完了時の処理するとき使う
	/// </summary>
	/// <param name="result">NW通信処理結果</param>
	private void NwCmdShopCompleted(NetworkManager.Result result) {
		// Records the result and clears IsBusy on both success and failure.
		sample.SetVariable( result );

		sample.IsBusy = false;
	}

	/// <summary>
	/// OnGUI処理（サンプル画面の最上部のスペースにGUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUILabel() {
	}

	/// <summary>
	/// OnGUI処理（サンプル画面にショップ操作GUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUIShop() {
		sample.BeginSubMenu();

		sample.SetButton( "ショップ一覧取得", () => { StartNwCmdShopList(); });
		sample.SetButton( "購入", () => { StartShopBuy(); });

		sample.SetButton( "スタミナ回復", () => { StartNwCmdShopRecoverstamina(); });
		sample.SetButton( "戦闘コンティニュー", () => { StartNwCmdShopContinuebattle(); });
		sample.SetButton( "ユニット枠購入", () => { StartNwCmdShopBuyunitstorage(); });

		sample.EndSubMenu(() => {});
	}
}
