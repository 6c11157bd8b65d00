/*
 * Sends the chosen starting unit with the data version and retry count. It then keeps the reply,
 * which includes deck data, unit data and two text strings, in outParam and adopts its data
 * version.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// 初期キャラ選択処理.
/// </summary>
public class NwCmdTutorialSelect : NwCmdBase
{
    /// IDの数字.
    private int unit;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="unit">unitIDの数字.</val>
    public NwCmdTutorialSelect(int unit)
    {
        urlData = new UrlData(string.Format("/tutorial/select/"));
        this.unit = unit;
    }
    
    public OutParam outParam { get; private set; }

    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
        // Posted under the key unit, exactly as passed to the constructor.
        SetIntParam("unit", unit);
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
            // Stored before the version is read from it; both come from the same decoded object.
            outParam = result.data;
            // Example: a reply with _00 = 5 makes 5 the version posted by the next command.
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
        /// 武器ID
        public int _03;
        /// プレイヤーデッキ情報
        public NwDataPlayerDeck[] _04;
        /// プレイヤーユニット情報
        public NwDataPlayerUnit[] _05;
        /// コンティニューカウント表示文言
        public string _01;
        /// コンティニューマネー表示文言
        public string _02;
    }
}
