/// <summary>
/// Requests one page of the follow list from "/friend/getFollowList/", posting a sort id and an
/// offset that defaults to 0. The reply is stored in outParam only when its _00 list is non-null.
/// </summary>
public class NwCmdFriendFollowList : NwCmdBase
{
	public class OutParam
	{
		public NwDataFriendFollow[] _00;

		public int _01;
	}

	private int sortId;

	private int offset;

	public NwCmdFriendFollowList(int sortId, int offset = 0)
	{
		urlData = new NwCmdBase.UrlData("/friend/getFollowList/");
		this.sortId = sortId;
		this.offset = offset;
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		SetIntParam("sort_id", sortId);
		SetIntParam("offset", offset);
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
			// A reply with a null list still returns NoError but leaves outParam as it was, which
			// is null on a new command.
			if (result.data._00 != null)
			{
				outParam = result.data;
			}
		}
		else
		{
			result2 = NetworkError.ParseError;
		}
		return result2;
	}
}
