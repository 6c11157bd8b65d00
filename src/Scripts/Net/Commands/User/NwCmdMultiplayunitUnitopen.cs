/*
 * Posts a unit ID to the multiplayer unit-open endpoint and reports success without reading the
 * reply. Only unit_id is sent, and authClass is not touched.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// マルチプレイユニットOPEN.
/// </summary>
public class NwCmdMultiplayunitUnitopen : NwCmdBase
{
    /// 開放対象ユニットID
    private int unitId = 0;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="unitId">unitId.</val>
    public NwCmdMultiplayunitUnitopen(int unitId)
    {
        urlData = new UrlData(string.Format("/multiplayunit/unitopen"));
        this.unitId = unitId;
    }
    
    protected override void AddPost()
    {
        SetIntParam("unit_id", unitId);
    }
    public override NetworkError Parse(byte[] bytes)
    {
        NwLogger.WriteLog("==== Result ====");
        // The bytes are never decoded, so any reply, even an empty one, yields NoError.
        return NetworkError.NoError;
    }
}
