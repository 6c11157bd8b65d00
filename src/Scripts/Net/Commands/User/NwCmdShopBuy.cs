/*
 * Sends a purchase with its receipt, signed data, signature, product ID and the data version. It
 * then stores the reply and adopts its data version. A null decode yields ParseError and keeps the
 * old version.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// 有料石販売数取得.
/// </summary>
public class NwCmdShopBuy : NwCmdBase
{
    // Receiptに格納されているデータ.
    public string receipt;  // Receipt.

    // レシートのJSON (無料石決済処理の為ダミーのデータを送る)
    public string signedData;
	// レシートの署名 (無料石決済処理の為ダミーのデータを送る)
	public string signature;

    public int id;  // 有料石商品ID.

    /// <summary>
    /// The values live in public fields, so they can be changed after construction. AddPost posts
    /// whatever the fields hold when it runs.
    /// </summary>
    public NwCmdShopBuy(string receipt, string signedData, string signature, int id)
    {
        urlData = new UrlData(string.Format("/shop/buy/"));
        this.receipt = receipt;
        this.signedData = signedData;
        this.signature = signature;
        this.id = id;
    }

    public OutParam outParam { get; private set; }

    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetStrParam("receipt", receipt);
        SetStrParam("signed_data", signedData);
        SetStrParam("signature", signature);
        SetIntParam("id", id);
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
            // Example: a reply with _00 = 64 makes 64 the version posted by the next command.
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
    /// _01 is an array, so one reply can report several shop entries.
    /// </summary>
    public class OutParam
    {
        public int _00; // データバージョン
        public NwDataShopBuy[] _01; // 武器商店.
    }
}
