/// <summary>
/// ゲームの接続設定（プロダクトごとに継承して書き換える：NwSampleConfig）
/// </summary>
public class NetworkConfig : NwConfig
{
	/// <summary>
	/// The NwConfig constructor runs first and sets the connection defaults; this one only adds
	/// WebviewURL.
	/// </summary>
	public NetworkConfig()
	{
		// Starts empty, not null, so callers can use it without a null check.
		WebviewURL = string.Empty;
	}

	/// <summary>
	/// アセットバンドルを使うか
	/// </summary>
	public virtual bool IsAvailableAB
	{
		get { return false; }
	}

	/// <summary>
	/// マスターデータをアセットバンドルで受け取るか
	/// </summary>
	public virtual bool IsAvailableMasterDataAB
	{
		get { return false; }
	}

	public string WebviewURL { get; set; }

	/// <summary>
	/// 画面に出すバージョン（1.0.0の形）
	/// </summary>
	public string DisplayClientVersion
	{
		get
		{
			int v = int.Parse(ClientVersion);
			// ClientVersion holds two digits per part: "10203" gives 1.2.3 and the base "10000"
			// gives 1.0.0; a non-numeric value makes int.Parse throw.
			return string.Format("{0}.{1}.{2}", v / 10000, v / 100 % 100, v % 100);
		}
	}
}
