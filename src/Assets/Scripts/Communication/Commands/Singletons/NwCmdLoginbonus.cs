/// <summary>
/// Calls "/loginbonus/" with the data version and retry count and keeps the parsed reply in
/// outParam.
/// </summary>
public class NwCmdLoginbonus : NwCmdBase
{
	public class OutParam
	{
		public NwDataLoginbonus _00;

		public int _01;
	}

	public NwCmdLoginbonus()
	{
		urlData = new NwCmdBase.UrlData("/loginbonus/");
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		SetIntParam("version", authClass.DataVersion);
		SetIntParam("retry_count", configClass.ServerRetryCount);
	}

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
			// Here the new version sits in the second field, not the first as in the dungeon
			// replies. A reply whose _00 holds the bonus and whose _01 is 12 sets DataVersion to
			// 12.
			authClass.DataVersion = result.data._01;
			NwLogger.WriteLog("DataVersion: " + authClass.DataVersion);
		}
		else
		{
			result2 = NetworkError.ParseError;
		}
		return result2;
	}
}
