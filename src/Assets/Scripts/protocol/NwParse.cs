/*
 * Dispatches JSON responses: a zero result code passes the body text to the command's Parse, and
 * any other code goes to ParseAsError. ToObject maps text with LitJson and logs any exception,
 * returning default(T) in that case.
 */
using System;

namespace Json
{
	public class NwParse : NwParseBase
	{
		public NwParse()
		{

		}
		
		public override NetworkError Parse( NwCmdBase cmd, HttpResponse response )
		{
			NwLogger.WriteLog( "---- Json.Parse..." );

			NetworkError ret = NetworkError.NoError;

			if( response.Result == 0 )
			{
				ret = cmd.Parse( response.Text );
			}
			else
			{
				ret = cmd.ParseAsError( response.Result, response.Text );
			}
			
			return ret;
		}

		public override T ToObject<T>( string text )
		{
			T obj = default(T);

			try
			{ 
				obj = LitJson.JsonMapper.ToObject<T>( text );
			}
			catch( Exception ex ) 
			{
	        	NwLogger.WriteLog( "Exception: ToObject()" + ex.ToString() );
			}

			return obj;
		}
	}
}
