/// <summary>
/// 通信クラス一式を持つシーンオブジェクト（コマンドはここから取る）
/// </summary>
public class NetworkSetting : SingletonMonoBehaviour<NetworkSetting>
{
	public NwAuthBase Auth { get; private set; }
	public NwAtimeBase Atime { get; private set; }
	public NwConfig Config { get; private set; }
	public NwParseBase Parse { get; private set; }
	public NwEncryptBase Encrypt { get; private set; }
	public NwRequestBase Request { get; private set; }

	/// <summary>
	/// Must run before any property is read, since all six are null until then; Request gets this
	/// object to run its coroutines, and NwRequestBase.Receive parses every response with the Parse
	/// set here.
	/// </summary>
	public void Initialize(NwConfig config)
	{
		Config = config;
		Auth = new NwAuthBase();
		Atime = new NwAtimeBase();
		Parse = new MsgPack.NwParse();
		Encrypt = new NwEncryptBase();
		Request = new NwRequestBase(this);
	}
}
