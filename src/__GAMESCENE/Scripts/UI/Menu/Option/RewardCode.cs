/// <summary>
/// 報酬コード入力（NwCmdRewardInput の serial_type）
/// </summary>
public static class RewardCode
{
	/// <summary>
	/// コード種別（1 は招待コード：SubMenu_FRIEND4_ が渡す）
	/// </summary>
	public enum CodeMode
	{
		SERIAL = 0,		// シリアルコード
	}
}
