/// <summary>
/// Plain holder of eight fields: strings _00, _01, _04 and _07, and ints _02, _03, _05 and _06.
/// </summary>
public class NwDataFriendFollow
{
	public string _00;
	public string _01;
	public int _02;
	public int _03;
	public string _04;
	public int _05;
	public int _06;

	public string _07;
}
