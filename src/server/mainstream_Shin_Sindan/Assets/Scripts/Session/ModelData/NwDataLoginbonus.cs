/// <summary>
/// Holds an int _00 and four nested section objects, Data01 to Data04, each with its own positional
/// fields; Data01 and Data02 end with arrays of ItemData, a record of six ints.
/// </summary>
public class NwDataLoginbonus
{
	public int _00;

	public Data01 _01;
	public Data02 _02;
	public Data03 _03;
	public Data04 _04;

	public class Data01
	{
		public int _00;
		public string _01;
		public string _02;
		public ItemData[] _03;
	}
	public class Data02
	{
		public int _00;
		public int _01;
		public ItemData[] _02;
	}
	public class Data03
	{
		public int _00;
		public int _01;
	}
	public class Data04
	{
		public int _00;
		public int _01;
		public int _02;
	}

	public class ItemData
	{
		public int _00;
		public int _01;
		public int _02;
		public int _03;
		public int _04;
		public int _05;
	}

}
