public class NwCmdFriendFollowNum : NwCmdBase
{
	public class OutParam
	{
		public int _00;

		public int _01;

		public int _02;

		public int _03;

		public int _04;
	}

	public NwCmdFriendFollowNum()
	{
		urlData = new NwCmdBase.UrlData("/friend/getFollowNum/");
	}

	public OutParam outParam { get; private set; }

	public override NetworkError Parse(byte[] bytes)
	{
		NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
		return Result(result);
	}

	/// <summary>
	/// Only a non-null result replaces outParam. A ParseError leaves it null on a new instance.
	/// </summary>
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
