/// <summary>
/// Holds an int _00 and an array of Data01, each a string array plus three ints, the same shape as
/// NwCmdMultiFirstMeetBonus.OutParam.
/// </summary>
public class NwDataMultiFirstMeetBonus
{
	public int _00;
	public Data01[] _01;

	public class Data01
	{
		public string[] _00;
		public int _01;
		public int _02;
		public int _03;
	}
}
