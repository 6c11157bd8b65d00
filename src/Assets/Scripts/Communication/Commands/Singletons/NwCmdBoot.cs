/// <summary>
/// Sends "/boot/" with the stage given to the constructor and a set of six header key names, then
/// reads three strings from the reply into ServerURL, Stage and WebviewURL, in that order. A
/// successful parse also sets NetworkManager's IsBoot flag, and a null parse result returns
/// ParseError.
/// </summary>
public class NwCmdBoot : NwCmdBase
{
	private string serverURL = string.Empty;

	private string stage = string.Empty;

	private string webviewURL = string.Empty;

	public string ServerURL => serverURL;

	public string Stage => stage;

	public string WebviewURL => webviewURL;

	public NwCmdBoot(string stage)
	{
		urlData = new NwCmdBase.UrlData("/boot/");
		urlData.IsFixedKeyHash = true;
		this.stage = stage;
	}

	protected override void AddHkeys()
	{
		// Clearing first keeps the list at exactly these six names however often AddHkeys is
		// called.
		hkeys.Clear();
		hkeys.Add("tkey");
		hkeys.Add("cver");
		hkeys.Add("atime");
		hkeys.Add("device");
		hkeys.Add("User-Agent");
		hkeys.Add("apstage");
	}

	public override NetworkError Parse(byte[] bytes)
	{
		NwParseBase.Result<NwParseBase.Data<string, string, string>> result = parserClass.ToObject<NwParseBase.Result<NwParseBase.Data<string, string, string>>>(bytes);
		return Result(result);
	}

	private NetworkError Result(NwParseBase.Result<NwParseBase.Data<string, string, string>> result)
	{
		NwLogger.WriteLog("==== Result ====");
		NetworkError result2 = NetworkError.NoError;
		// This is reset before the null check, so a failed parse leaves ServerURL empty while
		// Stage and WebviewURL keep their earlier values.
		serverURL = string.Empty;
		if (result != null)
		{
			SingletonMonoBehaviour<NetworkManager>.Instance.IsBoot = true;
			serverURL = result.data._00;
			stage = result.data._01;
			webviewURL = result.data._02;
		}
		else
		{
			result2 = NetworkError.ParseError;
		}
		return result2;
	}
}
