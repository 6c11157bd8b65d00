/// <summary>
/// Plain holder of two int fields, _00 and _01, with no behaviour.
/// </summary>
public class NwDataStageInfo
{
	public int _00;
	public int _01;
}
