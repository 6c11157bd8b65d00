/*
 * Base for every server command. The constructor pulls the auth, time, config, parser and
 * encryption objects from the NetworkSetting singleton, then builds the header rules and header
 * list through virtual calls. ExecCmd clears state, builds the URL, lets AddPost queue parameters,
 * and copies the non-null ones into a WWWForm. CreateHTTPRequest creates the request, takes a
 * fresh atime, and adds an HMAC-SHA256 hash over headers, parameters and API name, followed by the
 * headers themselves. Parse and ParseAsError handle replies, and Status moves from Init through
 * Connecting to Finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

public abstract class NwCmdBase
{
	/// <summary>
	/// Per-command request settings, created by each subclass constructor. The API path becomes
	/// both the URL suffix and the tail of the hash source.
	/// </summary>
	public class UrlData
	{
		public UrlData( string apiName )
		{
			ApiName = apiName;
		}

		private bool isFixedKeyHash = false;

		private bool useOAuth = false;
		
		/// <summary>
		/// Defaults to POST. CreateHTTPRequest sends a URL-only request only when Method is exactly
		/// "GET" and the form is empty.
		/// </summary>
		private string method = "POST";
		public string Method
		{
			get { return method; }
			set { method = value; }
		}

		/// <summary>
		/// When left empty, Init falls back to configClass.Protocol.
		/// </summary>
		private string protocol = string.Empty;
		public string Protocol
		{
			get { return protocol; }
			set { protocol = value; }
		}
		
		private string apiName = string.Empty;
		public string ApiName
		{
			get { return apiName; }
			set { apiName = value; }
		}

		/// <summary>
		/// When true, GetHashKey signs with configClass.FixedHashKey instead of authClass.Token.
		/// </summary>
		public bool IsFixedKeyHash
		{
			get { return isFixedKeyHash; }
			set { isFixedKeyHash = value; }
		}

		public bool UseOAuth
		{
			get { return useOAuth; }
			set { useOAuth = value; }
		}

		private bool isRetry = true;
		public bool IsRetry
		{
			get { return isRetry; }
			set { isRetry = value; }
		}
		
		private bool isAvailable = true;
		public bool IsAvailable
		{
			get { return isAvailable; }
			set { isAvailable = value; }
		}
	}
	
	protected UrlData urlData;
	public UrlData GetUrlData()
	{
		return this.urlData;
	}

	/// <summary>
	/// The state is Init after Init or ResetCmd, Connecting after StartConnect, and Finished after
	/// Finish or ParseAsError.
	/// </summary>
	public enum Status
	{
		Init = 0,
		Connecting,
		Finished
	}

	private NetworkError errorCode;
	public NetworkError ErrorCode 
	{
		get
		{
			return errorCode;
		}
	}
	private string errorMessage;
	public string ErrorMessage 
	{
		get
		{
			return errorMessage;
		}
		protected set
		{
			errorMessage = value;
		}
	}

	private WWWForm requestForm;
	private string requestUrl;
	private string currAtime;
	private Status status;

	protected NwAuthBase authClass;
	protected NwAtimeBase atimeClass;
	protected NwConfig configClass;
	protected NwParseBase parserClass;
	protected NwEncryptBase encryptClass;
	
	/// <summary>
	/// Ordered parameters queued by the Set*Param methods. Their order fixes their order in the
	/// hash source, and keys containing '[' are treated as array items.
	/// </summary>
	private List<KeyValuePair<string,string>> wwwParam = new List<KeyValuePair<string, string>>();
	private List<string> urlParam = new List<string>();
	/// <summary>
	/// Maps each header name to a delegate evaluated at request time. Every name in hkeys needs an
	/// entry here, or CreateHTTPRequest fails.
	/// </summary>
	protected Dictionary<string,HkeyRulesFunc> hkeyRules = new Dictionary<string, HkeyRulesFunc>();
	protected List<string> hkeys = new List<string>();
	
	/// <summary>
	/// AddHkeyRules and AddHkeys are virtual calls made before any subclass constructor body runs,
	/// so overrides cannot rely on fields that body sets.
	/// </summary>
	public NwCmdBase()
	{
		SetClasses();
		
		AddHkeyRules();
		AddHkeys();
	}
	
	public NwAuthBase Auth
	{
		set
		{
			authClass = value;
		}
	}
	public NwAtimeBase Atime
	{
		set
		{
			atimeClass = value;
		}
	}
	public NwConfig Config
	{
		set
		{
			configClass = value;
		}
	}
	public NwParseBase Parser
	{
		set
		{
			parserClass = value;
		}
	}
	public NwEncryptBase Encrypter
	{
		set
		{
			encryptClass = value;
		}
	}

	protected virtual void SetClasses()
	{
		NetworkSetting conf = SingletonMonoBehaviour<NetworkSetting>.Instance;
		Auth = conf.Auth;
		Atime = conf.Atime;
		Config = conf.Config;
		Parser = conf.Parse;
		Encrypter = conf.Encrypt;
	}

	protected delegate string HkeyRulesFunc();
	protected virtual void AddHkeyRules()
	{
		hkeyRules.Clear();
		
		// Sends "-1" whenever the stored user id fails IsValidUserId.
		hkeyRules.Add("uid", delegate
		                      {return authClass.IsValidUserId(authClass.UserId) ? authClass.UserId : "-1";});
		
		hkeyRules.Add("cver", delegate{return configClass.ClientVersion;});
		// Returns whatever currAtime holds when invoked, which is the value CreateHTTPRequest set
		// just before hashing.
		hkeyRules.Add("atime", delegate{return currAtime;});
		hkeyRules.Add("device", delegate{return authClass.DeviceName;});
		hkeyRules.Add("User-Agent", delegate{return authClass.UserAgent;});
		// An empty or null session id goes out as "dummy".
		hkeyRules.Add("sid", delegate{return string.IsNullOrEmpty(authClass.SessionId) ? "dummy" : authClass.SessionId;});
		hkeyRules.Add("transfer_id", delegate{return authClass.TransferId;});
		hkeyRules.Add("tkey", delegate{return authClass.TerminalId;});
		hkeyRules.Add("apstage", delegate{return configClass.Stage;});
	}
	
	protected virtual void AddHkeys()
	{
		hkeys.Clear();
		
		hkeys.Add("uid");
		hkeys.Add("cver");
		hkeys.Add("atime");
		hkeys.Add("device");
		hkeys.Add("User-Agent");
		hkeys.Add("sid");
		hkeys.Add("apstage");
	}

	protected virtual void AddPost() {}

	/// <summary>
	/// Clears the form and queued params first, so a reused command never resends old values.
	/// AddPost runs after the URL is built.
	/// </summary>
	protected void Init()
	{
		requestForm = new WWWForm();
		wwwParam.Clear();
		urlParam.Clear();
		
		string protocol;
		protocol = string.IsNullOrEmpty(urlData.Protocol) ? configClass.Protocol : urlData.Protocol;
		
		requestUrl = protocol + configClass.BaseURL + this.urlData.ApiName;
		NwLogger.WriteLog( "requestUrl: " + requestUrl, true );
		AddPost();
		
		status = Status.Init;
	}
	
	protected void Exec()
	{
		// Queued URL params fill the {0}, {1}, ... placeholders in the URL through string.Format.
		if( urlParam.Count > 0 )
		{
			requestUrl = string.Format(requestUrl, urlParam.ToArray());
		}
		
		NwLogger.AddLog( "requestHeaders..." );
		foreach( KeyValuePair<string, string> param in wwwParam )
		{
			// Null values are left out of the form, and CreateHashSource skips them too for
			// non-array keys. CreateHkeys still lists their keys.
			if( param.Value != null )
			{
				NwLogger.AddLog( "key: " + param.Key + " value: " + param.Value );
				requestForm.AddField( param.Key, param.Value );
			}
		}
		NwLogger.WriteLog( null );
	}
	
	public void ExecCmd()
	{
		Init();
		Exec();
	}

	public void ResetCmd()
	{
		status = Status.Init;
	}
	
	/// <summary>
	/// Requires ExecCmd to have run first, so that requestForm and requestUrl exist.
	/// </summary>
	public virtual NetworkError CreateHTTPRequest( NwRequestBase request )
	{
		NetworkError ret = NetworkError.NoError;

		if( urlData.Method.CompareTo("GET") == 0 &&
		   requestForm.data.Length == 0 )
		{
			request.CreateRequest( requestUrl );
		}
		else
		{
			request.CreateRequest( requestUrl, requestForm );
		}
		
		// The atime must be created before the hash source, because the "atime" rule returns
		// currAtime. This way the hash and the atime header carry the same value.
		currAtime = atimeClass.Create();

		string hash_source;
		hash_source = CreateHashSource();
		NwLogger.AddLog( "hash_source :" + hash_source );
		
		try
		{
		    string hash = CreateHash( hash_source );
		    
		    string hkeys = CreateHkeys();
		    NwLogger.AddLog( "hkey :" + hkeys);
		    request.AddHeader( "hkeys", hkeys );
		    
		    request.AddHeader( "hash", hash );
		    
		    // A header name missing from hkeyRules throws here, and that error is returned as
		    // NetworkError.CreateHttpRequest.
		    foreach( string name in this.hkeys ) {
		    	request.AddHeader( name, hkeyRules[name]());
		    }
		}
		catch( Exception ex )
		{
			NwLogger.WriteLog( "CreateHTTPRequest() error : " + ex.ToString() );
			ret = NetworkError.CreateHttpRequest;
		}

		NwLogger.WriteLog( null );

		return ret;
	}

	/// <summary>
	/// Lists the names the hash covers, in hash-source order: header names, then plain param keys,
	/// then each array base name once. Example: headers uid and atime with params pwd, ids[0] and
	/// ids[1] give "uid,atime,pwd,ids".
	/// </summary>
	private string CreateHkeys()
	{
		string hashKey = string.Empty;
		
		//先頭にハッシュキーをいれる　テンプレートにあわせて
		foreach( string name in hkeys ) {
			hashKey = hashKey + name + ",";
		}
		
		//Keyをすべてリスト化
		foreach( KeyValuePair<string,string> pair in wwwParam ) {
			string key = pair.Key;
			
			if( key.IndexOf('[') < 0 ) {
				hashKey = hashKey + key + ",";
			}
		}
		
		//配列名..regionsとか、配列表記を削った名前を取得するよう
		List<string> aryNames = new List<string>();
		foreach( KeyValuePair<string,string> pair in wwwParam ) {
			string key = pair.Key;
			int openIndex = key.IndexOf('[');
			if( openIndex >= 0 ) {
				key = key.Substring(0,openIndex);
				if( aryNames.Contains(key) == false ) {
					hashKey = hashKey + key + ",";
					aryNames.Add(key);
				}
			}
		}
		
		//最後の","を抜く
		if( hashKey.Length > 0 ) {
			hashKey = hashKey.Substring(0, hashKey.Length-1);
		}
		
		
		return hashKey;
	}
	
	/// <summary>
	/// Joins key=value pairs with '&amp;' in this order: header rules, plain params, then array
	/// params. It drops the last '&amp;' and appends ApiName with no separator, e.g.
	/// "uid=12&amp;atime=99&amp;pwd=abc/login/".
	/// </summary>
	private string CreateHashSource()
	{
		string ret = string.Empty;

		//ヘッダーが追加されているkeysを上から連結
		foreach (string key in hkeys) {
			
			if( hkeyRules.ContainsKey(key) ) {
				// Header values go through Encode, while param values go through EncodeUtf8.
				ret = ret + key + "=" + Encode(hkeyRules[key]()) + "&";

			} else {
				NwLogger.AddLog( "**** NotFoundKey in hkeyRules: " + key );
			}
		}
		NwLogger.WriteLog( null );

		//addStrParamで追加されているkeysを上から連結
		foreach( KeyValuePair<string, string> param in wwwParam ) {
			string key = param.Key;
			if( key.IndexOf('[') < 0 && param.Value != null ) {
				ret = ret + Encode(key) + "=" + EncodeUtf8(param.Value) + "&";
			}
		}

		foreach( KeyValuePair<string, string> param in wwwParam ) {
			string key = param.Key;
			if( key.IndexOf('[') >= 0 ) {
				ret = ret + Encode(key) + "=" + EncodeUtf8(param.Value) + "&";
			}
		}
		
		//最後の&を取る
		if( ret.Length > 0 ) {
			ret = ret.Substring(0, ret.Length-1);
		}
		
		ret = ret + urlData.ApiName;
		
		return ret;
	}

	private string EncodeUtf8( string src )
	{
		string ret = WWW.EscapeURL( src, Encoding.UTF8 );
		
		string str2 = string.Empty;
		int num2 = ret.Length;
		for( int i = 0; i < num2; i++ ) {
			if( ret[i] == '%' ) {
				
				string s = ret.Substring( i + 1, 2 );
				s = s.ToUpper();
				
				str2 = str2 + "%" + s;
				i += 2;
			}
			else if( ret[i] == '+' ) {
				str2 += ret[i];
			}
			else
			{
				string s = Encode(ret[i].ToString());
				str2 += s;
			}
		}
		return str2;
	}

	private string Encode(string text)
	{
		if (text == null || text.Length == 0)
		{
			return string.Empty;
		}
		string result = EncodeURL(text);
		result = result.Replace(" ", "+");
		return result;
	}
	
	/// <summary>
	/// Percent-encodes each char outside the unreserved set as '%' plus its code in uppercase hex,
	/// so '/' becomes %2F and a space becomes %20.
	/// </summary>
	private static string EncodeURL(string value)
	{
		// エスケープしない文字
		string unreserved="-_.~"
			+"abcdefghijklmnopqrstuvwxyz"
				+"ABCDEFGHIJKLMNOPQRSTUVWXYZ"
				+"0123456789";
		
		StringBuilder sb = new StringBuilder();
		char ch;
		for (int i=0; i<value.Length; i++){
			ch = value[i];
			if (unreserved.IndexOf(ch) != -1){
				sb.Append(ch);
			}else{
				sb.Append('%'+string.Format("{0:X2}", (int)ch));
			}
		}
		return sb.ToString();
	}
	
	/// <summary>
	/// The same key choice serves both the request hash and CreateResponseHash.
	/// </summary>
	private string GetHashKey()
	{
		return urlData.IsFixedKeyHash ? configClass.FixedHashKey : authClass.Token;
	}
	
	private string CreateHash( string str )
	{
		return CreateHash(System.Text.Encoding.UTF8.GetBytes(str), System.Text.Encoding.UTF8.GetBytes(GetHashKey()));
	}

	/// <summary>
	/// Returns the HMAC-SHA256 of src under key as lowercase hex with two digits per byte, so 32
	/// bytes give 64 chars. For example, byte 0x0a converts to "a" and is padded to "0a".
	/// </summary>
	private string CreateHash( byte[] src, byte[] key )
	{
		HMACSHA256 hmacsha256 = new HMACSHA256(key);
		byte[] hash = hmacsha256.ComputeHash(src);
		hmacsha256.Clear();
		
		string result = string.Empty;
		foreach( byte c in hash )
		{
			result += Convert.ToString(c, 16).PadLeft(2, '0');
		}
		
		return result;
	}

	/// <summary>
	/// Hashes a response body with the same key the request was signed with, for comparison against
	/// a returned hash.
	/// </summary>
	public string CreateResponseHash( byte[] src )
	{
		return CreateHash( src, System.Text.Encoding.UTF8.GetBytes(GetHashKey()) );
	}

	public string CreateResponseHashByFixedKey( byte[] src )
	{
		return CreateHash( src, System.Text.Encoding.UTF8.GetBytes(configClass.FixedHashKey) );
	}

	private KeyValuePair<string,string> NewPair( string key, string value )
	{
		return new KeyValuePair<string, string>( key, value );
	}

	protected void SetIntParam( string name, int value )
	{
		this.wwwParam.Add(NewPair( name, value.ToString() ));
	}

	protected void SetLongParam( string name, long value )
	{
		this.wwwParam.Add(NewPair( name, value.ToString() ));
	}

	protected void SetStrParam( string name, string value )
	{
		this.wwwParam.Add(NewPair( name, value ));
	}

	protected void SetFloatParam(string name, float value )
	{
		this.wwwParam.Add(NewPair( name, value.ToString() ));
	}

	protected void SetBoolParam( string name, bool value )
	{
		// Sends "true" or "false" in lowercase.
		this.wwwParam.Add(NewPair( name, value.ToString().ToLower() ));
	}

	/// <summary>
	/// Clears the error code so that a rerun does not report the previous failure.
	/// </summary>
	public void StartConnect()
	{
		this.status = Status.Connecting;
		errorCode = NetworkError.NoError;
	}

	public void Finish( NetworkError error )
	{
		this.status = Status.Finished;
		this.errorCode = error;
	}

	/// <summary>
	/// The defaults return the current error code unchanged. Subclasses override the overload
	/// matching the bytes or text their parser passes.
	/// </summary>
	public virtual NetworkError Parse( string resText ) { return this.errorCode; }
	public virtual NetworkError Parse( byte[] bytes ) { return this.errorCode; }
	
	/// <summary>
	/// Casts the server result code straight to NetworkError and keeps the reply's data string as
	/// the message, or null if the reply is unparsable. It also marks the command Finished.
	/// </summary>
	public virtual NetworkError ParseAsError( int resultId, string resText )
	{
		NwParseBase.Result<string> result;
		result = parserClass.ToObject<NwParseBase.Result<string>>( resText );
		
		return _ParseAsError( resultId, result != null ? result.data : null );
	}
	
	public virtual NetworkError ParseAsError( int resultId, byte[] bytes )
	{
		NwParseBase.Result<string> result;
		result = parserClass.ToObject<NwParseBase.Result<string>>( bytes );
		
		return _ParseAsError( resultId, result != null ? result.data : null );
	}
	
	private NetworkError _ParseAsError( int resultId, string errorMessage )
	{
		this.errorMessage = errorMessage;
		this.errorCode = (NetworkError) resultId;
			
		this.status = Status.Finished;
		
		return this.errorCode;
	}
	
	protected virtual NetworkError CheckError( Hashtable result ) { return NetworkError.ParseError; }

	public bool IsInit() { return this.status == Status.Init; }
	public bool IsFinished() { return this.status == Status.Finished; }
	public bool IsConnecting() { return this.status == Status.Connecting; }

	/// <summary>
	/// With ignoreOrder true, this adds zero-based name[i] keys that CreateHkeys lists once by base
	/// name. With false, it adds one-based name_1, name_2 keys that are treated as plain params.
	/// Example: ids {7,9} gives ids[0]=7 and ids[1]=9, or ids_1=7 and ids_2=9.
	/// </summary>
	protected void SetArrayParam<T>( string name, T[] values, bool ignoreOrder = true ) {
		int len = values.Length;
		if( ignoreOrder )
		{
			for( int i = 0; i < len; i++ )
			{
				this.wwwParam.Add(NewPair( name + "[" + i.ToString() + "]", values[i].ToString() ) );
			}
		}
		else
		{
			for( int i = 0; i < len; i++ )
			{
				this.wwwParam.Add(NewPair( name + "_" + (i + 1).ToString(), values[i].ToString() ) );
			}
		}
	}
	
	protected string EncryptByToken( string text )
	{
		return encryptClass.EncryptByToken( text, authClass.Token );
	}
	
	protected string DecryptByFixed( string text )
	{
		return encryptClass.DecryptByFixedIV( text, configClass.FixedHashKey );
	}
	
	/// <summary>
	/// Runs the same DecryptByFixedIV routine as DecryptByFixed, but with the given token as the
	/// key.
	/// </summary>
	protected string DecryptByToken( string text, string token )
	{
		return encryptClass.DecryptByFixedIV(text, token);
	}
	
	/// <summary>
	/// Returns the text up to the first char whose code equals padding, which defaults to 0.
	/// "ab\0\0" gives "ab", and text without that char comes back whole.
	/// </summary>
	protected string RemovePadding(string text, int padding = 0)
	{
		StringBuilder sb = new StringBuilder();
		foreach (char c in text)
		{
			if (c == padding)
			{
				break;
			}
			else
			{
				sb.Append(c);
			}
		}
		
		return sb.ToString();
	}
}
