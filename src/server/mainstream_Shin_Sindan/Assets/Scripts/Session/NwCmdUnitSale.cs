/*
 * Sells units through /unit/sale/, posting the data version, retry count and the id array as
 * unit_ids. Result stores the two-int reply in outParam and takes its _00 as the new
 * authClass.DataVersion.
 */
using UnityEngine;

public class NwCmdUnitSale : NwCmdBase
{
	private string[] unitIds;

	public NwCmdUnitSale( string[] unitIds )
	{
		urlData = new NwCmdBase.UrlData ( "/unit/sale/" );
		// The array reference is kept, not copied, so changes made to it before AddPost runs are
		// what gets posted.
		this.unitIds = unitIds;
	}

	/// <summary>
	/// Json受信データ
	/// </summary>
	public class OutParam
	{
		public int _00;
		public int _01;
	}
	public OutParam outParam{get; private set;}

	/// <summary>
	/// 要求情報格納
	/// </summary>
	protected override void AddPost ()
	{
		SetIntParam( "version" , authClass.DataVersion );
		SetIntParam( "retry_count" , configClass.ServerRetryCount );
		SetArrayParam( "unit_ids" , unitIds , true );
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
			// E.g. _00 = 7 sets DataVersion to 7 and logs DataVersion:7.
			authClass.DataVersion = result.data._00;
			NwLogger.WriteLog( "DataVersion:" + authClass.DataVersion );
		}else{
			error = NetworkError.ParseError;
		}
		return error;
	}
}
