/*
 * Submits a serial code with its type and returns the server's code kind and a text key through
 * outParam. It posts no version or retry count and leaves authClass unchanged.
 */
using MsgPack.Serialization;

/// <summary>
 /// 通信コマンド定義
 ///
/// シリアルコード入力.
/// </summary>
public class NwCmdRewardInput : NwCmdBase
{
    /// シリアルコード.
    private string serialCode;
    /// <summary>
    /// Posted as serial_type next to the code.
    /// </summary>
    private int serialType;
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="serialCode">シリアルコード.</val>
    public NwCmdRewardInput(string serialCode, int serialType)
    {
        urlData = new UrlData(string.Format("/reward/input/"));
        this.serialCode = serialCode;
        this.serialType = serialType;
    }

    public OutParam outParam { get; private set; }
    
    protected override void AddPost()
    {
        SetStrParam("serial_code", serialCode);
        SetIntParam("serial_type", serialType);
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
            // The key in _01 is stored as received; this class does not look it up.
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
        /// シリアルコード種別.
        public int _00;
        /// シリアル対応文言キー.
        public string _01;
    }
}
