/// <summary>
/// アイテムデータ
/// </summary>
public class NwDataRewardItem
{
	public int _00;
	public int _01;
	public int _02;
}
