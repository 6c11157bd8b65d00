/*
 * Posts the user's stored policy version. Once a reply arrives, it resets that version to 0
 * without reading the response.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// プライバシーポリシー更新.
/// </summary>
public class NwCmdPolicyUpdate : NwCmdBase
{
    public NwCmdPolicyUpdate()
    {
        urlData = new UrlData(string.Format("/policy/update/"));
    }
    protected override void AddPost()
    {
        SetIntParam("version", authClass.UserPolicyVersion);
    }
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        // Cleared whatever the reply contains. For example, version 3 is posted and then becomes 0
        // here.
        authClass.UserPolicyVersion = 0;
        return NetworkError.NoError;
    }
}
