/*
 * Passes info and warning messages on to Unity's Debug log, in the same way as the matching
 * LHDebug methods.
 */
using UnityEngine;

/// <summary>
/// ログ出力（エンジンのDebugを包む）
/// </summary>
public static class LanveVio
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}
}
