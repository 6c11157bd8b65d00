
/// <summary>
 /// 通信コマンド定義
 /// マルチプレイ-スタート.
/// </summary>
public class NwCmdMultiplayStart : NwCmdBase
{
    /// ダンジョン種別
    private int dungeonType = 0;
    /// <summary>
    /// Starts as an empty array, but the constructor replaces it with the caller's array. Arrays
    /// are held by reference, so any change the caller makes before AddPost runs is what gets
    /// posted.
    /// </summary>
    private string[] userIds = new string[] {};
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="dungeonType">ダンジョン種別.</param>
    public NwCmdMultiplayStart(int dungeonType, string[] userIds)
    {
        urlData = new UrlData(string.Format("/multiplay/start"));
        this.dungeonType = dungeonType;
        this.userIds = userIds;
    }
    
    /// <summary>
    /// Null until Parse succeeds. After that it carries the wave, enemy, stage, time and asset data
    /// from the reply.
    /// </summary>
    public OutParam outParam { get; private set; }
    
    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
        SetIntParam("dungeon_type", dungeonType);
        // Posted as an array field. The other three fields are integers.
        SetArrayParam("user_ids", userIds);
    }
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        
        // 結果をデシリアライズ.
        NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
        NetworkError error = NetworkError.NoError;
        
        // Only the null check decides the error code. Example: a reply with _00 = 8 makes later
        // commands post version 8.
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
    /// Waves, enemies, enemy skills and enemy routines arrive as separate arrays (_03, _04, _05,
    /// _09). This class does not link them to one another.
    /// </summary>
    public class OutParam
    {
        /// データバージョン
        public int _00;
        /// 最大ウェーブ数
        public int _01;
        /// 最大バトルフィールド収容数
        public int _02;
        /// ウェーブ情報
        public NwDataWave[] _03;
        /// 敵情報
        public NwDataEnemyMaster[] _04;
        /// 敵スキル情報
        public NwDataEnemySkillMaster[] _05;
        /// ダンジョン残り時間
        public int _06;
        /// ダンジョン情報
        public NwDataStageInfo _07;
        /// アセットバンドルバージョン情報
        public NwDataAssetBundleInfo _08;
        /// 敵行動パターン情報
        public NwDataEnemyRoutineMaster[] _09;
    }
}
