/*
 * Fetches rental unit data and keeps the decoded list in outParam. This class adds no POST fields
 * of its own and neither reads nor stores a data version.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// レンタルキャラデータ.
/// </summary>
public class NwCmdRentalList : NwCmdBase
{
    public NwCmdRentalList()
    {
        urlData = new UrlData(string.Format("/rental/list/"));
    }
    
    public OutParam outParam { get; private set; }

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
            // A reply without a list still returns NoError but leaves outParam unchanged, so on a
            // fresh command it stays null. Callers should check outParam, not only the error code.
            if (result.data._00 != null) {
                outParam = result.data;
            }
        }
        else
        {
            error = NetworkError.ParseError;
        }
        
        return error;
    }
    
    /// <summary>
    /// ライバルデータ.
    /// </summary>
    public class OutParam {
        public Data00[] _00;
    }
    
    /// <summary>
    /// Units arrive as a flat list. The owner's ID and name are repeated in each entry rather than
    /// grouped per user.
    /// </summary>
    public class Data00 {
        /// ライバルユーザーID.
        public string _00;
        /// ライバルユーザー名.
        public string _01;
        /// ユニットID.
        public int _02;
        /// ユニットの素体のレアリティ.
        public int _03;
        /// 進化段階.
        public int _04;
        /// 覚醒段階.
        public int _05;
        /// EXスキルID.
        public string _06;
        /// トレーニング状態.
        public int _07;
        /// コスト上限(=コスト) .ゲストへ表示する際は固定ステータス込みの値を設定する.
        /// 特別に覚醒で+1される.
        public int _08;
        /// コスト上限(=コスト).
        public int _09;
        /// 攻撃力.
        public int _10;
        /// HP.
        public int _11;
    }
}
