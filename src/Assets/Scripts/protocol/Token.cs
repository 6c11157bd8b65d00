/*
 * Fetches a token from /token/. The request is signed with the fixed hash key and sends uid but no
 * version or session header. The reply string, from MsgPack or JSON, is decrypted with the fixed
 * key and becomes authClass.Token, the HMAC key for later commands that are not fixed-key signed.
 */
using MsgPack;

public class NwCmdToken : NwCmdBase
{
	public NwCmdToken()
	{
		urlData = new UrlData( "/token/" );
		urlData.IsFixedKeyHash = true;
	}

	protected override void AddHkeys()
	{
		hkeys.Clear();

		hkeys.Add( "uid" );
		hkeys.Add( "atime" );
		hkeys.Add( "device" );
		hkeys.Add( "User-Agent" );
		hkeys.Add( "apstage" );
	}

	public override NetworkError Parse( byte[] bytes )
	{
		return Result( parserClass.ToObject<NwParseBase.Result<NwParseBase.Data<string>>>( bytes ) );
	}

	public override NetworkError Parse(string text )
	{
		LitJson.JsonData jsonData;
		jsonData = parserClass.ToObject<LitJson.JsonData>( text );
		if( jsonData != null ) {
			NwParseBase.Result<NwParseBase.Data<string>> data = new NwParseBase.Result<NwParseBase.Data<string>>();
			data.data._00= (string) jsonData["data"]["_00"];
			return Result(data);
		}
		return Result(null);
	}

	private NetworkError Result( NwParseBase.Result<NwParseBase.Data<string>> result )
	{
		NwLogger.WriteLog( "==== Result ====" );


		NetworkError ret = NetworkError.NoError;

		if( result != null )
		{
			authClass.Token = DecryptByFixed( result.data._00 );
		}
		else
		{
			ret = NetworkError.ParseError;
		}

		return ret;
	}
}
