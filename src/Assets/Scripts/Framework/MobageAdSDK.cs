/*
 * Sends ad and analytics events through one shared AdEventReporter and keeps a log buffer. Every
 * send passes no success callback and OnError, which only logs a warning, so failures never reach
 * callers. AddLog collects lines and prints and empties them on flush; WriteLog behaves the same.
 * SendAnalyticsEvent takes the user ID from NetworkManager's Auth, so that singleton must exist,
 * and a null payload throws in the foreach. Product prices are parsed from display text and are
 * always sent in JPY.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mobage.Ad;

/// <summary>
/// 広告SDK（Mobage Ad）への橋渡し
/// KPI・起動・課金のイベントをAdEventReporterへ送る
/// </summary>
public static class MobageAdSDK
{
	private static AdEventReporter m_Reporter = new AdEventReporter();
	private static StringBuilder m_Log = new StringBuilder();

	/// <summary>
	/// ログを溜める。flushがtrueなら溜めた分を出力する
	/// </summary>
	public static void AddLog(string message, bool flush)
	{
		m_Log.AppendLine(message);
		if (flush)
		{
			LHDebug.Log(m_Log.ToString().TrimEnd());
			// Setting Length to 0 empties the buffer so the next flush prints only new lines.
			m_Log.Length = 0;
		}
	}

	public static void WriteLog(string message, bool flush)
	{
		AddLog(message, flush);
	}

	public static void SendLaunchEvent(string userId)
	{
		m_Reporter.SendLaunchEvent(new LaunchEvent { UserId = userId }, null, OnError);
	}

	public static void SendResumeEvent(string userId)
	{
		m_Reporter.SendAnalyticsEvent(new ResumeEvent { UserId = userId }, null, OnError);
	}

	public static void SendAnalyticsEvent(string eventId, List<KeyValuePair<string, string>> payload)
	{
		var analytics = new AnalyticsEvent(eventId) { UserId = SingletonMonoBehaviour<NetworkManager>.Instance.Auth.UserId };
		foreach (KeyValuePair<string, string> item in payload)
			analytics.PutPayload(item.Key, item.Value);
		m_Reporter.SendAnalyticsEvent(analytics, null, OnError);
	}

	/// <summary>
	/// ストアの商品を登録する（価格は"¥120"のような表示から数字だけ取る）
	/// </summary>
	public static void RegisterIABBillingProduct(GoogleSkuInfo skuInfo)
	{
		var digits = new StringBuilder();
		// Keeps only digits and dots, so "¥120" gives 120 and "¥1,200" gives 1200; a null price is
		// treated as empty.
		foreach (char c in skuInfo.price ?? "")
			if (char.IsDigit(c) || c == '.')
				digits.Append(c);
		decimal price;
		// If nothing parses, for example when there are no digits, the out value stays 0 and that
		// price is registered.
		decimal.TryParse(digits.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out price);
		m_Reporter.RegisterBillingProduct(new IABBillingProduct(skuInfo.productId, price, "JPY", skuInfo.title), null, OnError);
	}

	public static void SendBillingEvent(string orderId, string productId, int quantity)
	{
		m_Reporter.SendBillingEvent(new IABBillingEvent(orderId, productId), null, OnError);
	}

	private static void OnError(AdError error)
	{
		LHDebug.LogWarning("MobageAdSDK: " + error);
	}
}
