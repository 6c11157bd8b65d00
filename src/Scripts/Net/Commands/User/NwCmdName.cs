/*
 * Sends a player name and interprets the status string in the reply. Parse passes the decoded
 * result to the private Result method. On "ok" that method stores the name in authClass, and on
 * "banned" it returns InappropriateExpression. Whenever _01 is present, it also builds a localized
 * ErrorMessage.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// 名前の設定(初回起動時).
/// </summary>
public class NwCmdName : NwCmdBase
{
    /// 名前
    private string name;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public NwCmdName(string name)
    {
        urlData = new NwCmdBase.UrlData(string.Format("/name/"));
        this.name = name;
    }
    
    protected override void AddPost()
    {
        SetStrParam("name", name);
    }
    
    public override NetworkError Parse(byte[] bytes)
    {
        return Result(parserClass.ToObject<NwParseBase.Result<NwParseBase.Data<string, string>>>(bytes));
    }
    
    private NetworkError Result(NwParseBase.Result<NwParseBase.Data<string, string>> result)
    {
        NwLogger.WriteLog("==== Result ====");
        NetworkError error = NetworkError.NoError;
        
        if (result != null)
        {
            // The name stored is the one this command sent, not a value from the reply. Any status
            // other than "ok" or "banned" leaves UserName unchanged and still returns NoError.
            if (result.data._00 == "ok")
            {
                authClass.UserName = name;
            }
            
            if (result.data._00 == "banned")
            {
                error = NetworkError.InappropriateExpression;
            }
            
            // This check does not depend on the status. Even with "ok", a non-null _01 sets
            // ErrorMessage to two localized texts followed by the name.
            if (result.data._01 != null)
            {
                ErrorMessage = Localization.Get("Option_NameChange_Result_Text1") + Localization.Get("Option_NameChange_Result_Text2") + name;
            }
            
            NwLogger.WriteLog("auth.UserName: " + authClass.UserName);
        }
        else
        {
            error = NetworkError.ParseError;
        }
        
        return error;
    }
}
