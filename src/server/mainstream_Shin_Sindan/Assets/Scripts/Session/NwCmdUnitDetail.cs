/*
 * Asks /unit/detail/ for one unit, posting unit_id and user_id as strings, and stores the parsed
 * reply in outParam. The user is either given explicitly or taken from the signed-in account. No
 * data version is posted, and Result leaves authClass untouched.
 */
using UnityEngine;

/// <summary>
/// /unit/detail/
/// 所持ユニット詳細の情報を表示します
/// </summary>
public class NwCmdUnitDetail : NwCmdBase
{
	private string unitId;
	private string userId;

	public NwCmdUnitDetail( string unitId , string userId )
	{
		urlData = new NwCmdBase.UrlData ( "/unit/detail/" );
		this.unitId = unitId;
		this.userId = userId;
	}
	public NwCmdUnitDetail( string unitId )
	{
		urlData = new NwCmdBase.UrlData ( "/unit/detail/" );
		this.unitId = unitId;
		// Reads authClass while constructing, so the base command's auth reference must already be
		// usable here; UserId is converted to text before posting.
		userId = authClass.UserId.ToString();
	}


	/// <summary>
	/// Json受信データ
	/// </summary>
	public class OutParam
	{
		public int _00;
		public string _01;
		public int _02;
		public int _03;
		public int _04;
		public int _05;
		public int _06;
	}
	public OutParam outParam{get; private set;}

	/// <summary>
	/// 要求情報格納
	/// </summary>
	protected override void AddPost ()
	{
		SetStrParam( "unit_id" , unitId );
		SetStrParam( "user_id" , userId );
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
		}else{
			error = NetworkError.ParseError;
		}
		return error;
	}
}
