/// <summary>
/// Reports a failed multiplay run to "/multiplay/fail", posting the data version, retry count,
/// dungeon type and single flag. Parse keeps the reply in outParam and sets authClass.DataVersion
/// from its _00; a null parse result returns ParseError.
/// </summary>
public class NwCmdMultiplayFail : NwCmdBase
{
	public class OutParam
	{
		public int _00;

		public int _01;

		public int _02;

		public string _03;
	}

	/// <summary>
	/// These are protected, so derived types can read and set both values that AddPost posts.
	/// </summary>
	protected int dungeonType;

	protected int single;

	/// <summary>
	/// Leaves urlData unassigned and both request values at 0.
	/// </summary>
	public NwCmdMultiplayFail()
	{
	}

	public NwCmdMultiplayFail(int dungeonType, int single)
	{
		urlData = new NwCmdBase.UrlData("/multiplay/fail");
		this.dungeonType = dungeonType;
		this.single = single;
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		SetIntParam("version", authClass.DataVersion);
		SetIntParam("retry_count", configClass.ServerRetryCount);
		SetIntParam("dungeon_type", dungeonType);
		SetIntParam("single", single);
	}

	public override NetworkError Parse(byte[] bytes)
	{
		NwLogger.WriteLog("==== Result ====");
		NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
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
