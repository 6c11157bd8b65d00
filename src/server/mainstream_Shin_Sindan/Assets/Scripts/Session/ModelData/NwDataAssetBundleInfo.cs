/// <summary>
/// AssetBundle管理用データ
/// </summary>
public class NwDataAssetBundleInfo
{
	/// <summary>
	/// Nothing here creates _00, so it stays null until assigned.
	/// </summary>
	public NwDataAssetBundle[] _00;
	public string _01;


}
