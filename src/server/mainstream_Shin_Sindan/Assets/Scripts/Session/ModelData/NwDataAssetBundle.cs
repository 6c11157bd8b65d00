/// <summary>
/// AssetBundle用データ情報
/// </summary>
public class NwDataAssetBundle
{
	/// <summary>
	/// Stores the three arguments in order: name in _00, version in _01, crc in _02.
	/// </summary>
	public NwDataAssetBundle( string name , int version , string crc )
	{
		_00 = name;
		_01 = version;
		_02 = crc;
	}
	public NwDataAssetBundle()
	{
	}

	public string _00;
	public int	_01;
	public string _02;
}
