/*
 * Sends the tutorial requests of the sample screen: player name, starter choice, tutorial
 * progress, mix and evolution end notices, and serial code entry. One text field feeds both the
 * name request and the serial code request. The progress counter lives on NwSampleMain. Each
 * request sets sample.IsBusy, and one of two completion handlers, which behave identically,
 * records the result and clears the flag.
 */
using UnityEngine;

/// <summary>
/// チュートリアル
/// </summary>
public class NwSampleTutorial : MonoBehaviour {
	/// <summary>サンプル</summary>
	private NwSampleMain sample;

	/// <summary>
	/// Shared by the name and serial code requests; whichever button is pressed sends the current
	/// text.
	/// </summary>
	private string inputText = string.Empty;
	private int unit;

	// Use this for initialization
	private void Start () {
		// 通信管理クラスを取得する
		sample = this.gameObject.GetComponent<NwSampleMain>();
	}

	/// <summary>
	/// NW通信開始（プレイヤー名入力）
	/// </summary>
	private void StartNwCmdName() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdName cmd = new NwCmdName(inputText);

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdNameCompleted);
	}

	/// <summary>
	/// NW通信開始（御三家選択）
	/// </summary>
	private void StartNwCmdTutorialSelect() {
		// Reuses the name completion handler, which behaves the same as the tutorial one.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdTutorialSelect cmd = new NwCmdTutorialSelect(unit);

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdNameCompleted);
	}

	/// <summary>
	/// NW通信完了
	/// </summary>
	/// <param name="result">NW通信処理結果</param>
	private void NwCmdNameCompleted(NetworkManager.Result result) {
		sample.SetVariable( result );

		// 通信に成功していたら
		if( result.Error == NetworkError.NoError) {
		}

		sample.IsBusy = false;
	}

	/// <summary>
	/// NW通信開始（チュートリアル更新）
	/// </summary>
	/// <param name="tutorialProgress">チュートリアルの進捗(1〜9)</param>
	private void StartNwCmdTutorialUpdate(int tutorialProgress) {
		// Sends the given value unchanged; the caller computes it.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdTutorialUpdate cmd = new NwCmdTutorialUpdate(tutorialProgress);

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdTutorialCompleted);
	}

	/// <summary>
	/// NW通信開始（進化終了通知）
	/// </summary>
	private void StartNwCmdTutorialEndevo() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdTutorialEndevo cmd = new NwCmdTutorialEndevo();

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdTutorialCompleted);
	}

	/// <summary>
	/// NW通信開始（合成終了通知）
	/// </summary>
	private void StartNwCmdTutorialEndmix() {
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdTutorialEndmix cmd = new NwCmdTutorialEndmix();

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdTutorialCompleted);
	}

	/// <summary>
	/// NW通信開始（シリアルコード入力）
	/// </summary>
	private void StartNwCmdRewardInput() {
		// Sends the typed serial code together with the TutorialFlag ENABLE value.
		sample.IsBusy = true;

		// 送信パラメータを指定してコマンドオブジェクトを生成
		NwCmdRewardInput cmd = new NwCmdRewardInput(inputText, (int)BaseDefine.TutorialFlag.ENABLE);

		// 作成したコマンドと完了時呼び出しメソッドを渡してNW通信を開始
		sample.GetNetworkManager().Request(cmd, NwCmdTutorialCompleted);
	}
	/// <summary>
	/// NW通信完了
	/// </summary>
	/// <param name="result">NW通信処理結果</param>
	private void NwCmdTutorialCompleted(NetworkManager.Result result) {
		sample.SetVariable( result );

		// 通信に成功していたら
		if( result.Error == NetworkError.NoError) {
		}

		sample.IsBusy = false;
	}

	/// <summary>
	/// OnGUI処理（サンプル画面の最上部のスペースにGUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUILabel() {
	}

	/// <summary>
	/// OnGUI処理（サンプル画面にユニット操作GUIを描画するときに呼ばれるメソッド）
	/// </summary>
	public void OnGUITutorial() {
		sample.BeginSubMenu();

		GUILayout.Label( "プレイヤー名、シリアルコードを入力" );
		// The returned string is written back on each GUI pass so that typed text persists.
		inputText = GUILayout.TextField(inputText, (int)sample.buttonHeight);

		sample.SetSpace(2);
		sample.SetButton( "プレイヤー名入力", () => { StartNwCmdName(); });
		sample.SetButton( "御三家選択", () => { StartNwCmdTutorialSelect(); });
		// Pre-increments sample.TutorialProgress before sending: if it is 3, it becomes 4 and 4 is
		// sent. The increment stays even if the request then fails, so each press moves one step
		// further.
		sample.SetButton( "チュートリアル更新", () => { int index = ++sample.TutorialProgress; StartNwCmdTutorialUpdate(index); });

		sample.SetButton( "合成チュートリアル終了通知", () => { StartNwCmdTutorialEndmix(); });
		sample.SetButton( "進化チュートリアル終了通知", () => { StartNwCmdTutorialEndevo(); });
		sample.SetButton( "シリアルコード入力", () => { StartNwCmdRewardInput(); });

		sample.EndSubMenu(() => {});
	}

}
