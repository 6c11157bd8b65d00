/*
 * Claims an account by transfer id at /transfer/. AddPost sends authClass.TransferId as
 * "transfer_id", and the default headers plus "tkey" are signed with the token. The reply gives a
 * plain user id, a password decrypted with the fixed key, and a data version, all stored on
 * authClass.
 */
using MsgPack;

public class NwCmdTransfer : NwCmdBase
{
	public NwCmdTransfer()
	{
		urlData = new UrlData( "/transfer/" );
		
		// This runs after the base constructor has set authClass and configClass. Without a
		// session, it clears the stored id and password and sets the token to the fixed key, so
		// the token-signed hash uses that key.
		if( string.IsNullOrEmpty( authClass.SessionId ) )
		{
			authClass.UserId = string.Empty;
			authClass.UserPassword = string.Empty;
			authClass.Token = configClass.FixedHashKey;
		}
	}
	
	protected override void AddHkeys()
	{
		base.AddHkeys();

		hkeys.Add( "tkey" );
		
	}

	protected override void AddPost()
	{
		SetStrParam( "transfer_id", authClass.TransferId );
	}

	public override NetworkError Parse( byte[] bytes )
	{
		return Result( parserClass.ToObject<NwParseBase.Result<NwParseBase.Data<string,string,int>>>( bytes ) );
	}

	public override NetworkError Parse(string text )
	{
		LitJson.JsonData jsonData;
		jsonData = parserClass.ToObject<LitJson.JsonData>( text );
		if( jsonData != null ) {
			NwParseBase.Result<NwParseBase.Data<string,string,int>> data = new NwParseBase.Result<NwParseBase.Data<string,string,int>>();
			data.data._00= (string) jsonData["data"]["_00"];
			data.data._01= (string) jsonData["data"]["_01"];
			data.data._02= (int) jsonData["data"]["_02"];

			return Result(data);
		}
		return Result(null);
	}

	private NetworkError Result( NwParseBase.Result<NwParseBase.Data<string,string,int>> result ) {
			NwLogger.WriteLog( "==== Result ====" );

			NetworkError ret = NetworkError.NoError;

			if( result != null )
			{
				authClass.UserId = result.data._00;
				authClass.UserPassword = DecryptByFixed( result.data._01 );
				authClass.DataVersion = result.data._02;
			}
			else
			{
				ret = NetworkError.ParseError;
			}

			return ret;
	}
}
