/*
 * MsgPack counterpart of the JSON parser: result code zero sends the raw body bytes to the
 * command's Parse, and any other code goes to ParseAsError. ToObject unpacks with a new
 * ObjectUnpacker on each call and logs any exception, returning default(T), which callers treat as
 * a parse failure.
 */
using System;

namespace MsgPack
{
	public class NwParse : global::NwParseBase
	{
		public NwParse()
		{

		}

		public override global::NetworkError Parse( global::NwCmdBase cmd, global::HttpResponse response )
		{
			global::NwLogger.WriteLog( "---- MsgPack.Parse..." );

			global::NetworkError ret = global::NetworkError.NoError;

			if( response.Result == 0 )
			{
				ret = cmd.Parse( response.Bytes );
			}
			else
			{
				ret = cmd.ParseAsError( response.Result, response.Bytes );
			}

			return ret;
		}

		public override T ToObject<T>( byte[] bytes )
		{
			T obj = default(T);

			ObjectUnpacker unpacker = new ObjectUnpacker();
			try
			{ 
				obj = unpacker.Unpack<T>( bytes );
			}
			catch( Exception ex ) 
			{
	        	global::NwLogger.WriteLog( "Exception: ToObject()" + ex.ToString() );
			}

			return obj;
		}
	}
}
