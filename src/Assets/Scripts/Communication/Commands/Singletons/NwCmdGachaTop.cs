/// <summary>
/// Requests "/gacha/top/" with no post parameters of its own and keeps the reply (two strings, an
/// integer and asset bundle info) in outParam. A null parse result returns ParseError and leaves
/// outParam unchanged.
/// </summary>
public class NwCmdGachaTop : NwCmdBase
{
	public class OutParam
	{
		public string _00;

		public int _01;

		public NwDataAssetBundleInfo _02;

		public string _03;
	}

	public NwCmdGachaTop()
	{
		urlData = new NwCmdBase.UrlData("/gacha/top/");
	}

	public OutParam outParam { get; private set; }

	public override NetworkError Parse(byte[] bytes)
	{
		NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
		return Result(result);
	}

	private NetworkError Result(NwParseBase.Result<OutParam> result)
	{
		NwLogger.WriteLog("==== Result ====");
		NetworkError result2 = NetworkError.NoError;
		if (result != null)
		{
			outParam = result.data;
		}
		else
		{
			result2 = NetworkError.ParseError;
		}
		return result2;
	}
}
