/*
 * Sets the favorite value of one unit through /unit/favorite/, posting the data version, unit_id
 * and the favorite integer as given. The reply is parsed into the nested OutParam only to read
 * _00, which replaces authClass.DataVersion; nothing else from it is kept.
 */
using UnityEngine;

/// <summary>
/// /unit/favorite/
/// お気に入りユニット登録を行います
/// </summary>
public class NwCmdUnitFavorite : NwCmdBase
{
	private string unitId;
	/// <summary>
	/// Posted unchanged; this class does not limit it to any set of values.
	/// </summary>
	private int favorite;

	public NwCmdUnitFavorite( string unitId , int favorite )
	{
		urlData = new NwCmdBase.UrlData ( "/unit/favorite/" );
		this.unitId = unitId;
		this.favorite = favorite;

	}

	/// <summary>
	/// 要求情報格納
	/// </summary>
	protected override void AddPost ()
	{
		SetIntParam( "version" , authClass.DataVersion );
		SetStrParam( "unit_id" , unitId );
		SetIntParam( "favorite" , favorite );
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
			authClass.DataVersion = result.data._00;
			NwLogger.WriteLog( "DataVersion:" + authClass.DataVersion );
		}else{
			error = NetworkError.ParseError;
		}
		return error;
	}

	/// <summary>
	/// Json受信データ
	/// </summary>
	public class OutParam
	{
		public int _00;
	}
}
