/// <summary>
/// UIManagerからタッチを受け取るもの
/// </summary>
public interface ITouchTarget
{
	void Press();
	void Hold();
	void Release();
	void Tap();
}
