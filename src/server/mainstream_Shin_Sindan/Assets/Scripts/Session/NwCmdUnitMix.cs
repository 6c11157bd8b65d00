/*
 * Posts a mix request to /unit/mix/ with the data version, retry count, base unit id, material id
 * array and tutorial_flg. Result keeps the eleven-field reply in outParam and copies its _00 into
 * authClass.DataVersion, so the next version-posting command sends the new value.
 */
using UnityEngine;

public class NwCmdUnitMix : NwCmdBase
{
	private string baseId;
	private string[] materials;
	private int tutorialFlag;

	/// <summary>
	/// Chains to the three-argument constructor with tutorialFlag 0, so this overload always posts
	/// tutorial_flg=0.
	/// </summary>
	public NwCmdUnitMix( string baseId , string[] materials ):this(baseId , materials , 0)
	{

	}
	public NwCmdUnitMix( string baseId , string[] materials , int tutorialFlag)
	{
		urlData = new NwCmdBase.UrlData ( "/unit/mix/" );
		this.baseId = baseId;
		this.materials = materials;
		this.tutorialFlag = tutorialFlag;
	}

	/// <summary>
	/// Json受信データ
	/// </summary>
	public class OutParam
	{
		public int _00;
		public int _01;
		public int _02;
		public int _03;
		public int _04;
		public int _05;
		public int _06;
		public int _07;
		public int _08;
		public int _09;
		public int _10;
	}
	public OutParam outParam{get; private set;}

	/// <summary>
	/// Equals the number of OutParam fields, _00 through _10.
	/// </summary>
	const int dataNum = 11;

	/// <summary>
	/// 要求情報格納
	/// </summary>
	protected override void AddPost ()
	{
		SetIntParam( "version" , authClass.DataVersion );
		SetIntParam( "retry_count" , configClass.ServerRetryCount );
		SetStrParam( "base" , baseId );
		SetArrayParam( "materials" , materials , true );
		// Posted last; stays 0 unless the three-argument constructor was given another value.
		SetIntParam( "tutorial_flg" , tutorialFlag );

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
			authClass.DataVersion = result.data._00;
			NwLogger.WriteLog( "DataVersion:" + authClass.DataVersion );
		}else{
			error = NetworkError.ParseError;
		}
		return error;
	}
}
