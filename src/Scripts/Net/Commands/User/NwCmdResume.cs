/*
 * Posts the data version and retry count to the resume endpoint and decodes the reply directly
 * into NwDataStamina, which is exposed as Stamina.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// スタミナ再開処理.
/// </summary>
public class NwCmdResume : NwCmdBase
{
    public NwCmdResume()
    {
        urlData = new UrlData(string.Format("/resume/"));
    }

    /// <summary>
    /// 更新されたスタミナ情報.
    /// </summary>
    public NwDataStamina Stamina {get; private set;}
    
    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
    }
    
    public override NetworkError Parse(byte[] bytes)
    {
        return Result(parserClass.ToObject<NwParseBase.Result<NwDataStamina>>(bytes));
    }
    
    private NetworkError Result(NwParseBase.Result<NwDataStamina> result)
    {
        NwLogger.WriteLog("==== Result ====");
        NetworkError error = NetworkError.NoError;
        
        // Cleared first, so a failed decode leaves null rather than the previous reply's stamina.
        // Callers can test Stamina for null.
        Stamina = null;

        if (result != null)
        {
            Stamina = result.data;
        }
        else
        {
            error = NetworkError.ParseError;
        }
        
        return error;
    }
}
