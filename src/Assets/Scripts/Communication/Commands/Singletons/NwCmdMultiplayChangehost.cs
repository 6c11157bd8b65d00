/// <summary>
/// Posts the data version, retry count, dungeon type and room id to "/multiplay/changehost". Parse
/// does all the work inline and keeps only the reply's _00, which becomes authClass.DataVersion.
/// There is no outParam property, so the parsed object is discarded once the version is read. A
/// null parse result returns ParseError.
/// </summary>
public class NwCmdMultiplayChangehost : NwCmdBase
{
	public class OutParam
	{
		public int _00;
	}

	private int dungeonType;

	private string roomId;

	public NwCmdMultiplayChangehost(int dungeonType, string roomId)
	{
		urlData = new NwCmdBase.UrlData("/multiplay/changehost");
		this.dungeonType = dungeonType;
		this.roomId = roomId;
	}

	protected override void AddPost()
	{
		SetIntParam("version", authClass.DataVersion);
		SetIntParam("retry_count", configClass.ServerRetryCount);
		SetIntParam("dungeon_type", dungeonType);
		SetStrParam("room_id", roomId);
	}

	public override NetworkError Parse(byte[] bytes)
	{
		NwLogger.WriteLog("==== Result ====");
		NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
		NetworkError result2 = NetworkError.NoError;
		if (result != null)
		{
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
