/// <summary>
/// Draws from the free-point gacha at "/gacha/gachaFreePoint/", posting the data version, the retry
/// count, a draw count and a free version number. A parsed reply sets authClass.DataVersion from
/// _00 and is kept in outParam; a null parse result returns ParseError.
/// </summary>
public class NwCmdGachaFree : NwCmdBase
{
	public class OutParam
	{
		public int _00;

		public NwDataGacha[] _01;

		public int _02;
	}

	private int times;

	private int freeVersion;

	public NwCmdGachaFree(int times, int freeVersion)
	{
		urlData = new NwCmdBase.UrlData("/gacha/gachaFreePoint/");
		this.times = times;
		this.freeVersion = freeVersion;
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		SetIntParam("version", authClass.DataVersion);
		SetIntParam("retry_count", configClass.ServerRetryCount);
		SetIntParam("gacha_times", times);
		// This key is sent exactly as written, in camel case, unlike the snake case keys before
		// it.
		SetIntParam("gachaFreeVersion", freeVersion);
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
			authClass.DataVersion = result.data._00;
			outParam = result.data;
			NwLogger.WriteLog("dataVersion:" + result.data._00);
		}
		else
		{
			result2 = NetworkError.ParseError;
		}
		return result2;
	}
}
