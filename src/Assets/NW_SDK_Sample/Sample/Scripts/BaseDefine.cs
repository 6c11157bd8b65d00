/// <summary>
/// APIに渡す値の定義（サンプル用）
/// </summary>
public static class BaseDefine
{
	/// <summary>
	/// デッキ1つのユニット数
	/// </summary>
	public const int DECK_SLOT_MAX = 5;

	/// <summary>
	/// Members take their values by position (DISABLE, FALSE, NORMAL, MIDDLE are 0, the next is 1,
	/// and so on), so reordering changes the numbers passed to the API.
	/// </summary>
	public enum TutorialFlag { DISABLE, ENABLE }
	public enum PresentType { UNIT, ITEM }
	public enum IsFavorite { DISABLE, ENABLE }
	public enum EquipFlag { DISABLE, ENABLE }
	public enum IsDeck { FALSE, TRUE }
	public enum MixType { NONE }
	public enum DungeonType { NORMAL, EVENT, GUERRILLA, MULTIPLAY }
	public enum ClearFlag { MIDDLE, CLEAR }
	/// <summary>
	/// GEMS is pinned to 4 rather than taking its position.
	/// </summary>
	public enum ShopType { GEMS = 4 }
}
