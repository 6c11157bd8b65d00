/// <summary>
/// アセットバンドルの種類（AssetBundleHelperが名前を作る）
/// </summary>
public enum AssetBundleEnum
{
	AB_CommonUnitIllust,
	AB_GameBG,
	AB_MainMenuMap,
}
