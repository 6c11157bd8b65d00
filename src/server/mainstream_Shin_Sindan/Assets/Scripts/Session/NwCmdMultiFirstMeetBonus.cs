/*
 * Requests /multi/first_meet_bonus/ without adding post parameters of its own and deserializes the
 * reply into OutParam, whose shape matches NwDataMultiFirstMeetBonus. Parse hands the parsed
 * result to Result, which publishes its data through outParam.
 */
using UnityEngine;

public class NwCmdMultiFirstMeetBonus : NwCmdBase
{
	public NwCmdMultiFirstMeetBonus()
	{
		urlData = new NwCmdBase.UrlData ( "/multi/first_meet_bonus/" );
	}

	/// <summary>
	/// Json受信データ
	/// </summary>
	public class OutParam
	{
		public int _00;
		public Data01[] _01;
		
		
		
		public class Data01
		{
			public string[] _00;
			public int _01;
			public int _02;
			public int _03;
		}
	}
	/// <summary>
	/// Stays null until a non-null result is parsed; a null result yields ParseError and leaves it
	/// unchanged.
	/// </summary>
	public OutParam outParam{get; private set;}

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
