/*
 * Fetches the present list. It posts the data version and retry count, decodes the reply into an
 * array of Data00 records and keeps it in outParam. The stored data version is not updated, and a
 * null decode becomes ParseError.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 /// プレゼント一覧.
/// </summary>
public class NwCmdPresentList : NwCmdBase
{
    /// <summary>
    /// NwPresentクラスに渡すデータの数.
    /// </summary>
    private const int dataNum = 7;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public NwCmdPresentList()
    {
        urlData = new UrlData(string.Format("/present/list/"));
    }
    
    /// <summary>
    /// Null until a successful Parse.
    /// </summary>
    public OutParam outParam { get; private set; }

    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        SetIntParam("retry_count", configClass.ServerRetryCount);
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
        }
        else
        {
            error = NetworkError.ParseError;
        }
        
        return error;
    }
    
    public class OutParam
    {
        /// <summary>
        /// Each element is one present record with seven positional fields.
        /// </summary>
        public Data00[] _00;
    }
    
    public class Data00
    {
        public int _00;
        public string _01;
        public string _02;
        public int _03;
        public int _04;
        public int _05;
        public string _06;

        /// <summary>
        /// _03（品物の種類）
        /// </summary>
        public enum _03_GoodsKindType
        {
            /// <summary>
            /// Named values for Data00._03. Other integers can still arrive in _03, because the
            /// field is a plain int.
            /// </summary>
            CHARACTER_ID = 0,
            MOMONGAITEM = 9,
        }

        /// <summary>
        /// Takes the seven values in order _00 to _06 and stores each one unchanged. The count
        /// matches dataNum, which is 7.
        /// </summary>
        public Data00 (int __00, string __01, string __02, int __03, int __04, int __05, string __06) {
            this._00 = __00;
            this._01 = __01;
            this._02 = __02;
            this._03 = __03;
            this._04 = __04;
            this._05 = __05;
            this._06 = __06;
        }
    }
}
