using UnityEngine;

/// <summary>
/// マップ作成ツール：GUI入力文字列の変換
/// </summary>
public partial class MapCreateManager
{
    /// <summary>
    /// x, y の文字列を Vector2 に変換する。どちらかが数値でなければ false
    /// </summary>
    bool convertStringtoVector(string x, string y, out Vector2 vec)
    {
        vec = Vector2.zero;
        float fx, fy;
        if (!float.TryParse(x, out fx))
        {
            return false;
        }
        if (!float.TryParse(y, out fy))
        {
            return false;
        }
        vec = new Vector2(fx, fy);
        return true;
    }
}
