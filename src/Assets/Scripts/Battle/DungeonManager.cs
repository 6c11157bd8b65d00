/*
 * Loads the master row for the selected dungeon. SetDungeon writes the static ID, but Init
 * overwrites it from stage data and falls back to 1 when it is 0.
 */
using UnityEngine;

public class DungeonManager : SingletonMonoBehaviour<DungeonManager>
{
	public DungeonMaster.Param dungeonData;
	public DungeonMaster.Param nextDungeonData;

	public static int DungeonId { get; private set; }
	public static void SetDungeon(int dungeonId)
	{
		DungeonId = dungeonId;
	}

	public void Init()
	{
		CommonDataManager _commonDataManager = SingletonMonoBehaviour<CommonDataManager>.Instance;
		DungeonId = _commonDataManager.m_StageData.m_SelectArea;
		//直接SceneManagerからロードしてるので、ダンジョンIDが異常に設定されている
		if (DungeonId == 0)
		{
			DungeonId = 1;
		}

		DungeonMaster master = DataLoader.GetMasterData<DungeonMaster>();
		int sheetIndex = (int)SingletonMonoBehaviour<CommonDataManager>.Instance.m_StageData.m_AreaType;
		// IDs are 1-based and the sheet comes from the area type, so ID 3 reads list[2].
		dungeonData = master.sheets[sheetIndex].list[DungeonId - 1];
		//今のところ、次のデータは使わない。直線ステージwavenum7で終了という仕様にしている
		nextDungeonData = master.sheets[sheetIndex].list[DungeonId - 1];
	}
}
