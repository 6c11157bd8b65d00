/*
 * Claims presents. It posts the data version and the IDs to receive, then decodes a reply listing
 * the received presents and units, the units that failed, and the stones used. A non-null reply is
 * stored in outParam, and its _00 becomes authClass.DataVersion.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 /// プレゼント受信.
/// </summary>
public class NwCmdPresentReceive : NwCmdBase
{
    /// プレゼントID.
    private string[] presentIds;
    /// <summary>
    /// A second ID list, posted as hoten_ids under the same rules as presentIds.
    /// </summary>
    private string[] hotenIds;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public NwCmdPresentReceive(string[] presentIds, string[] hotenIds)
    {
        urlData = new UrlData(string.Format("/present/receive/"));
        this.presentIds = presentIds;
        this.hotenIds = hotenIds;
    }
    
    public OutParam outParam { get; private set; }

    protected override void AddPost()
    {
        SetIntParam("version", authClass.DataVersion);
        // A null or empty list is left out of the request entirely. If both lists are empty, only
        // version is sent.
        if (presentIds != null &&
		    presentIds.Length > 0) {
            SetArrayParam("present_ids", presentIds);
        }
        if (hotenIds != null &&
		    hotenIds.Length > 0) {
            SetArrayParam("hoten_ids", hotenIds);
        }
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
            // Example: a reply with _00 = 15 becomes the version that later commands post.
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
        /// データバージョン.
        public int _00;
        /// プレゼントデータ.
        public Data01[] _01;
        /// 受け取ったユニットデータ.
        public NwDataPlayerUnit[] _02;
        /// 受け取りに失敗したユニットデータ.
        public Data03[] _03;
        /// 使った無料石の数.
        public int _04;
        /// 使った有料石の数.
        public int _05;
        /// T4Kの受取状況.
        public string _06;
    }
    
    /// <summary>
    /// Element type of _01, with three positional fields.
    /// </summary>
    public class Data01
    {
        public int _00;
        public string _01;
        public int _02;
    }
    
    /// <summary>
    /// Element type of _03, with three integers per failed unit.
    /// </summary>
    public class Data03
    {
        public int _00;
        public int _01;
        public int _02;
    }
}
