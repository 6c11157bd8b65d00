/*
 * Handles the /entry/ call, which sends the terminal key header instead of uid or session headers.
 * The reply carries three strings, read from MsgPack bytes or from JSON. The first step decrypts
 * the token with the fixed key. The user id and password are then decrypted with that token, and
 * all three are stored on the auth object.
 */
using MsgPack;

public class NwCmdEntry : NwCmdBase
{
	public NwCmdEntry()
	{
		urlData = new UrlData( "/entry/" );
		// Makes GetHashKey sign this request with configClass.FixedHashKey rather than
		// authClass.Token.
		urlData.IsFixedKeyHash = true;
	}

	protected override void AddHkeys()
	{
		hkeys.Clear();

		hkeys.Add( "tkey" );
		hkeys.Add( "atime" );
		hkeys.Add( "device" );
		hkeys.Add( "User-Agent" );
		hkeys.Add( "apstage" );
	}

	public override NetworkError Parse( byte[] bytes )
	{
		return Result( parserClass.ToObject<NwParseBase.Result<NwParseBase.Data<string,string,string>>>( bytes ) );
	}

	public override NetworkError Parse(string text )
	{
		LitJson.JsonData jsonData;
		jsonData = parserClass.ToObject<LitJson.JsonData>( text );
		if( jsonData != null ) {
			NwParseBase.Result<NwParseBase.Data<string,string,string>> data = new NwParseBase.Result<NwParseBase.Data<string,string,string>>();
			data.data._00= (string) jsonData["data"]["_00"];
			data.data._01= (string) jsonData["data"]["_01"];
			data.data._02= (string) jsonData["data"]["_02"];

			return Result(data);
		}
		return Result(null);
	}

	private NetworkError Result( NwParseBase.Result<NwParseBase.Data<string,string,string>> result )
	{
		NwLogger.AddLog( "==== Result ====" );

		NetworkError ret = NetworkError.NoError;

		if( result != null )//decryptByToken && decryptByFixedIV
		{
			string token;
			// The token must be decrypted first because _00 and _01 are decrypted with it as the
			// key.
			token = DecryptByFixed( result.data._02 );

			NwLogger.AddLog( "token.Length: " + token.Length );


			string userId;
			// RemovePadding cuts the decrypted id at its first NUL char, so "1234\0\0" becomes
			// "1234"; the password is kept exactly as decrypted.
			userId = RemovePadding( DecryptByToken( result.data._00, token ) );

			NwLogger.AddLog( "userId: " + userId );
			NwLogger.AddLog( "userId.Length: " + userId.Length );


			string password;
			password = DecryptByToken( result.data._01, token );

			NwLogger.AddLog( "password.Length: " + password.Length );


			authClass.UserId = userId;
			authClass.UserPassword = password;
			authClass.Token = token;
		}
		else
		{
			ret = NetworkError.ParseError;
		}

		NwLogger.WriteLog( null );

		return ret;
	}
}
