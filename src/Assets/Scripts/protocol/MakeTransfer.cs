/*
 * Requests a transfer id from /maketransfer/ with the default headers and a token-signed hash, and
 * stores the returned string on authClass.TransferId.
 */
using MsgPack;

public class NwCmdMakeTransfer : NwCmdBase
{
	public NwCmdMakeTransfer()
	{
		urlData = new UrlData( "/maketransfer/" );

        // Clearing TransferId up front means a reply that fails to parse leaves it empty rather
        // than holding an older id.
        authClass.TransferId = string.Empty;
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

	private NetworkError Result( NwParseBase.Result<NwParseBase.Data<string>> result ) {
			NwLogger.WriteLog( "==== Result ====" );

			NetworkError ret = NetworkError.NoError;

			if( result != null )
			{
				authClass.TransferId = result.data._00;

				NwLogger.WriteLog( "TransferId: " + authClass.TransferId );
			}
			else
			{
				ret = NetworkError.ParseError;
			}

			return ret;
	}
}
