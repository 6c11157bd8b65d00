/// <summary>
/// Looks up one user by posting userId to "/friend/search/" as "search_user_id". The reply's
/// strings and integers are kept in outParam as parsed; a null parse result returns ParseError and
/// outParam is not touched.
/// </summary>
public class NwCmdFriendSearch : NwCmdBase
{
	public class OutParam
	{
		public string _00;

		public string _01;

		public int _02;

		public int _03;

		public string _04;

		public int _05;

		public int _06;

		public string _07;
	}

	private string userId;

	public NwCmdFriendSearch(string userId)
	{
		urlData = new NwCmdBase.UrlData("/friend/search/");
		this.userId = userId;
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		// Only the search id is posted; unlike the dungeon and gacha commands, no data version or
		// retry count is sent.
		SetStrParam("search_user_id", userId);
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
		}
		else
		{
			result2 = NetworkError.ParseError;
		}
		return result2;
	}
}
