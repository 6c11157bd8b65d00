/// <summary>
/// 数値計算
/// </summary>
public static class LHMath
{
	/// <summary>
	/// valueを単位unitの倍数に切り上げる
	/// </summary>
	public static int ceil(int value, int unit)
	{
		return (value + unit - 1) / unit * unit;
	}
}
