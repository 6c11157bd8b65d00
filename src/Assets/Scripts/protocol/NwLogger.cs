/*
 * Collects log lines and prints them in batches. m_Enabled is read once, when the type first
 * initializes, so changing NW_LOG later has no effect. With logging on, WriteLog prints the whole
 * buffer; with it off, an important call prints only its own message and drops the buffered lines.
 * The buffer is emptied on every WriteLog either way.
 */
using System.Text;

/// <summary>
/// 通信ログ。AddLogで溜めてWriteLogでまとめて出す
/// 全部出すのは設定NW_LOG=1の時。importantの行はいつも出す
/// </summary>
public static class NwLogger
{
	private static StringBuilder m_Lines = new StringBuilder();
	private static bool m_Enabled = System.Environment.GetEnvironmentVariable("NW_LOG") == "1";

	public static void AddLog(string message)
	{
		m_Lines.AppendLine(message);
	}

	/// <summary>
	/// messageを足して溜めた分を出す（nullなら溜めた分だけ）
	/// </summary>
	public static void WriteLog(string message, bool important = false)
	{
		if (message != null)
			m_Lines.AppendLine(message);
		if (m_Enabled)
			LHDebug.Log(m_Lines.ToString().TrimEnd());
		else if (important)
			LHDebug.Log(message);
		m_Lines.Length = 0;
	}
}
