/// <summary>
///  通信IF_BOOTのデータ
/// </summary>
public class NwDataTicker
{
	public int _00;
	public string _01;
}
