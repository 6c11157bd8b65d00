/*
 * Fetches the dungeon top screen from "/dungeon/top/", posting the data version, the retry count
 * and eight area and stage ids covering normal, event, multiplay and multiplay event. The reply
 * carries login bonus, ticker, area and stage lists and asset bundle info. It is parsed into
 * outParam, and its _00 replaces authClass.DataVersion. A null parse result returns ParseError and
 * leaves outParam and the version unchanged.
 */
using System;

public class NwCmdDungeonTop : NwCmdBase
{
	public class OutParam
	{
		public int _00;

		public NwDataLoginbonus _01;

		public int _02;

		public NwDataTicker[] _03;

		public int _04;

		public int _05;

		public int _06;

		public NwDataDungeonNormalArea[] _07;

		public int _08;

		public int _09;

		public NwDataDungeonNormalStage[] _10;

		public int _11;

		public int _12;

		public NwDataDungeonEventArea[] _13;

		public int _14;

		public int _15;

		public NwDataDungeonEventStage[] _16;

		public int _17;

		public string _18;

		public NwDataAssetBundleInfo _19;

		public int _20;

		public int _21;

		public NwDataMultiAreaInfo[] _22;

		public int _23;

		public int _24;

		public NwDataMultiStageInfo[] _25;

		public int _26;

		public int _27;

		public NwDataMultiAreaInfo[] _28;

		public int _29;

		public int _30;

		public NwDataMultiStageInfo[] _31;

		public int _32;

		public int _33;

		public int _34;

		public int _35;

		public NwDataAdSDK _36;

		public int _37;
	}

	/// <summary>
	/// These eight ids are set only by the full constructor and are posted by AddPost.
	/// </summary>
	private int areaId;

	private int stageId;

	private int eventAreaId;

	private int eventStageId;

	private int multiAreaId;

	private int multiStageId;

	private int multiEventAreaId;

	private int multiEventStageId;

	/// <summary>
	/// Forwards to the full constructor with 1 for each multiplay and multiplay event id, so those
	/// four parameters are posted as 1.
	/// </summary>
	[Obsolete("This ctor is obsolete; use another ctor...")]
	public NwCmdDungeonTop(int areaId, int stageId, int eventAreaId, int eventStageId)
		: this(areaId, stageId, eventAreaId, eventStageId, 1, 1, 1, 1)
	{
	}

	public NwCmdDungeonTop(int areaId, int stageId, int eventAreaId, int eventStageId, int multiAreaId, int multiStageId, int multiEventAreaId, int multiEventStageId)
	{
		urlData = new NwCmdBase.UrlData("/dungeon/top/");
		this.areaId = areaId;
		this.stageId = stageId;
		this.eventAreaId = eventAreaId;
		this.eventStageId = eventStageId;
		this.multiAreaId = multiAreaId;
		this.multiStageId = multiStageId;
		this.multiEventAreaId = multiEventAreaId;
		this.multiEventStageId = multiEventStageId;
	}

	public OutParam outParam { get; private set; }

	/// <summary>
	/// The post keys are shorter than the field names: for example, areaId goes out as "area" and
	/// multiEventStageId as "multiplay_event_stage".
	/// </summary>
	protected override void AddPost()
	{
		SetIntParam("version", authClass.DataVersion);
		SetIntParam("retry_count", configClass.ServerRetryCount);
		SetIntParam("area", areaId);
		SetIntParam("stage", stageId);
		SetIntParam("event_area", eventAreaId);
		SetIntParam("event_stage", eventStageId);
		SetIntParam("multiplay_area", multiAreaId);
		SetIntParam("multiplay_stage", multiStageId);
		SetIntParam("multiplay_event_area", multiEventAreaId);
		SetIntParam("multiplay_event_stage", multiEventStageId);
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
			// Each successful reply overwrites the stored version, which the next command's
			// AddPost then sends as "version".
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
