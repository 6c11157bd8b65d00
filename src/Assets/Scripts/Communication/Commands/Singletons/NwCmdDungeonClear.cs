/// <summary>
/// Reports a finished dungeon run to "/dungeon/clear/", posting the data version, the retry count
/// and the dungeon type fixed at construction. The parsed reply is kept in outParam, and its first
/// integer becomes the new authClass.DataVersion, which later commands then post as "version". A
/// null parse result returns ParseError and changes neither.
/// </summary>
public class NwCmdDungeonClear : NwCmdBase
{
	public class OutParam
	{
		public int _00;

		public int _01;

		public int _02;

		public string _03;

		public int _04;

		public int _05;

		public int _06;

		public int _07;

		public int _08;

		public int _09;

		public int _10;

		public NwDataPlayerUnit[] _11;

		public NwDataDungeonNormalArea[] _12;

		public NwDataDungeonNormalStage[] _13;

		public NwDataDungeonEventArea[] _14;

		public NwDataDungeonEventStage[] _15;

		public Data16[] _16;

		public int _17;

		public NwDataRewardItem[] _18;

		public int _19;

		public class Data16
		{
			public int _00;

			public int _01;
		}
	}

	/// <summary>
	/// Set once by the constructor and posted as "dungeon_type" each time AddPost runs.
	/// </summary>
	private int dungeonType;

	public NwCmdDungeonClear(int dungeonType)
	{
		urlData = new NwCmdBase.UrlData("/dungeon/clear/");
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
			// This overwrites the stored version: if the request posts version 5 and the reply's
			// _00 is 6, the next command sends 6.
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
