/*
 * Handles the /dataver/ reply: the MsgPack bytes are unpacked into a one-int payload, and Result
 * stores that int as the auth data version. If unpacking yields null, it reports ParseError
 * instead.
 */
using MsgPack;

public class NwCmdDataver : NwCmdBase
{
	public NwCmdDataver()
	{
		urlData = new UrlData("/dataver/");
	}

	public override NetworkError Parse( byte[] bytes )
	{
		return Result( parserClass.ToObject<NwParseBase.Result<NwParseBase.Data<int>>>( bytes ) );
	}

	private NetworkError Result( NwParseBase.Result<NwParseBase.Data<int>> result ) {
			NwLogger.WriteLog( "==== Result ====" );

			NetworkError ret = NetworkError.NoError;

			if( result != null )
			{
				authClass.DataVersion = result.data._00;

				NwLogger.WriteLog( "DataVersion: " + authClass.DataVersion );
			}
			else
			{
				ret = NetworkError.ParseError;
			}

			return ret;
	}
}
