/// <summary>
/// Plain holder of fifteen fields, only _03 a string; it differs from NwDataDungeonEventStage in
/// _14 and lacks _15.
/// </summary>
public class NwDataDungeonNormalStage
{
	public int _00;
	public int _01;
	public int _02;
	public string _03;
	public int _04;
	public int _05;
	public int _06;
	public int _07;
	public int _08;
	public int _09;
	public int _10;
	public int _11;
	public int _12;
	public int _13;
	public int _14;
}
