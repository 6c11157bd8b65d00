/*
 * Shows a dropped unit's icon on this object's SpriteRenderer. The master record is found by using
 * unitMasterId directly as a list index, so the list order must match the IDs and an out-of-range
 * ID throws. The sprite comes from an asset bundle when the config allows it and from resources
 * otherwise, and is loaded before the renderer is checked.
 */
using UnityEngine;

/// <summary>
/// リザルトのドロップしたユニット(敵)のアイコン表示
/// </summary>
public class DropEnemyObject : MonoBehaviour
{
	/// <summary>
	/// ユニットのマスターIDからアイコンを出す
	/// </summary>
	public void SetParam(int unitMasterId)
	{
		CharaMaster.Param data = DataLoader.GetMasterData<CharaMaster>().sheets[0].list[unitMasterId];

		Sprite sprite;
		if (NetworkManager.Instance.Config.IsAvailableAB)
		{
			sprite = AssetBundleHelper.Instance.LoadGameUnitIcon<Sprite>(data.iconTexName);
		}
		else
		{
			sprite = ResourceManager.LoadSprite(data.iconTexName);
		}

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer == null)
		{
			LHDebug.LogWarning("DropEnemyObject: SpriteRenderer がありません");
			return;
		}
		spriteRenderer.sprite = sprite;
	}
}
