
/// <summary>
 /// 通信コマンド定義
 /// マルチプレイ-デッキ編成.
/// </summary>
public class NwCmdMultiplayunitDeckset : NwCmdBase
{
    /// デッキ1
    private int deck1 = 0;
    /// デッキ２
    private int deck2 = 0;
    /// デッキ３
    private int deck3 = 0;
    /// デッキ４
    private int deck4 = 0;
    /// デッキ５
    private int deck5 = 0;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="deck1">デッキ1.</param>
    /// <param name="deck2">デッキ2.</param>
    /// <param name="deck3">デッキ3.</param>
    /// <param name="deck4">デッキ4.</param>
    /// <param name="deck5">デッキ5.</val>
    public NwCmdMultiplayunitDeckset(int deck1, int deck2, int deck3, int deck4, int deck5)
    {
        // The five deck slots are taken as separate integers rather than an array, so the count is
        // fixed at five.
        urlData = new UrlData(string.Format("/multiplayunit/deckset"));
        this.deck1 = deck1;
        this.deck2 = deck2;
        this.deck3 = deck3;
        this.deck4 = deck4;
        this.deck5 = deck5;
    }
    
    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
        // Each slot goes out as its own field, deck1 to deck5. A slot left at 0 is still posted as
        // 0 rather than omitted.
        SetIntParam("deck1", deck1);
        SetIntParam("deck2", deck2);
        SetIntParam("deck3", deck3);
        SetIntParam("deck4", deck4);
        SetIntParam("deck5", deck5);
    }
    /// <summary>
    /// No outParam is kept. A successful reply only refreshes authClass.DataVersion, and the caller
    /// sees just NoError or ParseError.
    /// </summary>
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        
        // 結果をデシリアライズ.
        NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
        NetworkError error = NetworkError.NoError;
        
        if (result != null)
        {
            // Example: a reply with _00 = 31 sets the stored version to 31 before it is logged.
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
    /// Reply shape used only to read _00.
    /// </summary>
    public class OutParam
    {
        /// データバージョン
        public int _00;
    }
}
