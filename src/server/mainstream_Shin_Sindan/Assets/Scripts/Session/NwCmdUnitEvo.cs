/*
 * Posts an evolution request to /unit/evo/ with the data version, retry count, base unit id and
 * material id array. Result stores the reply in outParam, whose _02 is an NwDataPlayerUnit, and
 * copies reply field _00 into authClass.DataVersion.
 */
using UnityEngine;

public class NwCmdUnitEvo : NwCmdBase
{
	private string baseId;
	private string[] materials;

	public NwCmdUnitEvo( string baseId , string[] materials )
	{
		urlData = new NwCmdBase.UrlData ( "/unit/evo/" );
		this.baseId = baseId;
		this.materials = materials;
	}

	/// <summary>
	/// Json受信データ
	/// </summary>
	public class OutParam
	{
		public int _00;
		public int _01;
		public NwDataPlayerUnit _02;
	}
	public OutParam outParam{get; private set;}

	/// <summary>
	/// 要求情報格納
	/// </summary>
	protected override void AddPost ()
	{
		SetIntParam( "version" , authClass.DataVersion );
		SetIntParam( "retry_count" , configClass.ServerRetryCount );
		SetStrParam( "base" , baseId );
		SetArrayParam( "materials" , materials , true );
	}

	/// <summary>
	/// 受信データ格納
	/// </summary>
	/// <param name="bytes"></param>
	/// <returns></returns>
	public override NetworkError Parse ( byte[] bytes )
	{
		NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
		return Result(result);
	}

	/// <summary>
	/// 受信データセット
	/// </summary>
	/// <param name="result"></param>
	/// <returns></returns>
	NetworkError Result( NwParseBase.Result<OutParam> result )
	{
		NwLogger.WriteLog("==== Result ====");
		NetworkError error = NetworkError.NoError;
		if( result != null ) {
			outParam = result.data;
			// E.g. a reply with _00 = 42 makes every later command that posts version send 42
			// until another reply changes it.
			authClass.DataVersion = result.data._00;
			NwLogger.WriteLog( "DataVersion:" + authClass.DataVersion );
		}else{
			error = NetworkError.ParseError;
		}
		return error;
	}
}
