/*
 * Completes the enhancement tutorial step. It posts the version and retry count, keeps the reply
 * in outParam, and takes the reply's _00 as the new authClass.DataVersion.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// 強化チュートリアル完了処理.
/// </summary>
public class NwCmdTutorialEndmix : NwCmdBase
{
    public NwCmdTutorialEndmix()
    {
        urlData = new UrlData(string.Format("/tutorial/endmix/"));
    }
    
    public OutParam outParam { get; private set; }

    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
    }
    
    public override NetworkError Parse(byte[] bytes)
    {
        return Result(parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes));
    }
    
    private NetworkError Result(NwParseBase.Result<OutParam> result)
    {
        NwLogger.WriteLog("==== Result ====");
        NetworkError error = NetworkError.NoError;
        
        if (result != null)
        {
            outParam = result.data;
            // Example: a reply with _00 = 23 makes 23 the version posted next. A null decode
            // leaves the stored version unchanged.
            authClass.DataVersion = result.data._00;
            NwLogger.WriteLog("DataVersion: " + authClass.DataVersion);
        }
        else
        {
            error = NetworkError.ParseError;
        }
        
        return error;
    }
    
    public class OutParam
    {
        /// データバージョン
        public int _00;
    }
}
