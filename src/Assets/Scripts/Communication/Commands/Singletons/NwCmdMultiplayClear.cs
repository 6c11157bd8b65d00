/// <summary>
/// Reports a cleared multiplay run to "/multiplay/clear", posting the data version, retry count,
/// dungeon type, per-user clear flags, a lottery user id and a single flag. Parse deserializes
/// inline, keeps the reply in outParam and sets authClass.DataVersion from its _00. A null parse
/// result returns ParseError and changes neither.
/// </summary>
public class NwCmdMultiplayClear : NwCmdBase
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

		public NwDataPlayerUnit[] _08;

		public NwDataMultiAreaInfo[] _09;

		public NwDataMultiStageInfo[] _10;

		public NwDataMultiFirstMeetBonus _11;

		public NwDataRewardItem[] _12;

		public NwDataRewardItem[] _13;

		public int _14;

		public NwDataRewardItem[] _15;

		public int _16;

		public int _17;
	}

	private int dungeonType;

	/// <summary>
	/// This holds the caller's array itself, so any changes the caller makes to it before AddPost
	/// runs are what get posted.
	/// </summary>
	private int[] userClearFlags;

	private string lotteryUserId;

	private int single;

	public NwCmdMultiplayClear(int dungeonType, int[] userClearFlags, string lotteryUserId, int single)
	{
		urlData = new NwCmdBase.UrlData("/multiplay/clear");
		this.dungeonType = dungeonType;
		this.userClearFlags = userClearFlags;
		this.lotteryUserId = lotteryUserId;
		this.single = single;
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		SetIntParam("version", authClass.DataVersion);
		SetIntParam("retry_count", configClass.ServerRetryCount);
		SetIntParam("dungeon_type", dungeonType);
		// Posted through SetArrayParam with true as its third argument; this is the only array
		// parameter among these commands.
		SetArrayParam("user_clear_flgs", userClearFlags, true);
		SetStrParam("lottery_user_id", lotteryUserId);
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
