/// <summary>
/// Holds an int _00 and five strings _01 to _05; NwCmdUnitDecklist returns an array of these.
/// </summary>
public class NwDataPlayerDeck
{
	public int _00;
	public string _01;
	public string _02;
	public string _03;
	public string _04;
	public string _05;
}
