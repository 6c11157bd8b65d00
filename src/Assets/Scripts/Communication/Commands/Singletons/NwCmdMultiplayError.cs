/// <summary>
/// Calls "/multiplay/error" with no post parameters of its own and keeps the one-integer reply in
/// outParam. Unlike the other multiplay commands, it does not update authClass.DataVersion.
/// </summary>
public class NwCmdMultiplayError : NwCmdBase
{
	public class OutParam
	{
		public int _00;
	}

	public NwCmdMultiplayError()
	{
		urlData = new NwCmdBase.UrlData("/multiplay/error");
	}

	public OutParam outParam { get; private set; }

	public override NetworkError Parse(byte[] bytes)
	{
		NwLogger.WriteLog("==== Result ====");
		NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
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
