/// <summary>
/// Runs a gacha draw through "/gacha/gachaExec/", posting the data version and retry count along
/// with the gacha master id, master version, detail version and box id given to the constructor.
/// The reply's _00 replaces authClass.DataVersion, and the whole reply, including its NwDataGacha
/// results, is kept in outParam. A null parse result returns ParseError.
/// </summary>
public class NwCmdGachaExec : NwCmdBase
{
	public class OutParam
	{
		public int _00;

		public NwDataGacha[] _01;

		public int _02;

		public int _03;
	}

	private int masterId;

	private int masterVersion;

	private int detailVersion;

	private int boxId;

	public NwCmdGachaExec(int masterId, int masterVersion, int detailVersion, int boxId)
	{
		urlData = new NwCmdBase.UrlData("/gacha/gachaExec/");
		this.masterId = masterId;
		this.masterVersion = masterVersion;
		this.detailVersion = detailVersion;
		this.boxId = boxId;
	}

	public OutParam outParam { get; private set; }

	protected override void AddPost()
	{
		SetIntParam("version", authClass.DataVersion);
		SetIntParam("retry_count", configClass.ServerRetryCount);
		SetIntParam("gacha_master_id", masterId);
		SetIntParam("gacha_master_version_id", masterVersion);
		SetIntParam("gacha_detail_version_id", detailVersion);
		SetIntParam("gacha_box_id", boxId);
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
			// The version is stored before outParam is assigned, and the log line reads it
			// straight from the reply rather than from authClass.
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
