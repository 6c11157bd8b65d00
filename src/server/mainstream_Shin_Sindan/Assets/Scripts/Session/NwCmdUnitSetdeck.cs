/*
 * Saves deck layout through /unit/setdeck/. The caller fills an InParam; AddPost posts the data
 * version, retry count, equip and all five deck integers each time, but a deck's id array only
 * when its integer is nonzero. The reply is a single integer wrapper whose _00 becomes
 * authClass.DataVersion.
 */
using UnityEngine;

public class NwCmdUnitSetdeck : NwCmdBase
{
	private InParam inParam;

	public NwCmdUnitSetdeck( InParam param )
	{
		urlData = new NwCmdBase.UrlData ( "/unit/setdeck/" );
		inParam = param;
	}

	/// <summary>
	/// 要求情報格納
	/// </summary>
	protected override void AddPost ()
	{
		SetIntParam( "version" , authClass.DataVersion );
		SetIntParam( "retry_count" , configClass.ServerRetryCount );
		SetIntParam( "equip" , inParam.equip );
		SetIntParam( "deck0" , inParam.deck0 );
		SetIntParam( "deck1" , inParam.deck1 );
		SetIntParam( "deck2" , inParam.deck2 );
		SetIntParam( "deck3" , inParam.deck3 );
		SetIntParam( "deck4" , inParam.deck4 );
		// E.g. deck2 = 0 omits deck2ids even if the array is filled, while deck2 = 3 posts it; a
		// nonzero deck with a null array is still passed on to SetArrayParam.
		if( inParam.deck0 != 0 ){
			SetArrayParam( "deck0ids" , inParam.deck0ids , true );
		}
		if( inParam.deck1 != 0 ){
			SetArrayParam( "deck1ids" , inParam.deck1ids , true );
		}
		if( inParam.deck2 != 0 ){
			SetArrayParam( "deck2ids" , inParam.deck2ids , true );
		}
		if( inParam.deck3 != 0 ){
			SetArrayParam( "deck3ids" , inParam.deck3ids , true );
		}
		if( inParam.deck4 != 0 ){
			SetArrayParam( "deck4ids" , inParam.deck4ids , true );
		}

	}

	/// <summary>
	/// 受信データ格納
	/// </summary>
	/// <param name="bytes"></param>
	/// <returns></returns>
	public override NetworkError Parse ( byte[] bytes )
	{
		NwParseBase.Result< NwParseBase.Data<int> > result = parserClass.ToObject<NwParseBase.Result< NwParseBase.Data<int> >>(bytes);
		return Result(result);
	}

	/// <summary>
	/// 受信データセット
	/// </summary>
	/// <param name="result"></param>
	/// <returns></returns>
	NetworkError Result( NwParseBase.Result< NwParseBase.Data<int> > result )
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
	/// Each deckN pairs with deckNids; nothing here checks the values before they are posted.
	/// </summary>
	public class InParam
	{
		public int equip;
		public int deck0;
		public string[] deck0ids;
		public int deck1;
		public string[] deck1ids;
		public int deck2;
		public string[] deck2ids;
		public int deck3;
		public string[] deck3ids;
		public int deck4;
		public string[] deck4ids;
	}
}
