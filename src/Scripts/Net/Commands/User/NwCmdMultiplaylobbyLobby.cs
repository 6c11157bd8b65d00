/*
 * Requests the multiplayer lobby for a given level and invite flag and keeps the decoded reply in
 * outParam. It posts neither the data version nor the retry count. It also leaves
 * authClass.DataVersion unchanged, even though the reply carries a version in _00.
 */
using System;

/// <summary>
 /// 通信コマンド定義
 /// マルチプレイ-ロビー.
/// </summary>
public class NwCmdMultiplaylobbyLobby : NwCmdBase
{
    /// レベル
    private int level = 0;
    /// 招待制フラグ
    private int recruitFlg = 1;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="level">レベル.</param>
    [Obsolete("This ctor is obsolete; use another ctor...")]
    public NwCmdMultiplaylobbyLobby(int level) : this(level, 1) {}
    
    /// <summary>
    /// The obsolete single-argument constructor forwards here with recruitFlg 1, the same value as
    /// the field default.
    /// </summary>
    public NwCmdMultiplaylobbyLobby(int level, int recruitFlg)
    {
        urlData = new UrlData(string.Format("/multiplaylobby/lobby"));
        this.level = level;
        this.recruitFlg = recruitFlg;
        
    }
    
    public OutParam outParam { get; private set; }
    
    protected override void AddPost()
    {
        SetIntParam("level", level);
        SetIntParam("recruit_flg", recruitFlg);
    }
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        
        // 結果をデシリアライズ.
        NwParseBase.Result<OutParam> result = parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes);
        NetworkError error = NetworkError.NoError;
        
        if (result != null)
        {
            // The reply is only stored. _00 is not copied to authClass, so a later command still
            // posts the previous version.
            outParam = result.data;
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
        /// 招待制フラグが立ってるルームID.
        public string _01;
    }
}
