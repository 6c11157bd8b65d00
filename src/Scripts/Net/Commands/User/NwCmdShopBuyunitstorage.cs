/*
 * Buys extra unit storage. It posts only the data version, keeps the reply (stones spent and the
 * value after the purchase) in outParam, and copies the reply's _00 into authClass.DataVersion.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// ユニットストレージ追加購入.
/// </summary>
public class NwCmdShopBuyunitstorage : NwCmdBase
{
    public NwCmdShopBuyunitstorage()
    {
        urlData = new UrlData(string.Format("/shop/buyunitstorage/"));
    }
    
    public OutParam outParam { get; private set; }

    protected override void AddPost()
    {
        // Only the version is sent; no retry count is posted here.
        SetIntParam("version", authClass.DataVersion);
    }
    
    public override NetworkError Parse(byte[] bytes)
    {
        return Result(parserClass.ToObject<NwParseBase.Result<OutParam>>(bytes));
    }
    
    private NetworkError Result(NwParseBase.Result<OutParam> result)
    {
        NwLogger.WriteLog("==== Result ====");
        NetworkError error = NetworkError.NoError;
        
        if (result != null)
        {
            outParam = result.data;
            // Done only on a non-null decode. A null decode returns ParseError and keeps the old
            // version.
            authClass.DataVersion = result.data._00;
            NwLogger.WriteLog("DataVersion:" + authClass.DataVersion);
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
        /// 消費した無料石の数.
        public int _01;
        /// 消費した有料石の数.
        public int _02;
        /// 追加後向こう開放.
        public int _03;
    }
}
