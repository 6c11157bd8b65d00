/// <summary>
/// Builds the "/applstart/" request, which posts the client's current data version and server retry
/// count, and turns the reply into an OutParam. Parse deserializes the bytes into a Result wrapper
/// and hands it to Result. Result keeps the payload in outParam and copies the first string of its
/// _00 block into authClass.UserName. A null parse result becomes NetworkError.ParseError and
/// leaves outParam and UserName unchanged.
/// </summary>
public class NwCmdApplstart : NwCmdBase
{
	public class OutParam
	{
		public Data00 _00;

		public int _01;

		public NwDataTicker[] _02;

		public int _03;

		public int _04;

		public NwDataDungeonNormalArea[] _05;

		public int _06;

		public NwDataDungeonNormalStage[] _07;

		public int _08;

		public NwDataDungeonEventArea[] _09;

		public int _10;

		public NwDataDungeonEventStage[] _11;

		public int _12;

		public int _13;

		public NwDataPlayerDeck[] _14;

		public NwDataPlayerUnit[] _15;

		public NwDataAssetBundleInfo _16;

		public int _17;

		public NwDataMultiAreaInfo[] _18;

		public int _19;

		public NwDataMultiStageInfo[] _20;

		public int _21;

		public NwDataMultiAreaInfo[] _22;

		public int _23;

		public NwDataMultiStageInfo[] _24;

		public Data25 _25;
	}

	public class Data00
	{
		public string _00;

		public int _01;

		public int _02;

		public int _03;

		public int _04;

		public string _05;

		public int _06;

		public int _07;

		public int _08;

		public int _09;

		public int _10;

		public Data11[] _11;

		public class Data11
		{
			public int _00;
		}
	}

	public class Data25
	{
		public NwDataMultiUnitInfo[] _00;

		public Data01 _01;

		public class Data01
		{
			public int _00;

			public int _01;

			public int _02;

			public int _03;

			public int _04;
		}
	}

	public NwCmdApplstart()
	{
		urlData = new NwCmdBase.UrlData("/applstart/");
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		// Both values are read when AddPost runs, so the version sent here is whatever DataVersion
		// an earlier command's reply last stored.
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
			// Unlike the dungeon and gacha commands, this reply does not update
			// authClass.DataVersion; only the user name is copied out.
			outParam = result.data;
			authClass.UserName = result.data._00._00;
			NwLogger.WriteLog("UserName: " + authClass.UserName);
		}
		else
		{
			result2 = NetworkError.ParseError;
		}
		return result2;
	}
}
