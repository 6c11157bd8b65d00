/*
 * Records how a value changes through a correction and logs the chain when the end value differs
 * from the start. Values are stored per key in one static dictionary that is never cleared. Add
 * with Before (or step 0) resets the key's list, later steps append, and After appends the final
 * value and compares it with the first. For example, Before 100, step 1 at 120 and After 150 log
 * "100 -> 120 -> 150"; if After is also 100, nothing is logged. An After without a Before appends
 * to whatever list the key already holds.
 */
using System.Collections.Generic;

namespace DebugMethods
{
	/// <summary>
	/// 補正などで値がどう変わったか(補正前→途中→補正後)を記録して見るデバッグ用クラス.
	/// 補正後の値が補正前と違うときにログに出す.
	/// </summary>
	public class ValueChangeViewerManager
	{
		public enum ValueType
		{
			Before,
			After
		}

		/// <summary>
		/// 記録する値の名前と、どこの値か(クラス名, "Unit0" など)
		/// </summary>
		public class GUIInfo
		{
			public string name;
			public string[] path;
			/// <summary>まとめて見るためのタグ</summary>
			public string tag;

			public GUIInfo(string name, params string[] path)
			{
				this.name = name;
				this.path = path;
			}

			public string Key
			{
				// GUIInfo("ATK", "Unit0") gives "Unit0/ATK"; a null path gives just "ATK"; an
				// empty path gives "/ATK".
				get { return (path == null ? "" : string.Join("/", path) + "/") + name; }
			}
		}

		// キーごとの最新の値の並び
		private static Dictionary<string, List<float>> m_Values = new Dictionary<string, List<float>>();

		/// <summary>
		/// 補正前(Before)で記録を始め、補正後(After)で閉じる
		/// </summary>
		public static void Add(float value, ValueType type, GUIInfo info)
		{
			if (type == ValueType.Before)
			{
				Add(value, 0, info);
				return;
			}
			List<float> values = GetValues(info);
			values.Add(value);
			// Floats are compared exactly, so any difference at all is logged.
			if (values[0] != value)
			{
				string tag = (info != null && info.tag != null) ? " " + info.tag : "";
				LHDebug.Log("[ValueChange" + tag + "] " + KeyOf(info) + " : " + string.Join(" -> ", values));
			}
		}

		/// <summary>
		/// 途中経過の値を記録する (0 は補正前)
		/// </summary>
		public static void Add(float value, int step, GUIInfo info)
		{
			List<float> values = GetValues(info);
			if (step == 0)
			{
				values.Clear();
			}
			values.Add(value);
		}

		private static List<float> GetValues(GUIInfo info)
		{
			string key = KeyOf(info);
			List<float> values;
			if (!m_Values.TryGetValue(key, out values))
			{
				values = new List<float>();
				m_Values.Add(key, values);
			}
			return values;
		}

		private static string KeyOf(GUIInfo info)
		{
			// Every call with a null info shares the key "".
			return info == null ? "" : info.Key;
		}
	}
}
