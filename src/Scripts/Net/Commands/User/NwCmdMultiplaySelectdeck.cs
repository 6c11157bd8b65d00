
/// <summary>
 /// 通信コマンド定義
 ///
/// マルチプレイゲスト側デッキ選択.
/// </summary>
public class NwCmdMultiplaySelectdeck : NwCmdBase
{
    /// ダンジョン種別
    private int dungeonType = 0;
    /// <summary>
    /// Posted with SetStrParam, unlike the integer parameters. The "" default is replaced by
    /// whatever the constructor receives.
    /// </summary>
    private string roomId = "";
    /// <summary>
    /// Posted as deck_no.
    /// </summary>
    private int deckNo = 0;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="dungeonType">ダンジョン種別.</param>
    public NwCmdMultiplaySelectdeck(int dungeonType, string roomId, int deckNo)
    {
        urlData = new UrlData(string.Format("/multiplay/selectdeck"));
        this.dungeonType = dungeonType;
        this.roomId = roomId;
        this.deckNo = deckNo;
    }
    
    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
        SetIntParam("dungeon_type", dungeonType);
        SetStrParam("room_id", roomId);
        SetIntParam("deck_no", deckNo);
    }
    /// <summary>
    /// No outParam is exposed. The reply is decoded only to pull out the data version, so callers
    /// learn just NoError or ParseError.
    /// </summary>
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        
        // 結果をデシリアライズ.
        NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
        NetworkError error = NetworkError.NoError;
        
        if (result != null)
        {
            // Example: a reply with _00 = 9 makes 9 the version that later commands post.
            authClass.DataVersion = result.data._00;
            NwLogger.WriteLog("DataVersion: " + authClass.DataVersion);
        }
        else
        {
            error = NetworkError.ParseError;
        }
        
        return error;
    }
    
    /// <summary>
    /// Reply shape used only to read _00; nothing else from the reply is captured.
    /// </summary>
    public class OutParam
    {
        /// データバージョン
        public int _00;
    }
}
