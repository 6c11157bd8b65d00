/*
 * Shows a dropped item's icon on this object's SpriteRenderer. Unlike DropEnemyObject, the record
 * is found by matching its Id; when nothing matches, the method logs a warning and returns, and
 * the renderer keeps its previous sprite. The asset-bundle path loads by iconTexName, while the
 * resources path uses IconFullPath.
 */
using UnityEngine;

/// <summary>
/// リザルトのドロップしたモモンガアイテムのアイコン表示
/// </summary>
public class DropMomongaObject : MonoBehaviour
{
	/// <summary>
	/// モモンガアイテムのIDからアイコンを出す
	/// </summary>
	public void SetParam(int itemId)
	{
		MomongaItemMaster.Param data = DataLoader.GetMasterData<MomongaItemMaster>().sheets[0].list.Find(n => n.Id == itemId);
		if (data == null)
		{
			LHDebug.LogWarning("DropMomongaObject: 不明なアイテムID " + itemId);
			return;
		}

		Sprite sprite;
		if (NetworkManager.Instance.Config.IsAvailableAB)
		{
			sprite = AssetBundleHelper.Instance.LoadGameMomongaIcon<Sprite>(data.iconTexName);
		}
		else
		{
			sprite = ResourceManager.LoadSprite(data.IconFullPath);
		}

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer == null)
		{
			LHDebug.LogWarning("DropMomongaObject: SpriteRenderer がありません");
			return;
		}
		spriteRenderer.sprite = sprite;
	}
}
