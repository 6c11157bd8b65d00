/// <summary>
/// Holds sixteen positional fields, strings at _03 and _14 and ints elsewhere, laid out like
/// NwDataDungeonEventStage. convertMultiToNwStage builds a new NwDataDungeonEventStage and copies
/// every field by matching name; string fields end up as shared references, and the argument must
/// not be null.
/// </summary>
public class NwDataMultiStageInfo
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
	public string _14;
	public int _15;


	public static NwDataDungeonEventStage convertMultiToNwStage(NwDataMultiStageInfo data)
	{
		var evdata = new NwDataDungeonEventStage();
		evdata._00 = data._00;
		evdata._01 = data._01;
		evdata._02 = data._02;
		evdata._03 = data._03;
		evdata._04 = data._04;
		evdata._05 = data._05;
		evdata._06 = data._06;
		evdata._07 = data._07;
		evdata._08 = data._08;
		evdata._09 = data._09;
		evdata._10 = data._10;
		evdata._11 = data._11;
		evdata._12 = data._12;
		evdata._13 = data._13;
		evdata._14 = data._14;
		evdata._15 = data._15;

		return evdata;
	}
}
