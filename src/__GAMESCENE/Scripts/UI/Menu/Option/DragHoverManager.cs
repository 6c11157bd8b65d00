using UnityEngine;

/// <summary>
/// ドラッグで重ねるウィンドウ（DragHoverItem）の親
/// ヘルプ詳細画面のテスト用の参照で、いまは何も呼ばれない
/// </summary>
public class DragHoverManager : MonoBehaviour
{
}
