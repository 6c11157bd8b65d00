/// <summary>
/// 通信の応答（結果コードと本文）
/// </summary>
public class HttpResponse
{
	/// <summary>
	/// Stores the code, text and raw bytes exactly as given; nothing is parsed or checked here.
	/// </summary>
	public HttpResponse(int result, string text, byte[] bytes)
	{
		Result = result;
		Text = text;
		Bytes = bytes;
	}

	/// <summary>
	/// 0が成功、それ以外はNetworkError
	/// </summary>
	public int Result { get; private set; }
	public string Text { get; private set; }
	public byte[] Bytes { get; private set; }
}
