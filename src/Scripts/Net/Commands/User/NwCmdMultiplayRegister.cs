
/// <summary>
 /// 通信コマンド定義
 /// マルチプレイ-部屋作成時にコールするコマンド.
/// </summary>
public class NwCmdMultiplayRegister : NwCmdBase
{
    /// ダンジョン種別
    private int dungeonType = 0;
    /// エリアID
    private int areaId = 0;
    /// ステージID
    private int stageId = 0;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="dungeonType">ダンジョン種別.</param>
    /// <param name="areaId">エリアID.</param>
    /// <param name="stageId">ステージID.</val>
    public NwCmdMultiplayRegister(int dungeonType, int areaId, int stageId)
    {
        // All three values are posted by AddPost, and none of them go into the URL.
        urlData = new UrlData(string.Format("/multiplay/register"));
        this.dungeonType = dungeonType;
        this.areaId = areaId;
        this.stageId = stageId;
    }
    
    /// <summary>
    /// Null until a non-null reply is parsed. It then holds the data version and the two strings
    /// the server returned.
    /// </summary>
    public OutParam outParam { get; private set; }
    
    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
        SetIntParam("dungeon_type", dungeonType);
        SetIntParam("area_id", areaId);
        SetIntParam("stage_id", stageId);
    }
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        
        // 結果をデシリアライズ.
        NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
        NetworkError error = NetworkError.NoError;
        
        // A non-null result is treated as success. For example, a reply with _00 = 57 makes the
        // next command post version 57.
        if (result != null)
        {
            outParam = result.data;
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
    /// _01 and _02 are kept as strings exactly as received. This class does not decode or inspect
    /// them.
    /// </summary>
    public class OutParam
    {
        /// データバージョン
        public int _00;
        /// パティパント暗号化キー
        public string _01;
        /// マルチプレイルーム.
        public string _02;
    }
}
