/// <summary>
/// Reports a failed dungeon run to "/dungeon/fail/" with the same three post parameters as the
/// clear command: data version, retry count and dungeon type. Result keeps the five-field reply in
/// outParam and takes its _00 as the new authClass.DataVersion. A null parse result returns
/// ParseError and leaves both untouched.
/// </summary>
public class NwCmdDungeonFail : NwCmdBase
{
	public class OutParam
	{
		public int _00;

		public int _01;

		public int _02;

		public string _03;

		public int _04;
	}

	private int dungeonType;

	public NwCmdDungeonFail(int dungeonType)
	{
		urlData = new NwCmdBase.UrlData("/dungeon/fail/");
		this.dungeonType = dungeonType;
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		SetIntParam("version", authClass.DataVersion);
		SetIntParam("retry_count", configClass.ServerRetryCount);
		SetIntParam("dungeon_type", dungeonType);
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
			authClass.DataVersion = result.data._00;
			NwLogger.WriteLog("DataVersion: " + authClass.DataVersion);
		}
		else
		{
			result2 = NetworkError.ParseError;
		}
		return result2;
	}
}
