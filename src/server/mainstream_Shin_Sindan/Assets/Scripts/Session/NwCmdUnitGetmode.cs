/*
 * Calls /unit/getmode/ without adding parameters of its own and reads a reply whose data is a
 * single integer wrapper. Result copies that integer, data._00, into EventFlag.
 */
using UnityEngine;

public class NwCmdUnitGetmode : NwCmdBase
{
	public NwCmdUnitGetmode()
	{
		urlData = new NwCmdBase.UrlData ( "/unit/getmode/" );

	}

	/// <summary>
	/// Holds 0 until a non-null result is parsed, and a ParseError leaves it unchanged.
	/// </summary>
	public int EventFlag{get; private set;}

	/// <summary>
	/// 受信データ格納
	/// </summary>
	/// <param name="bytes"></param>
	/// <returns></returns>
	public override NetworkError Parse ( byte[] bytes )
	{
		NwParseBase.Result< NwParseBase.Data<int> > result = parserClass.ToObject<NwParseBase.Result< NwParseBase.Data<int> > >(bytes);
		return Result(result);
	}

	/// <summary>
	/// 受信データセット
	/// </summary>
	/// <param name="result"></param>
	/// <returns></returns>
	NetworkError Result( NwParseBase.Result<NwParseBase.Data<int>> result )
	{
		NwLogger.WriteLog("==== Result ====");
		NetworkError error = NetworkError.NoError;
		if( result != null ) {
			EventFlag = result.data._00;
		}else{
			error = NetworkError.ParseError;
		}
		return error;
	}
}
