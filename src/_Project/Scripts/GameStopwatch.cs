using UnityEngine;


namespace DebugMethods
{
	/// <summary>
	/// Offers a stopwatch-style static API whose methods do nothing: Start returns its key
	/// unchanged, GetTime returns 0 and GetCnt returns 0.
	/// </summary>
	public class GameStopwatch
	{
		// 定数
		private const string DEFAULT_KEY = "";

		public static string Start(string key = DEFAULT_KEY, bool isReset = true)
		{
			return key;
		}

		public static void Stop(string key = DEFAULT_KEY)
		{
		}

		public static void LogTime(string key = DEFAULT_KEY)
		{
		}

		public static double GetTime(string key = DEFAULT_KEY)
		{
			return 0d;
		}

		public static int GetCnt(string key = DEFAULT_KEY)
		{
			return 0;
		}
	}
}
