/// <summary>
/// Plain holder of seventeen positional fields: ints _00 to _09 and _14, strings _10 to _13 and
/// _16, and an int array _15.
/// </summary>
public class NwDataDungeonEventArea
{
	public int _00;
	public int _01;
	public int _02;
	public int _03;
	public int _04;
	public int _05;
	public int _06;
	public int _07;
	public int _08;
	public int _09;
	public string _10;
	public string _11;
	public string _12;
	public string _13;
	public int _14;
	public int[] _15;
	public string _16;
}
