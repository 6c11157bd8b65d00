/*
 * Skeleton command for /template/ with the default headers. It unpacks a one-int reply, stores
 * nothing, and returns ParseError only when unpacking yields null.
 */
using MsgPack;

public class NwCmdTemplate : NwCmdBase
{
	public NwCmdTemplate()
	{
		urlData = new UrlData( "/template/" );
	}

	public class InParam
	{
		public int temp;
	}
	
	public override NetworkError Parse( byte[] bytes )
	{
		return Result( parserClass.ToObject<NwParseBase.Result<NwParseBase.Data<int>>>( bytes ) );
	}

	private NetworkError Result( NwParseBase.Result<NwParseBase.Data<int>> result ) {
			LHDebug.Log( "==== Result ====" );

			NetworkError ret = NetworkError.NoError;

			if( result != null )
			{
				
			}
			else
			{
				ret = NetworkError.ParseError;
			}

			return ret;
	}
}
