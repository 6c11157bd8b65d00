/// <summary>
/// Adsdk data.
/// </summary>
public class NwDataAdSDK
{
	/// <summary>
	/// Fields are named by position; keep names in step with the keys of the received data.
	/// </summary>
	public int _00; // AppID
	public int _01; // Group
	public int _02; // unitId
}
