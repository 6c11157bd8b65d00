/*
 * Formats local time for the atime header and parses server times. Both sides use one fixed
 * pattern with the invariant culture, so the output does not depend on device locale. Parsing
 * tries that exact pattern first, falls back to a general invariant parse, and returns false if
 * both fail.
 */
using System;
using System.Globalization;

/// <summary>
/// 端末時刻（atimeヘッダー）とサーバー時刻の読み取り
/// </summary>
public class NwAtimeBase
{
	public const string Format = "yyyy-MM-dd HH:mm:ss";

	public string Create()
	{
		return DateTime.Now.ToString(Format, CultureInfo.InvariantCulture);
	}

	public static bool TryParseDateTime(string text, out DateTime time)
	{
		return DateTime.TryParseExact(text, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
			|| DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
	}
}
