/*
 * Holds connection defaults and the client version, which subclasses override. BaseURL reads the
 * GAME_SERVER environment variable on each get, so when it is set it wins even over a value
 * assigned through the setter. ServerRetryCount is not set here and starts at 0.
 */
using System;

/// <summary>
/// 接続設定
/// サーバーの場所は設定GAME_SERVER（host:port）で決まる。無ければ127.0.0.1:8080
/// </summary>
public class NwConfig
{
	protected string baseURL;

	public NwConfig()
	{
		baseURL = "127.0.0.1:8080";
		Protocol = "http://";
		Stage = "app";
		FixedHashKey = "4b1f0c7e9a2d6358";
	}

	public virtual string ClientVersion
	{
		// NetworkConfig turns this into the display text 1.0.0.
		get { return "10000"; }
	}

	/// <summary>
	/// ホストのみ（bootの応答で書き換わる）。設定GAME_SERVERがあればそちらが優先
	/// </summary>
	public string BaseURL
	{
		get
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			return string.IsNullOrEmpty(server) ? baseURL : server;
		}
		set { baseURL = value; }
	}

	public string Protocol { get; set; }
	public string Stage { get; set; }
	public string FixedHashKey { get; set; }
	public int ServerRetryCount { get; set; }
}
