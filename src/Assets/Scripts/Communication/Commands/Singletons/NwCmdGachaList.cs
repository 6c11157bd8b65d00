/// <summary>
/// Fetches the gacha list from "/gacha/list/", posting only the tutorial flag, and keeps the parsed
/// array of Data00 entries in outParam. Nothing here updates authClass; a null parse result returns
/// ParseError.
/// </summary>
public class NwCmdGachaList : NwCmdBase
{
	public class OutParam
	{
		public Data00[] _00;
	}

	/// <summary>
	/// One list entry, holding thirteen integers and twelve strings that the parser fills.
	/// </summary>
	public class Data00
	{
		public int _00;

		public int _01;

		public int _02;

		public string _03;

		public string _04;

		public string _05;

		public int _06;

		public int _07;

		public int _08;

		public int _09;

		public int _10;

		public int _11;

		public int _12;

		public int _13;

		public int _14;

		public int _15;

		public string _16;

		public string _17;

		public string _18;

		public string _19;

		public string _20;

		public string _21;

		public string _22;

		public string _23;

		public string _24;
	}

	private int tutorialFlag;

	public NwCmdGachaList(int tutorialFlag)
	{
		urlData = new NwCmdBase.UrlData("/gacha/list/");
		this.tutorialFlag = tutorialFlag;
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		// No data version or retry count is posted for this request.
		SetIntParam("tutorial_flg", tutorialFlag);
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
