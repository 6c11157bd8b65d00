/*
 * Sends the application-start request and keeps its response for later reads.
 */
using UnityEngine;

//*******************************************
// アプリ起動時の通信を管理
//*******************************************
public class AppStartNetWork
{
    /// <summary>
    /// Static, so every instance's M_AppStartDATA returns the response of the most recent
    /// successful request.
    /// </summary>
    static NwCmdApplstart.OutParam m_AppStartDATA;


    public NwCmdApplstart.OutParam M_AppStartDATA { get { return m_AppStartDATA; } }

    //-----------------------------------------------------
    // サーバのデータ取得
    //-----------------------------------------------------
    public void StartNwCmd_Applstart( NetworkManager.CompletedDelegate del )
    {
        NwCmdApplstart cmd = new NwCmdApplstart();
        SingletonMonoBehaviour<NetworkManager>.Instance.Request(
            cmd,
            ( NetworkManager.Result result ) =>
            {
                // 正常に通信完了した場合
                if( result.Error == NetworkError.NoError )
                {
                    // The stored response is replaced only on success; an error keeps the previous
                    // value.
                    m_AppStartDATA = new NwCmdApplstart.OutParam();
                    m_AppStartDATA = cmd.outParam;
                }

                // The caller's delegate runs on both success and failure, and it may be null.
                if( null != del )
                    del( result );
            } );
    }
}
