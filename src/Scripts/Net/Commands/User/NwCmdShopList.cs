/*
 * Fetches a shop's entries by shop type and keeps the decoded list in outParam. Only shop_type is
 * posted, and the stored data version is not changed.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// ショップ取得.
/// </summary>
public class NwCmdShopList : NwCmdBase
{
    private int shopType;
    
    public NwCmdShopList(int shopType)
    {
        urlData = new UrlData(string.Format("/shop/list/"));
        this.shopType = shopType;
    }
    
    public OutParam outParam { get; private set; }

    protected override void AddPost()
    {
        SetIntParam("shop_type", shopType);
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
            // Stored without inspection. A null decode is the only failure reported.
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
        public Data00[] _00;
    }
    /// <summary>
    /// Sixteen positional fields, _00 to _15. The last one is a nested array of Data15.
    /// </summary>
    public class Data00
    {
        public int _00;
        public int _01;
        public string _02;
        public string _03;
        public int _04;
        public int _05;
        public int _06;
        public int _07;
        public int _08;
        public int _09;
        public int _10;
        public string _11;
        public int _12;
        public string _13;
        public string _14;
        public Data15[] _15;
    }
    /// <summary>
    /// Three integers per nested item under Data00._15.
    /// </summary>
    public class Data15
    {
        public int _00;
        public int _01;
        public int _02;
    }
}
