/// <summary>
/// Starts a dungeon run through "/dungeon/start/", posting the data version, the retry count and
/// seven values captured by the constructor. The parsed reply, with its wave, enemy and stage data,
/// is kept in outParam, and its _00 becomes authClass.DataVersion. A null parse result returns
/// ParseError. The read-only properties return the request values as stored.
/// </summary>
public class NwCmdDungeonStart : NwCmdBase
{
	public class OutParam
	{
		public int _00;

		public int _01;

		public int _02;

		public int _03;

		public NwDataWave[] _04;

		public NwDataEnemyMaster[] _05;

		public NwDataEnemySkillMaster[] _06;

		public NwDataStageInfo _07;

		public NwDataAssetBundleInfo _08;

		public NwDataEnemyRoutineMaster[] _09;
	}

	private int dungeonType;

	/// <summary>
	/// Unlike the other request values, these three are public fields and can be changed after
	/// construction. AddPost reads them when it runs, so any changed values are what get posted.
	/// </summary>
	public int areaId;

	public int stageId;

	public string rentalUserId;

	private int deckNo;

	private int tutorialFlag;

	private int eventTypeMasterId;

	public int DungeonType => dungeonType;

	public int AreaId => areaId;

	public int StageId => stageId;

	public string RentalUserId => rentalUserId;

	public int DeckNo => deckNo;

	public int TutorialFlag => tutorialFlag;

	public int EventTypeMasterId => eventTypeMasterId;

	public OutParam outParam { get; private set; }

	/// <summary>
	/// Leaves urlData unassigned and every request value at its default.
	/// </summary>
	public NwCmdDungeonStart()
	{
	}

	public NwCmdDungeonStart(int dungeonType, int areaId, int stageId, string rentalUserId, int deckNo, int tutorialFlag, int eventTypeMasterId)
	{
		urlData = new NwCmdBase.UrlData("/dungeon/start/");
		this.dungeonType = dungeonType;
		this.areaId = areaId;
		this.stageId = stageId;
		this.rentalUserId = rentalUserId;
		this.deckNo = deckNo;
		this.tutorialFlag = tutorialFlag;
		this.eventTypeMasterId = eventTypeMasterId;
	}

	/// <summary>
	/// Passes 0 as the event type master id, which AddPost still posts as "event_type_master_id".
	/// </summary>
	public NwCmdDungeonStart(int dungeonType, int areaId, int stageId, string rentalUserId, int deckNo, int tutorialFlag)
		: this(dungeonType, areaId, stageId, rentalUserId, deckNo, tutorialFlag, 0)
	{
	}

	protected override void AddPost()
	{
		SetIntParam("version", authClass.DataVersion);
		SetIntParam("retry_count", configClass.ServerRetryCount);
		SetIntParam("dungeon_type", dungeonType);
		SetIntParam("area_id", areaId);
		SetIntParam("stage_id", stageId);
		SetStrParam("rental_user_id", rentalUserId);
		SetIntParam("deck_no", deckNo);
		SetIntParam("tutorial_flg", tutorialFlag);
		SetIntParam("event_type_master_id", eventTypeMasterId);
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
