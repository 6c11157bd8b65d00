
/// <summary>
 /// 通信コマンド定義
 ///
/// マルチプレイユニット強化処理.
/// </summary>
public class NwCmdMultiplayunitLevelup : NwCmdBase
{
    /// 強化対象ユニットID
    private int unitId = 0;
    /// 強化種別
    private int strengthType = 0;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="unitId">unitId.</val>
    /// <param name="strengthType">strengthType.</val>
    public NwCmdMultiplayunitLevelup(int unitId, int strengthType)
    {
        // Both values are held until AddPost posts them as unit_id and strength_type.
        urlData = new UrlData(string.Format("/multiplayunit/levelup"));
        this.unitId = unitId;
        this.strengthType = strengthType;
    }
    
    protected override void AddPost()
    {
        // version and retry_count are read from authClass and configClass when AddPost runs, not
        // when the command is constructed.
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
        SetIntParam("unit_id", unitId);
        SetIntParam("strength_type", strengthType);
    }
    /// <summary>
    /// Decodes only the data version. A null decode gives ParseError and leaves
    /// authClass.DataVersion as it was.
    /// </summary>
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        
        // 結果をデシリアライズ.
        NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
        NetworkError error = NetworkError.NoError;
        
        if (result != null)
        {
            // Example: a reply with _00 = 12 makes 12 the version that later commands post.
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
    /// Minimal reply shape that carries only the data version.
    /// </summary>
    public class OutParam
    {
        /// データバージョン
        public int _00;
    }
}
