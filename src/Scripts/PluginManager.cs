/*
 * Stores the last text passed to SetClipBoard in ClipBoard and writes it to the log. No device
 * clipboard is used.
 */
using UnityEngine;

/// <summary>
/// 端末の機能（プラグイン）の呼び出し
/// </summary>
public static class PluginManager
{
	/// <summary>
	/// クリップボードに文字列を入れる（この端末には無いので記録してログに出す）
	/// </summary>
	public static void SetClipBoard(string text)
	{
		ClipBoard = text;
		LHDebug.Log("ClipBoard: " + text);
	}

	public static string ClipBoard { get; private set; }
}
