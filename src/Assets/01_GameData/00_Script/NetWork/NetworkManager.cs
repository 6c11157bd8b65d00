/*
 * Runs every server request for the game as a singleton. Initialize loads saved credentials into
 * the auth object and starts a boot sequence that fetches server settings, plus an Entry request
 * when no user id is stored. Request hands commands to the shared request object and runs them in
 * a coroutine; batches that arrive while one is in flight are pooled. After a success the pool
 * drains one batch at a time; after a failure every pooled batch is aborted. Each batch ends in
 * Callback, which fires the one-shot per-request delegate, then the persistent RequestCompleted
 * event, and on success saves the credentials locally. On app pause, selected last commands and
 * stage state can be saved so a suspended battle can be restored later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NetworkManager : SingletonMonoBehaviour<NetworkManager> {

	/// <summary>
	/// Fixed outcome of one batch, passed to every completion delegate and kept as the value
	/// GetResult returns.
	/// </summary>
	public class Result {
		NetworkError error;
		string errorMessage;
		string httpMessage;
		string apiCheckerMessage;

		/// <summary>
		/// An empty Result means success, with all three messages empty.
		/// </summary>
		public Result() : this(NetworkError.NoError, string.Empty, string.Empty, string.Empty) {
		}
		public Result(NetworkError error, string errorMessage = "", string httpMessage = "", string apiCheckerMessage = "") {
			this.error = error;
			this.errorMessage = errorMessage;
			this.httpMessage = httpMessage;
			this.apiCheckerMessage = apiCheckerMessage;
		}

		public NetworkError Error {	get { return error; } }
		public string ErrorMessage {	get { return errorMessage; } }
		public string HttpMessage {	get { return httpMessage; } }
		public string ApiCheckerMessage {	get { return apiCheckerMessage; } }
	}

	public delegate void CompletedDelegate(Result result);
	/// <summary>
	/// Persistent subscribers, called after every batch whatever its outcome.
	/// </summary>
	public event CompletedDelegate RequestCompleted;
	/// <summary>
	/// Holds only the delegates for the batch now finishing; Callback clears it before invoking, so
	/// each delegate fires once.
	/// </summary>
	event CompletedDelegate TempRequestCompleted;

	#region メンバ
	/// <summary>
	/// Overwritten by each Callback; after a pool abort it holds the last Abort result.
	/// </summary>
	Result result;
	public Result GetResult() { return result; }

	LocalSaveDataManager.NetworkInfo networkInfo;
	/// <summary>
	/// Only read for logging in StartBoot.
	/// </summary>
	bool isBoot;
	public bool IsBoot {
		get { return isBoot; }
		set { isBoot = value; }
	}
	bool isReady;
	public bool IsReady {	get { return isReady; } }
	/// <summary>
	/// Cleared by every Request call, even one that is only pooled, and set when StartCmd finishes
	/// the running batch; StartBoot and StartResume poll it.
	/// </summary>
	bool isDone;
	public bool IsDone {	get { return isDone; } }
	/// <summary>
	/// True only while DoApi runs; Request pools new batches while it is set.
	/// </summary>
	bool isBusy;
	public bool IsBusy {	get { return isBusy; } }

	/// <summary>
	/// Set when the last result was turned into Retry.
	/// </summary>
	bool isRetry;
	public bool IsRetry {	get { return isRetry; } }
	/// <summary>
	/// StartCmd resets this to false when a batch finishes, so a RetryAccepted call made while the
	/// request is still running is discarded.
	/// </summary>
	bool isRetryAccepted;
	public bool IsRetryAccepted {	get { return isRetryAccepted; } }
	public bool EnableRetry { get; set; }

	bool isInitialized;
	/// <summary>
	/// Set by StartResume while NeedSuspendSave is on, so any error from the resume is reported as
	/// Abort.
	/// </summary>
	bool isIgnoreError;

	/// <summary>
	/// Copied from the request object by DoApi and reset by RequestCmd before each batch.
	/// </summary>
	NetworkError errorCode;
	string errorMessage;
	string httpMessage;
	string apiCheckerMessage;

	NetworkConfig config;
	public NetworkConfig Config {	get { return config; } }
	NwAuthBase auth;
	public NwAuthBase Auth {	get { return auth; } }
	NwRequestBase request;

	/// <summary>
	/// Latest command instance per runtime type, kept across requests; GetCmd reads it, the suspend
	/// save persists two entries, and LoadSuspendedNwCmd refills those two entries only when they
	/// are absent.
	/// </summary>
	Dictionary<Type, NwCmdBase> lastCmds = new Dictionary<Type, NwCmdBase>();
	/// <summary>
	/// The running batch and its callback, kept so a retry can resend exactly the same batch.
	/// </summary>
	List<NwCmdBase> lastReqCmds;
	CompletedDelegate lastReqFunc;
	/// <summary>
	/// A batch deferred while busy; the list is drained first in, first out.
	/// </summary>
	class RequestPool {
		public List<NwCmdBase> cmds;
		public CompletedDelegate func;
		public RequestPool(List<NwCmdBase> cmds, CompletedDelegate func) {
			this.cmds = cmds;
			this.func = func;
		}
	}
	List<RequestPool> requestPool = new List<RequestPool>();


	string displayUserId;
	public string DisplayUserId {	get { return displayUserId; } }
	/// <summary>
	/// Reads auth, so it is valid only after Initialize has set it.
	/// </summary>
	public string DisplayUserName { get { return auth.UserName; } }
	public string DisplayTransferId { get { return auth.TransferId; } }

	string displayClientVersion;
	public string DisplayClientVersion {	get { return displayClientVersion; } }

	public bool NeedSuspendSave { get; set; }
	public bool ExistSuspendSave { get; private set; }

	#endregion


	#region 初期化
	/// <summary>
	/// Runs once. NetworkSetting must be initialized before its Auth and Request are read, and auth
	/// must exist before credentials, device and terminal id are written into it.
	/// </summary>
	public void Initialize(NetworkConfig config) {
		if (isInitialized)
		{
			return; // 初回取得が成功済みならスキップ
		}
		else { isInitialized = true; }

		this.config = config;
		SingletonMonoBehaviour<NetworkSetting>.Instance.Initialize(config);
		SingletonMonoBehaviour<AssetBundleManager>.Instance.Initialize(config);
		auth = SingletonMonoBehaviour<NetworkSetting>.Instance.Auth;
		SetLoadDataToAuth();
		request = SingletonMonoBehaviour<NetworkSetting>.Instance.Request;

		SetDevice();
		SetTerminalId();
		SetDisplayClientVersion(config.ClientVersion);

		// APIErrorWindowのイベントをセット
		SingletonMonoBehaviour<NetworkManager>.Instance.RequestCompleted += new NetworkManager.CompletedDelegate(SingletonMonoBehaviour<NwErrorManager>.Instance.cbErrorWindow);

		// isReady turns true when this coroutine ends, whether or not boot succeeded.
		StartCoroutine(StartBoot());
	}

	/// <summary>
	/// Copies the saved user id, password and data version into auth; Callback writes the same
	/// three fields back after each successful request.
	/// </summary>
	public void SetLoadDataToAuth() {
		// ローカルで保存しているセッション情報をAuthにセットする
		SingletonMonoBehaviour<LocalSaveDataManager>.Instance.LoadUserInfo();
		auth.UserId = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.userInfo.userId;
		auth.UserPassword = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.userInfo.password;
		auth.DataVersion = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.userInfo.dataVersion;
		SingletonMonoBehaviour<NetworkManager>.Instance.SetDisplayUserId(auth.UserId);
	}

	#endregion


	#region リクエスト（パブリック）
	/// <summary>
	/// Drops every persistent subscriber, including the error-window handler that Initialize adds.
	/// </summary>
	public void ClearRequestCompletedEvent( )
	{
		this.RequestCompleted = null;
	}
	public void Request(NwCmdBase cmd, CompletedDelegate func = null) {
		List<NwCmdBase> cmds = new List<NwCmdBase>();
			cmds.Add(cmd);
		Request(cmds, func);
	}

	/// <summary>
	/// A pooled batch keeps its own func, which is attached only when the batch is dequeued and
	/// rerun.
	/// </summary>
	public void Request(List<NwCmdBase> cmds, CompletedDelegate func = null) {

		NwLogger.AddLog("=====================================================================================");
		NwLogger.WriteLog("stack trace: " + StackTraceUtility.ExtractStackTrace());
		isDone = false;

		if (isBusy)
		{	// 進行中ならプールする
			RequestPool pool = new RequestPool(cmds, func);
			requestPool.Add(pool);
			return;
		}

		// クリアーされたら再度取れるように保持しておく
		lastReqCmds = cmds;
		lastReqFunc = func;

		// Added with += because Callback empties TempRequestCompleted before invoking it, so a
		// func from a previous batch is never called twice.
		if (func != null) TempRequestCompleted += func;

		ClearCmd();
		foreach (NwCmdBase cmd in cmds) {
			AddCmd( cmd );
		}
		RequestCmd();
	}
	/// <summary>
	/// Keys are the runtime types recorded by AddCmd, so only an instance whose exact type is T is
	/// found; returns null when none has been sent or restored.
	/// </summary>
	public T GetCmd<T>() where T : NwCmdBase {
		Type key_type = typeof(T);
		if (lastCmds.ContainsKey(key_type)) {
			return lastCmds[key_type] as T;
		} else {
			return null;
		}
	}
	/// <summary>
	/// Returns a copy, so callers cannot change lastCmds through it.
	/// </summary>
	public List<NwCmdBase> GetCmdList() {
		return new List<NwCmdBase>(lastCmds.Values);
	}
	/// <summary>
	/// Releases the wait loop in StartCmd that holds a Retry result before resending.
	/// </summary>
	public void RetryAccepted() {
		isRetryAccepted = true;
	}
	#endregion


	#region リクエスト（プライベート）
	void ClearCmd() {
	}
	/// <summary>
	/// A later command of the same type replaces the earlier entry in lastCmds.
	/// </summary>
	void AddCmd(NwCmdBase cmd) {
		request.AddCmd( cmd );
		lastCmds[cmd.GetType()] = cmd;
	}
	void RequestCmd() {
		errorCode		= NetworkError.NoError;
		errorMessage	= string.Empty;
		httpMessage     = string.Empty;
		apiCheckerMessage = string.Empty;
		StartCoroutine( StartCmd() );
	}
	/// <summary>
	/// The flag order matters: isBusy is cleared before Callback, so a Request made from inside a
	/// handler runs at once instead of being pooled.
	/// </summary>
	IEnumerator StartCmd() {
		isBusy = true;
		yield return StartCoroutine( DoApi() );
		isBusy = false;
		isDone = true;
		isRetryAccepted = false;

		if(errorCode != NetworkError.NoError)
		{
			// Abort is not a retry case in CheckRetry, so an ignored error is never retried.
			if(isIgnoreError) { errorCode = NetworkError.Abort; }
		}

		// リトライの処理 OnApplicationPuaseのときは行わない
		if(EnableRetry && CheckRetry(errorCode)) {
			errorCode = NetworkError.Retry;
			isRetry = true;
		}
		else { isRetry = false;	}

		if(errorCode != NetworkError.NoError) {
			Debug.Log("@@@@@@@@@@@@@@@@@@@@ NetworkError: " + errorCode);
		}

		// Listeners see the Retry result before the wait starts; the batch's func has been
		// consumed here, which is why the resend passes lastReqFunc again.
		Callback(errorCode, errorMessage, httpMessage, apiCheckerMessage);

		// リトライの処理
		if(errorCode == NetworkError.Retry)
		{
			// Polls once per frame until RetryAccepted is called.
			while(isRetryAccepted == false) {
				yield return null;
			}
			// Batches pooled meanwhile stay in the pool and run after this resend succeeds.
			Request( lastReqCmds, lastReqFunc );
		}
		else
		if(requestPool.Count > 0) { 
			// Only the head of the pool is started; its own StartCmd starts the next, so the pool
			// drains one batch per completion.
			if(errorCode == NetworkError.NoError) {
				List<NwCmdBase> cmds = requestPool[0].cmds;
				CompletedDelegate func = requestPool[0].func;
				requestPool.RemoveAt(0);
				Request(cmds, func);
			} else {
				foreach(RequestPool req in requestPool) {
					// 	エラーの場合はプールされている全てのデリゲートにキャンセル完了をコールする
					if(req.func != null) this.TempRequestCompleted += req.func;
					// Each call also fires RequestCompleted and overwrites result, so persistent
					// listeners get one Abort per pooled batch.
					Callback(NetworkError.Abort);
				}
				requestPool.Clear();
			}
		}
	}

	/// <summary>
	/// Only NotConnected and Timeout can become Retry.
	/// </summary>
	bool CheckRetry(NetworkError error) {
		switch (error) {
			case NetworkError.NotConnected:
			case NetworkError.Timeout:
				return true;
			default:
				return false;
		}
	}

    void Callback(NetworkError error, string message="", string httpMessage="", string apiCheckerMessage="") {
		result = new Result(error, message, httpMessage, apiCheckerMessage);

		if (TempRequestCompleted != null) {
			// The event is copied and cleared before invocation, so a handler that calls Request
			// can attach its new func without it being wiped.
			CompletedDelegate temp = this.TempRequestCompleted;
			this.TempRequestCompleted = null;
			if (temp != null) temp(result);
		}

		if (RequestCompleted != null) {
			RequestCompleted(result);
		}
		// Persists whatever credentials the command left in auth, such as the id and password that
		// Entry sets.
		if (error == NetworkError.NoError) {
			LHDebug.Log("********* NetworkManager.Callback: ");
			LocalSaveDataManager manager	= SingletonMonoBehaviour<LocalSaveDataManager>.Instance;
			manager.userInfo.Set(auth.UserId, auth.UserPassword, auth.DataVersion);
			manager.SaveUserInfo();
			SetDisplayUserId(auth.UserId);
		}
	}
  	/// <summary>
  	/// Waits until the shared request object is idle, sends, waits for completion, then copies its
  	/// outcome into this manager's error fields.
  	/// </summary>
  	IEnumerator DoApi() {
        while (request.IsBusy) {
            yield return null;
        }

		request.Request();

		while (!request.IsDone) {
			yield return null;
		}
		this.errorCode			= request.ErrorCode;
		this.errorMessage		= request.ErrorMessage;
		this.httpMessage        = request.HttpMessage;
		this.apiCheckerMessage  = request.ApiCheckerMessage;
   }

    #endregion
    
	#region 端末・ユーザー・クライアント関連

	/// <summary>
	/// Keeps the model text before the first comma and removes the spaces, e.g. "Model X, rev2"
	/// becomes "ModelX".
	/// </summary>
	void SetDevice() {
		string device_name	= SystemInfo.deviceModel.Split(',')[0];
		device_name	= device_name.Replace(" ", string.Empty);
		string user_agent	= "iPhone";
		user_agent	= "Android";

		auth.DeviceName	= device_name;
		auth.UserAgent	= user_agent;
	}
    
    /// <summary>
    /// A terminal id is generated once, saved, and reused on later launches.
    /// </summary>
    void SetTerminalId() {
		string terminal_id = SingletonMonoBehaviour<LocalSaveDataManager>.Instance.LoadTerminalInfo();
		if(string.IsNullOrEmpty(terminal_id))
		{
			terminal_id = Guid.NewGuid().ToString();
			SingletonMonoBehaviour<LocalSaveDataManager>.Instance.SaveTerminalInfo(terminal_id);
		}
		auth.TerminalId	= terminal_id;
		LHDebug.Log("**** terminalId: " + terminal_id);
	}
    
	/// <summary>
	/// A valid id such as "123" becomes "ID:123"; an invalid one gives an empty string.
	/// </summary>
	public void SetDisplayUserId(string userId) {
		if (auth.IsValidUserId(userId)) {
			displayUserId	= string.Format("ID:{0}", userId.ToString() );
		} else {
			displayUserId	= string.Empty;
		}
		LHDebug.Log("displayUserId: " + displayUserId);
    }

	void SetDisplayClientVersion(string versionStr) {
		displayClientVersion	= config.DisplayClientVersion;
		LHDebug.Log("displayClientVersion: " + displayClientVersion);
	}

    #endregion
    

	#region Boot, Resume
	/// <summary>
	/// Fetches server settings for the configured stage; values from the server replace config
	/// entries only when non-empty.
	/// </summary>
	public IEnumerator StartBoot() {
		errorCode		= NetworkError.NoError;

		NwCmdBoot cmd	= new NwCmdBoot(config.Stage);
		Request(cmd);
		while (!isDone) {
			yield return null;
		}

        if (result.Error == NetworkError.NoError) {
			// Every slash is removed, e.g. "host/api/" becomes "hostapi".
			string url		= cmd.ServerURL.Replace("/", string.Empty);
			if (!string.IsNullOrEmpty(url)) {
				config.BaseURL	= url;
			}
            if (!string.IsNullOrEmpty(cmd.Stage)) {
				config.Stage	= cmd.Stage;
			}
			if (!string.IsNullOrEmpty(cmd.WebviewURL))
			{
				config.WebviewURL = cmd.WebviewURL;
			}
            
			LHDebug.Log("****** Boot:" + isBoot + " url:" + config.BaseURL + " stage:" + config.Stage);

			// With no user id restored from local save, an Entry request obtains one, and Callback
			// then saves it.
			if (auth.UserId == string.Empty) {
				Request(new NwCmdEntry());
				while (!isDone) {
					yield return null;
				}
			}
            
			LHDebug.Log("****** UserId:" + auth.UserId);
        }

		isReady	= true;
		LHDebug.Log("=========== NetworkManager.Initialize: isReady...");
	}
    
	/// <summary>
	/// Waits for any running batch first, so the resume is not pooled behind it.
	/// </summary>
	IEnumerator StartResume() {
		errorCode		= NetworkError.NoError;

		while (isBusy) {
			yield return null;
		}

		if (NeedSuspendSave) {
			isIgnoreError = true;
		}

		NwCmdResume cmd	= new NwCmdResume();
		Request(cmd);
		while (!isDone) {
			yield return null;
		}

		LHDebug.Log("=========== Error:" + result.Error);
        if (result.Error == NetworkError.NoError) {
            // スタミナはResumeでアップデート
            SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.SetStamina(cmd.Stamina._01, cmd.Stamina._02, cmd.Stamina._03, cmd.Stamina._00);
        }
		isIgnoreError = false;
	}
	#endregion


	#region 中断時保存
	/// <summary>
	/// Unity calls this with true when the app goes to the background and false when it returns.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		LHDebug.Log("********** NetworkManager OnApplicationPause: " + pauseStatus);
		if(pauseStatus) {
			LHDebug.Log("NeedSuspendSave: " + NeedSuspendSave);
			if(NeedSuspendSave) { SaveSuspendedNwCmd(); }
			SendLocalNotification();
		} else {
			// A resume is sent only after boot has finished and while a session exists.
			if(isReady && auth.SessionId != string.Empty) {
				LHDebug.Log("=========== StartResume..");
				StartCoroutine( StartResume() );
			}
			CancelLocalNotification();
		}
	}

	void OnApplicationQuit() {
	}

	void SendLocalNotification() {
		// Schedules a notification only after boot, with a session and stamina still recovering;
		// e.g. 90 seconds left schedules it at 91.
		if(isReady && auth.SessionId != string.Empty && SingletonMonoBehaviour<CommonDataManager>.Instance != null) {
			int stamina_seconds = SingletonMonoBehaviour<CommonDataManager>.Instance.m_UserData.StaminaRemainSeconds;
			LHDebug.Log("********** NetworkManager SendLocalNotification (seconds:) " + stamina_seconds);
			if(stamina_seconds > 0) {
				// 秒単位なので端数を切り上げる
				LocalNotification.Send( "スタミナが全回復しました。", stamina_seconds + 1 );
			}
		}
	}
	void CancelLocalNotification() {
		LocalNotification.Cancel();
	}
	#endregion


	#region 中断時保存（削除）
	/// <summary>
	/// Saves nothing unless both the rental list and the dungeon start commands are in lastCmds.
	/// </summary>
	public void SaveSuspendedNwCmd() {
		LHDebug.Log("********** (Suspend) PackNwCmd start: ");
		List<NwCmdBase> cmds	= new List<NwCmdBase>();
		cmds.Add( GetCmd<NwCmdRentalList>() );		
		cmds.Add( GetCmd<NwCmdDungeonStart>() );		

		foreach (NwCmdBase cmd in cmds) {
			if (cmd == null) {
				LHDebug.Log("********** (Suspend) PackNwCmd return: ");
				return;
			}
		}

		LocalSaveDataManager.NetworkInfo networkInfo	= new LocalSaveDataManager.NetworkInfo();

		networkInfo.nwcmdRentalList		= GetCmd<NwCmdRentalList>();		
		networkInfo.nwcmdDungeonStart	= GetCmd<NwCmdDungeonStart>();
		networkInfo.gameoverId			= NwCmdShopContinuebattle.gameoverId;

		networkInfo.kpiBattleCommon		= Kpi.kpiBattleCommon;
		// KPI battle and wave data are saved as fresh instances, not as current values.
		networkInfo.kpiBattle			= new KpiBattle();
		networkInfo.kpiWave				= new KpiWave();

		// Without CommonDataManager, friend and stage data keep the defaults of a new NetworkInfo.
		if(SingletonMonoBehaviour<CommonDataManager>.Instance != null)
		{
			CommonDataManager.cls_FriendData friendData = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData;
			// The friend is stored as a position in the rental list, not as a user id.
			networkInfo.friendData.m_selectFriendNo		= SearchRentalIndex(networkInfo.nwcmdRentalList, friendData.FriendUserId());

			CommonDataManager.cls_StageData stageData	= SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData;
			networkInfo.stageData.m_SelectArea			= stageData.m_SelectArea;
			networkInfo.stageData.m_SelectStage			= stageData.m_SelectStage;
			networkInfo.stageData.m_SelectStageMasterId	= stageData.m_SelectStageMasterId;
			networkInfo.stageData.m_BattleTimer			= stageData.m_BattleTimer;
			networkInfo.stageData.m_Difficult			= (int)stageData.m_Difficult;
			networkInfo.stageData.m_AreaType			= (int)stageData.m_AreaType;
			networkInfo.stageData.m_DungeonType			= stageData.m_DungeonType;

			networkInfo.stageData.m_IsMulti				= stageData.m_IsMulti;
			networkInfo.stageData.m_MemSingleAreaID				= stageData.m_MemSingleAreaID;
			networkInfo.stageData.m_MemMultiAreaID				= stageData.m_MemMultiAreaID;
			networkInfo.stageData.m_MemSingleStageMasterID		= stageData.m_MemSingleStageMasterID;
			networkInfo.stageData.m_MemMultiStageMasterID		= stageData.m_MemMultiStageMasterID;
		
			networkInfo.stageData.m_logicLv_StockCard	= stageData.m_logicLv_StockCard;
			networkInfo.stageData.m_logicLv_BoostCard	= stageData.m_logicLv_BoostCard;
		}

		// nullを防ぐ
		if (networkInfo.nwcmdRentalList != null
			&& networkInfo.nwcmdDungeonStart != null
			&& networkInfo.friendData != null
			&& networkInfo.stageData != null
		)
		{
			SingletonMonoBehaviour<LocalSaveDataManager>.Instance.SaveNetworkInfo(networkInfo);
		}
		
		LHDebug.Log("********** (Suspend) PackNwCmd end: ");
	}
	/// <summary>
	/// Returns the first entry whose _00 matches userId, e.g. ids [a, b, c] and "c" give 2; no
	/// match or a null list gives 0.
	/// </summary>
	int SearchRentalIndex(NwCmdRentalList list, string userId) {
		int index	= 0;
		if (list != null) {
			NwCmdRentalList.OutParam param	= list.outParam;
			for (int i = 0; i < param._00.Length; i++) {
				if (param._00[i]._00 == userId) {
					index						= i;
					break;
				}
			}
		}
		return index;
	}
	/// <summary>
	/// Does nothing once a complete save has been loaded. Commands already in lastCmds win over the
	/// saved ones.
	/// </summary>
	public void LoadSuspendedNwCmd() {
		if (ExistSuspendSave) {
			return;
		}
		
		LocalSaveDataManager.NetworkInfo networkInfo	= SingletonMonoBehaviour<LocalSaveDataManager>.Instance.LoadNetworkInfo();
		if (networkInfo == null) {
			return;
		}

		bool complete = true;

		NwCmdRentalList cmd				= networkInfo.nwcmdRentalList;
		if (cmd != null && !lastCmds.ContainsKey(typeof(NwCmdRentalList))) {
			lastCmds[typeof(NwCmdRentalList)]	= cmd;
			if (cmd == null) {
				complete	= false;
			}
			LHDebug.Log("cmd: " + cmd);
		}
		else { complete = false;	}

		NwCmdDungeonStart cmd2			= networkInfo.nwcmdDungeonStart;
		if (cmd2 != null && !lastCmds.ContainsKey(typeof(NwCmdDungeonStart))) {
			lastCmds[typeof(NwCmdDungeonStart)]	= cmd2;
			if (cmd2 == null) {
				complete	= false;
			}
			LHDebug.Log("cmd: " + cmd2);
		}
		else { complete = false;	}

		if (networkInfo.kpiBattleCommon != null) {
			Kpi.kpiBattleCommon	= networkInfo.kpiBattleCommon;
		} else { complete = false; }

		if ( networkInfo.kpiBattle != null )
		{
			KpiBattle temp = new KpiBattle();
			temp		= networkInfo.kpiBattle;
		} else { complete = false; }

		if (networkInfo.kpiWave != null) {
			KpiWave temp			= new KpiWave();
			temp					= networkInfo.kpiWave;
			// Marks the wave data as coming from a resume.
			KpiWave.isResumed		= true;
		} else { complete = false; }

		if ( networkInfo.friendData == null) { complete = false; }

		if ( networkInfo.stageData == null ) { complete = false; }



		// The game-over id is restored even when the save is incomplete.
		NwCmdShopContinuebattle.gameoverId	= networkInfo.gameoverId;
		// True only when both commands, the three KPI parts, friend data and stage data were all
		// present.
		ExistSuspendSave					= complete;

		// UpdateSuspendedNwCmd時のために保持しておく
		this.networkInfo		= networkInfo;
		LHDebug.Log("********** (Resume) UnpackNwCmd end... ExistSuspendSave: " + ExistSuspendSave);
	}

	/// <summary>
	/// Must follow LoadSuspendedNwCmd; it writes the saved selection back into CommonDataManager.
	/// </summary>
	public void UpdateSuspendedNwCmd()
	{
		if (networkInfo == null) return;

		if (SingletonMonoBehaviour<CommonDataManager>.Instance == null) return;

		LocalSaveDataManager.NetworkInfo network = this.networkInfo;
		
		// FriendDataとStageDataをセットする
		CommonDataManager.cls_FriendData friendData = SingletonMonoBehaviour<CommonDataManager>.Instance.m_FriendData;
		friendData.M_selectFriendNo = network.friendData.m_selectFriendNo;
		// The saved index is used directly, so M_FriendDataS must hold at least that many entries
		// plus one.
		friendData.M_selectFriendData = friendData.M_FriendDataS[ friendData.M_selectFriendNo ];
		
		CommonDataManager.cls_StageData stageData			= SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData;
		stageData.m_SelectArea								= network.stageData.m_SelectArea;
		stageData.m_SelectStage							= network.stageData.m_SelectStage;
		stageData.m_SelectStageMasterId					= network.stageData.m_SelectStageMasterId;
		stageData.m_BattleTimer							= network.stageData.m_BattleTimer;
		// Difficulty and area type were saved as ints and are cast back to their enums here.
		stageData.m_Difficult								= (CommonDataManager.DIFFICULT)network.stageData.m_Difficult;
		stageData.m_AreaType								= (CommonDataManager.AreaType)network.stageData.m_AreaType;
		stageData.m_DungeonType							= network.stageData.m_DungeonType;
		
		stageData.m_IsMulti								= network.stageData.m_IsMulti;
		stageData.m_MemSingleAreaID						= network.stageData.m_MemSingleAreaID;
		stageData.m_MemMultiAreaID						= network.stageData.m_MemMultiAreaID;
		stageData.m_MemSingleStageMasterID					= network.stageData.m_MemSingleStageMasterID;
		stageData.m_MemMultiStageMasterID					= network.stageData.m_MemMultiStageMasterID;
		
		stageData.m_logicLv_StockCard						= network.stageData.m_logicLv_StockCard;
		stageData.m_logicLv_BoostCard						= network.stageData.m_logicLv_BoostCard;
	}

	/// <summary>
	/// Resetting ExistSuspendSave lets LoadSuspendedNwCmd read a new save later.
	/// </summary>
	public void ClearSuspendedNwCmd() {
		SingletonMonoBehaviour<LocalSaveDataManager>.Instance.DeleteNetworkInfo();
		networkInfo			= null;
		ExistSuspendSave	= false;
		NwLogger.WriteLog("********** NetworkManager ClearSuspendedNwCmd: ");
	}

	#endregion

}
