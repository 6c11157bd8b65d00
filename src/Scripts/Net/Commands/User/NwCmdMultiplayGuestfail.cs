/// <summary>
 /// 通信コマンド定義
 /// マルチプレイゲスト側で失敗時にコールするコマンド.
/// </summary>
public class NwCmdMultiplayGuestfail : NwCmdMultiplayFail
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="dungeonType">ダンジョン種別.</param>
    /// <param name="single">ソロプレイフラグ.</val>
    public NwCmdMultiplayGuestfail(int dungeonType, int single)
    {
        // This class sets only the endpoint. The posted fields and the parsing come from
        // NwCmdMultiplayFail.
        urlData = new UrlData(string.Format("/multiplay/guestfail"));
        this.dungeonType = dungeonType;
        this.single = single;
        
    }
}
