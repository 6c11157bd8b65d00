using UnityEngine;

/// <summary>
/// ドラッグで重ねるウィンドウ1枚（DragHoverManager の子）
/// ヘルプ詳細画面のテスト用の参照で、いまは何も呼ばれない
/// </summary>
public class DragHoverItem : MonoBehaviour
{
}
