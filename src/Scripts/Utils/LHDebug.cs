/*
 * Static wrappers that pass messages on to Unity's Debug log at info, warning and error level.
 * CoreLog takes only a string and logs it at info level.
 */
using UnityEngine;

/// <summary>
/// ログ出力（エンジンのDebugを包む）
/// </summary>
public static class LHDebug
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}

	/// <summary>
	/// 製品版でも残すログ
	/// </summary>
	public static void CoreLog(string message)
	{
		Debug.Log(message);
	}
}
