/*
 * Requests a battle continue by posting a static gameover counter that every instance shares. It
 * keeps the reply in outParam and does not touch the data version.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// コンティニュー処理.
/// </summary>
public class NwCmdShopContinuebattle : NwCmdBase
{
    public NwCmdShopContinuebattle()
    {
        urlData = new UrlData(string.Format("/shop/continuebattle/"));
    }

    /// <summary>
    /// Static, so the value persists across commands. It starts at 1; ResetGameoverId returns it to
    /// 1 and AddGameoverId adds one. Example: a reset followed by two adds gives 3.
    /// </summary>
    public static int gameoverId = 1;
    public static void ResetGameoverId()
    {
        gameoverId = 1;
    }
    public static void AddGameoverId()
    {
        gameoverId++;
    }
    
    public OutParam outParam { get; private set; }

    protected override void AddPost()
    {
        // The counter's value at the time AddPost runs is what gets sent, not its value at
        // construction.
        SetIntParam("gameover", gameoverId);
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

    public class OutParam {
        public int _00; // 次回以降必要な討伐数.
        public int _01; // 消費した無料石.
    }
}
