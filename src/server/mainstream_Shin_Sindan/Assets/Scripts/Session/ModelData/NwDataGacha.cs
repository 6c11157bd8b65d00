/// <summary>
/// Plain holder of eight positional fields; _01 is a string and the rest are ints.
/// </summary>
public class NwDataGacha
{
	public int _00;
	public string _01;
	public int _02;
	public int _03;
	public int _04;
	public int _05;
	public int _06;
	public int _07;
}
