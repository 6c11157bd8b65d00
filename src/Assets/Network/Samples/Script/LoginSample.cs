/*
 * A Unity sample component that drives a login flow through a network login component and shows
 * the results with immediate-mode GUI. Start sets up the shared network settings, attaches a login
 * component wired to the shared auth object and request sender, then loads saved credentials from
 * a text asset. Each button starts one asynchronous request, and its callback copies error details
 * and the auth fields back into local fields. Values move between the local fields and auth only
 * at set points: ClearUser, SetDummyTerminalId and the logout button push to auth, and SetVariable
 * pulls from it.
 */
using UnityEngine;
using System;
using Belvotia.Network;

/**
 * ログインサンプル
 */
public class LoginSample : MonoBehaviour
{
	/// <summary>
	/// LitJson maps fields by name, so these names are the JSON keys that SaveData writes and
	/// LoadSaveData reads. A key missing from the file leaves the empty-string default.
	/// </summary>
	public class SampleSaveData
	{
		public string userId = string.Empty;
		public string password = string.Empty;
		public string terminalId = string.Empty;
		public string transferId = string.Empty;
	}
	
	// デバッグ接続先指定用
	private class SampleConfig : NwConfig {
		public SampleConfig() : base()
		{
			// The base constructor runs first, so this assignment replaces whatever base URL it
			// set.
			this.baseURL = "203.0.113.10";
		}

		public	override	string	ClientVersion
		{
			get {
				return "10000";
			}
		}
	};

	// ---- 読み込んだ設定情報 ----
	private SampleSaveData saveData = null;
	/// <summary>
	/// Created in Start and read by OnGUI for the base URL label.
	/// </summary>
	SampleConfig sampleConfig = null;

	// ---- APIで受け取ったデータ ----
	//userId
	private string userId = string.Empty;
	//transferId
	private string transferId = string.Empty;
	//password
	private string password = string.Empty;
	//terminalId
	private string terminalId = string.Empty;
	//token
	private string	token = string.Empty;
	//sessionId
	private string	sessionId = string.Empty;
	
	// ---- 表示情報 ----
	private bool	isBusy = false;
	/// <summary>
	/// Reset to NoError before each request and overwritten from the finished request in
	/// SetVariable.
	/// </summary>
	private	NetworkError	errorCode = NetworkError.NoError;
	private	string	errorMessage;
	private	string	httpMessage;
	private	string	apiCheckerMessage;

	/// <summary>
	/// SetVariable reads the identity values back from this shared object after every request.
	/// </summary>
	private NwAuthBase auth;
	private NwLogin login;
    
	/// <summary>
	/// This path is relative to Application.dataPath. Resources.Load in LoadSaveData finds the
	/// written file only if this folder is a Resources folder in the project.
	/// </summary>
	string saveFileDir = "/BelvotiaFramework/Network/Samples/Resources/";
	string saveFileBase = "LoginSample";

    void Start ()
    {
		// 不要コード、APIを使うのに自前アプリはログイン未対応なので仮で
		sampleConfig = new SampleConfig();
		// Auth and Request are read only after the settings have received this config.
		SingletonMonoBehaviour<NetworkSetting>.Instance.Initialize (sampleConfig);
		
		// 認証管理クラス
		auth = SingletonMonoBehaviour<NetworkSetting>.Instance.Auth;
		
		// 認証用クラス作成
		login = this.gameObject.AddComponent<NwLogin>();
		login.SetAuth(auth);
		login.SetRequest(SingletonMonoBehaviour<NetworkSetting>.Instance.Request);
		
		// 使い回し用のセーブファイルを読む
		LoadSaveData();
	}
	
	// ユーザー情報をクリアして表示もクリア
	private void ClearUser()
	{
		userId = string.Empty;
		password = string.Empty;
		token = string.Empty;
		sessionId = string.Empty;
		// The cleared values are pushed into auth as well, because the next SetVariable copies
		// auth back into the fields and would otherwise restore the old user. Terminal and
		// transfer IDs are left as they are.
		auth.UserId = userId;
		auth.UserPassword = password;
		auth.Token = token;
		auth.SessionId = sessionId;
	}
		
	// ==== 操作 ====
	/*
	 * 新規ユーザーとしてログイン開始
	 */
	public void StartAsNewUser()
	{
		// While isBusy is set, OnGUI hides every button, so a second request can't start until
		// RequestCompleted clears it.
		isBusy = true;
		errorCode = NetworkError.NoError;
		ClearUser();
		
		// 端末IDをランダムに作る
		SetDummyTerminalId();
		
		// 新規ユーザーとしてログイン開始
		login.LoginAsNewUser(
			(req) => {
				LHDebug.Log("end LoginAsNewUser....");
				RequestCompleted(req);
			});
	}
	
	/*
	 * 端末IDを新たに作る
	 */
	private void SetDummyTerminalId()
	{
		// 端末IDをランダムに作る
		terminalId = System.Guid.NewGuid().ToString();
		terminalId = terminalId.Replace(" ", string.Empty);
		terminalId = terminalId.Replace("/", string.Empty);
		terminalId = terminalId.Replace(":", string.Empty);
		LHDebug.Log("terminalId:" + terminalId);
		// 端末IDをアプリ側へもセットする
		auth.TerminalId = terminalId;
	}
	
	/*
	 * 現ユーザーとしてログイン開始
	 */
	public void StartAsExistingUser()
	{
		// Uses the local userId and password, which come from the save file or the last completed
		// request.
		isBusy = true;
		errorCode = NetworkError.NoError;

		// 現ユーザーとしてログイン開始
		login.LoginAsExistingUser(
			userId,
			password,
			(req) => {
				LHDebug.Log("end LoginAsExistingUser....");
				RequestCompleted(req);
			});
	}

	/*
	 * 引き継ぎユーザーとしてログイン開始
	 */
	public void StartAsTransferUser()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		// 引き継ぎユーザーとしてログイン開始
		// 特定のユーザーデータ（userId、password）を取得しようとするときは
		// transferIdも必要。ただパスワードは更新されるので取得後にはuserIdだけでOK
		login.LoginAsTransferUser(
			userId,
			password,
			transferId,
			(req) => {
				LHDebug.Log("end LoginAsTransferUser....");
				RequestCompleted(req);
			});
	}

	/*
	 * 引き継ぎIDを作る
	 */
	public void MakeTransferId()
	{
		isBusy = true;
		errorCode = NetworkError.NoError;

		// SetVariable then copies auth.TransferId into transferId. Once that is non-empty, OnGUI
		// shows the transfer button.
		login.MakeTransferId(
			userId,
			password,
			(req) => {
				LHDebug.Log("end MakeTransferId....");
				RequestCompleted(req);
			});
	}

	/// <summary>
	/// This is the shared callback for all four requests. Fields are updated before isBusy is
	/// cleared, so the buttons reappear only once the request's results are in place.
	/// </summary>
	private void RequestCompleted(NwRequestBase req)
	{
		// 結果により値更新
		SetVariable(req);
		
		isBusy = false;
	}
	
	/*
	 * 結果セット
	 */
	private void SetVariable(NwRequestBase req)
	{
		// Every local field is overwritten, including terminalId and transferId, whether or not
		// the request succeeded.
		errorCode = req.ErrorCode;
		errorMessage = req.ErrorMessage;
		httpMessage = req.HttpMessage;
		apiCheckerMessage = req.ApiCheckerMessage;

		userId = auth.UserId;
		password = auth.UserPassword;
		token = auth.Token;
		transferId = auth.TransferId;
		terminalId = auth.TerminalId;
		sessionId = auth.SessionId;
	}
	
	// ==== セーブデータ関係 ====

	/*
	 * 保存してある使い回し用ユーザデータを読み込む
	 */
	private void LoadSaveData()
	{
		// Yields null when no asset with this name exists, or when the asset is not a TextAsset.
		TextAsset textAsset = Resources.Load(saveFileBase) as TextAsset;
		
		// セーブファイルがあればそのデータを読み込む
		if (textAsset) {
			try {
				saveData = LitJson.JsonMapper.ToObject<SampleSaveData>(textAsset.text);
			} catch (Exception e) {
				// Malformed JSON falls back to the defaults below instead of aborting Start.
				saveData = null;
				LHDebug.Log("LitJson.JsonMapper.ToObject error : " + e.ToString());
			}
		}
		
		// セーブファイルの読み込みに失敗か、ファイルが無い場合
		if (saveData == null) {
			saveData = new SampleSaveData();
		}
		
		// ローカルフィールド変数にセット
		userId = saveData.userId;
		password = saveData.password;
		terminalId = saveData.terminalId;
		transferId = saveData.transferId;
	}

	/*
	 * 現在のデータを保存しておく
	 */
	private void SaveData()
	{
		if (saveData == null) {
			saveData = new SampleSaveData();
		}
		
		saveData.userId = this.userId;
		saveData.password = this.password;
		saveData.terminalId = this.terminalId;
		saveData.transferId = this.transferId;

		// 値をセーブ
		string  json = LitJson.JsonMapper.ToJson(saveData);
		
		// プロジェクト直下にファイル作成
		System.IO.Directory.CreateDirectory(Application.dataPath + saveFileDir);
		string path = Application.dataPath + saveFileDir + saveFileBase + ".txt";
		// Passing false overwrites any existing file instead of appending to it.
		using(System.IO.StreamWriter w = new System.IO.StreamWriter(path, false)){
			w.Write(json);
		}
	}
	
	// ==== GUI ====
    void OnGUI ()
    {
		int x = 10;
		int y = 10;
		float width = 300f;
		float buttonHeight = 30f;
		float buttonSpaceY = 15f;
		int areaWidth = (int)width;
		// With a 720-pixel-high screen and y = 10, the button column is 700 pixels high.
		int areaHeight = Screen.height - 2 * y;

		GUILayout.BeginArea (new Rect(x, y, areaWidth, areaHeight));
		// Exactly one primary button is shown: logout when a session exists, otherwise login as
		// the current user if the userId is valid, otherwise new-user login.
		if(!string.IsNullOrEmpty(sessionId)) {
			if (!isBusy) {
				if (GUILayout.Button ("ログアウト", 
					GUILayout.Width(width),
					GUILayout.Height(buttonHeight))
					) {
					// Logout only clears the session ID locally and in auth, without sending any
					// request. The userId stays, so the next frame offers existing-user login.
					sessionId = string.Empty;
					auth.SessionId = sessionId;
				}
			}
			GUILayout.Space (buttonSpaceY);
		}
		else if(auth.IsValidUserId(userId)) {
			if (!isBusy) {
				if (GUILayout.Button ("現ユーザーでログイン", 
					GUILayout.Width(width),
					GUILayout.Height(buttonHeight))
					) {
					StartAsExistingUser();
				}
			}
			GUILayout.Space (buttonSpaceY);
		} else {
			if (!isBusy) {
				if (GUILayout.Button ("新規ユーザーでログイン", 
					GUILayout.Width(width),
					GUILayout.Height(buttonHeight))
					) {
					StartAsNewUser();
				}
			}
			GUILayout.Space (buttonSpaceY);
		}

		if(auth.IsValidUserId(userId)) {
			if (!isBusy) {
				if (GUILayout.Button ("引き継ぎID取得", 
					GUILayout.Width(width),
					GUILayout.Height(buttonHeight))
					) {
					MakeTransferId();
				}
			}
			GUILayout.Space (buttonSpaceY);
		}

		// Transfer is offered whenever a transfer ID is held, whether it was loaded from the save
		// file or returned by MakeTransferId.
		if (transferId.Length > 0) {
			if (!isBusy) {
				if (GUILayout.Button ("引き継ぎ実行", 
					GUILayout.Width(width),
					GUILayout.Height(buttonHeight))
					) {
					StartAsTransferUser();
				}
			}
			GUILayout.Space (buttonSpaceY);
		}
		
		// その他
		if (!isBusy) {
			GUILayout.Space (buttonSpaceY * 2);
			// 端末IDを変更（実機でログアウトした時と同等）
			if (GUILayout.Button ("端末IDを変更", 
				GUILayout.Width(width),
				GUILayout.Height(buttonHeight))
				) {
				// Replaces only the terminal ID, in the field and in auth. The user fields are
				// kept.
				SetDummyTerminalId();
			}
			GUILayout.Space (buttonSpaceY);
			// 現ユーザーをクリア（端末をリビルドしアプリを立ち上げた時と同等）
			if (GUILayout.Button ("現ユーザーをクリア", 
				GUILayout.Width(width),
				GUILayout.Height(buttonHeight))
				) {
				ClearUser();
			}
			GUILayout.Space (buttonSpaceY);
			// 現在の表示データをセーブ（JSON形式で保存。次回起動時にその値で初期化する機能がある）
			if (GUILayout.Button ("現ユーザーデータをセーブ", 
				GUILayout.Width(width),
				GUILayout.Height(buttonHeight))
				) {
				SaveData();
			}
		}
		
		GUILayout.EndArea ();
		
		// 押ボタン欄終了
		
		// IDなど表示欄
		x = (int)width + 50;
		// The info column starts at x = 300 + 50 = 350 and fills the rest of the screen width.
		areaWidth = Screen.width - x;
		GUILayout.BeginArea (new Rect(x, y, areaWidth, areaHeight));
		GUILayout.Label ("**** LoginSample ****");
		GUILayout.Label ("baseURL:" + sampleConfig.BaseURL);
		GUILayout.Label ("userId: " + userId);
		GUILayout.Label ("password: " + password);
		GUILayout.Label ("token: " + token);
		GUILayout.Label ("transferId: " + transferId);
		GUILayout.Label ("terminalId: " + terminalId);
		GUILayout.Label ("sessionId: " + sessionId);
		GUILayout.Label ("errorCode: " + errorCode);
		GUILayout.Label ("errorMessage: " + errorMessage);
		GUILayout.Label ("httpMessage: " + httpMessage);
		GUILayout.Label ("apiCheckerMessage: " + apiCheckerMessage);
		GUILayout.EndArea ();
    }
}
