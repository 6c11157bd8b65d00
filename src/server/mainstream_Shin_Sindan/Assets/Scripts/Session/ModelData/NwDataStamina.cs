/// <summary>
/// Plain holder of four fields: strings _00 and _03, ints _01 and _02.
/// </summary>
public class NwDataStamina
{
	public string _00;
	public int _01;
	public int _02;
	public string _03;
}
