/*
 * Posts the guest-start request for a multiplayer dungeon, sending the dungeon type and a random
 * flag along with the stored data version and retry count. Parse decodes the reply into OutParam
 * and keeps it in outParam. It also copies the reply's data version into authClass, so later
 * commands send the new value. A null decode becomes ParseError.
 */
using System;

/// <summary>
 /// 通信コマンド定義
 /// マルチプレイ-参加スタート.
/// </summary>
public class NwCmdMultiplayGueststart : NwCmdBase
{
    /// ダンジョン種別
    private int dungeonType = 0;
    /// <summary>
    /// Posted as random_flg. The obsolete one-argument constructor leaves it at 0.
    /// </summary>
    private int randomFlg = 0;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="dungeonType">ダンジョン種別.</param>
    [Obsolete("This ctor is obsolete; use another ctor...")]
    public NwCmdMultiplayGueststart(int dungeonType) : this(dungeonType, 0) {}
    
    /// <summary>
    /// This is the preferred constructor. The [Obsolete] overload forwards here with randomFlg 0,
    /// so new NwCmdMultiplayGueststart(3) builds the same request as new
    /// NwCmdMultiplayGueststart(3, 0).
    /// </summary>
    public NwCmdMultiplayGueststart(int dungeonType, int randomFlg)
    {
        urlData = new UrlData(string.Format("/multiplay/gueststart"));
        this.dungeonType = dungeonType;
        this.randomFlg = randomFlg;
        
    }
    
    public OutParam outParam { get; private set; }
    
    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
        SetIntParam("dungeon_type", dungeonType);
        SetIntParam("random_flg", randomFlg);
    }
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        
        // 結果をデシリアライズ.
        NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
        NetworkError error = NetworkError.NoError;
        
        if (result != null)
        {
            outParam = result.data;
            // Logged after the assignment, so the log shows the version just received.
            authClass.DataVersion = result.data._00;
            NwLogger.WriteLog("DataVersion: " + authClass.DataVersion);
        }
        else
        {
            error = NetworkError.ParseError;
        }
        
        return error;
    }
    
    public class OutParam
    {
        /// データバージョン
        public int _00;
        /// アセットバンドルバージョン情報
        public NwDataAssetBundleInfo _01;
    }
}
