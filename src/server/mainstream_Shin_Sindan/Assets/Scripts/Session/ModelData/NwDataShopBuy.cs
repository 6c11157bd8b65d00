/// <summary>
/// Plain holder of three int fields, _00 through _02, with no behaviour.
/// </summary>
public class NwDataShopBuy
{
	public int _00;
	public int _01;
	public int _02;
}
