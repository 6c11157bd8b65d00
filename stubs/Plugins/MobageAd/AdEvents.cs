// Stand-in for the Mobage ad SDK's event reporting (AdEventReporter, AdEventReporterHelper, the ad
// events and billing products): there is no ad server here, so each event and product is recorded
// (AdEventReporter.SentEvents, RegisteredProducts), logged, and answered with the success callback.
using System;
using System.Collections.Generic;
using System.Linq;
using Mobage.Core.Base;
using UnityEngine;

namespace Mobage.Ad
{
	/// <summary>An event for the ad server: who, and a payload of strings.</summary>
	public abstract class AdEvent
	{
		readonly string m_kind;
		readonly Dictionary<string, string> m_payload = new Dictionary<string, string>();

		protected AdEvent(string kind)
		{
			m_kind = kind;
		}

		public string UserId { get; set; }

		public void PutPayload(string key, string value)
		{
			m_payload[key] = value;
		}

		public override string ToString()
		{
			return m_kind + " userId=" + UserId + " payload={" + string.Join(", ", m_payload.Select(p => p.Key + ":" + p.Value)) + "}";
		}
	}

	public class LaunchEvent : AdEvent
	{
		public LaunchEvent() : base("LaunchEvent")
		{
		}
	}

	public class ResumeEvent : AdEvent
	{
		public ResumeEvent() : base("ResumeEvent")
		{
		}
	}

	public class AnalyticsEvent : AdEvent
	{
		public AnalyticsEvent(string eventId) : base("AnalyticsEvent " + eventId)
		{
		}
	}

	public class CustomEvent : AdEvent
	{
		internal readonly string m_eventId;

		public CustomEvent(string eventId) : base("CustomEvent " + eventId)
		{
			m_eventId = eventId;
		}
	}

	public class ClickEvent : AdEvent
	{
		public ClickEvent(AdData data) : base("ClickEvent " + data)
		{
		}
	}

	public abstract class BillingEvent : AdEvent
	{
		protected BillingEvent(string kind) : base(kind)
		{
		}
	}

	public class IABBillingEvent : BillingEvent
	{
		public IABBillingEvent(string transactionId, string productId) : base("IABBillingEvent transaction=" + transactionId + " product=" + productId)
		{
		}
	}

	public class IAPBillingEvent : BillingEvent
	{
		public IAPBillingEvent(string transactionId, string productId, int quantity) : base("IAPBillingEvent transaction=" + transactionId + " product=" + productId + " quantity=" + quantity)
		{
		}
	}

	/// <summary>A product on sale, as registered with the ad server.</summary>
	public abstract class BillingProduct
	{
		readonly string m_text;

		protected BillingProduct(string kind, string productId, decimal price, string currency, string label)
		{
			m_text = kind + " productId=" + productId + " price=" + price + " " + currency + " label=" + label;
		}

		public override string ToString()
		{
			return m_text;
		}
	}

	public class IABBillingProduct : BillingProduct
	{
		public IABBillingProduct(string productId, decimal price, string currency, string label) : base("IABBillingProduct", productId, price, currency, label)
		{
		}
	}

	public class IAPBillingProduct : BillingProduct
	{
		public IAPBillingProduct(string productId, decimal price, string currency, string label) : base("IAPBillingProduct", productId, price, currency, label)
		{
		}
	}

	public class AdEventReporter
	{
		public class ResentEventResult
		{
			public bool isSuccess;
			public AdEvent adEvent;
			public AdError adError;
		}

		static readonly List<AdEvent> s_sent = new List<AdEvent>();
		static readonly List<BillingProduct> s_products = new List<BillingProduct>();
		static readonly List<AdEvent> s_unsent = new List<AdEvent>();

		/// <summary>Every event sent so far, oldest first (what the ad server would have got).</summary>
		public static IList<AdEvent> SentEvents
		{
			get { return s_sent.AsReadOnly(); }
		}

		/// <summary>Every billing product registered so far, oldest first.</summary>
		public static IList<BillingProduct> RegisteredProducts
		{
			get { return s_products.AsReadOnly(); }
		}

		static void Record(AdEvent adEvent)
		{
			s_sent.Add(adEvent);
			MLog.d("AdEventReporter: sent " + adEvent);
		}

		/// <summary>No ad is behind the click here: the landing URL is empty.</summary>
		public void SendClickEvent(ClickEvent clickEvent, Action<string> onSuccess, Action<AdError> onError)
		{
			Record(clickEvent);
			if (onSuccess != null)
				onSuccess(string.Empty);
		}

		public void LaunchExternalBrowser(string url)
		{
			Debug.Log("AdEventReporter: would open the browser at " + url);
		}

		/// <summary>No browser tracking is needed here.</summary>
		public void SendLaunchEvent(LaunchEvent launchEvent, Action<bool, string> onSuccess, Action<AdError> onError)
		{
			Record(launchEvent);
			if (onSuccess != null)
				onSuccess(false, string.Empty);
		}

		public void SendAnalyticsEvent(AdEvent analyticsEvent, Action onSuccess, Action<AdError> onError)
		{
			Record(analyticsEvent);
			if (onSuccess != null)
				onSuccess();
		}

		public bool IsCustomEventSent(CustomEvent customEvent)
		{
			return s_sent.OfType<CustomEvent>().Any(e => e.m_eventId == customEvent.m_eventId);
		}

		public void SendCustomEvent(CustomEvent customEvent, Action onSuccess, Action<AdError> onError)
		{
			Record(customEvent);
			if (onSuccess != null)
				onSuccess();
		}

		public void RegisterBillingProduct(BillingProduct product, Action onSuccess, Action<AdError> onError)
		{
			s_products.Add(product);
			MLog.d("AdEventReporter: registered " + product);
			if (onSuccess != null)
				onSuccess();
		}

		public void SendBillingEvent(BillingEvent billingEvent, Action onSuccess, Action<AdError> onError)
		{
			Record(billingEvent);
			if (onSuccess != null)
				onSuccess();
		}

		/// <summary>Keeps an event that failed, for TryToResendQueuedEvents.</summary>
		public static void EnqueueUnsentEvent(AdEvent adEvent)
		{
			s_unsent.Add(adEvent);
		}

		public static void TryToResendQueuedEvents(Action<List<ResentEventResult>> onComplete)
		{
			var results = new List<ResentEventResult>();
			foreach (AdEvent adEvent in s_unsent)
			{
				Record(adEvent);
				results.Add(new ResentEventResult { isSuccess = true, adEvent = adEvent });
			}
			s_unsent.Clear();
			if (onComplete != null)
				onComplete(results);
		}
	}

	/// <summary>The SDK's shortcuts: one user's events with a shared payload, sent through AdEventReporter.</summary>
	public class AdEventReporterHelper
	{
		readonly string m_userId;
		Dictionary<string, string> m_payload = new Dictionary<string, string>();

		public AdEventReporterHelper(string userId)
		{
			m_userId = userId;
		}

		public void SetPayload(Dictionary<string, string> payload)
		{
			m_payload = payload ?? new Dictionary<string, string>();
		}

		T Prepare<T>(T adEvent) where T : AdEvent
		{
			adEvent.UserId = m_userId;
			foreach (KeyValuePair<string, string> pair in m_payload)
				adEvent.PutPayload(pair.Key, pair.Value);
			return adEvent;
		}

		public void SendLaunchEvent()
		{
			LaunchEvent launchEvent = Prepare(new LaunchEvent());
			new AdEventReporter().SendLaunchEvent(launchEvent, (needed, url) => { }, error => AdEventReporter.EnqueueUnsentEvent(launchEvent));
		}

		public void SendLaunchEventWithoutBrowserTracking()
		{
			SendLaunchEvent();
		}

		public void SendLaunchEventWithFOX()
		{
			SendLaunchEvent();
		}

		public void SendResumeEvent()
		{
			Send(Prepare(new ResumeEvent()));
		}

		public void SendCustomEvent(string eventId)
		{
			var customEvent = new CustomEvent(eventId);
			customEvent.UserId = m_userId;
			var reporter = new AdEventReporter();
			if (!reporter.IsCustomEventSent(customEvent))
				reporter.SendCustomEvent(customEvent, () => { }, error => AdEventReporter.EnqueueUnsentEvent(customEvent));
		}

		public void SendAnalyticsEvent(string eventId)
		{
			Send(Prepare(new AnalyticsEvent(eventId)));
		}

		public void TryToResendQueuedEvents()
		{
			AdEventReporter.TryToResendQueuedEvents(results => MLog.d("AdEventReporterHelper: resent " + results.Count + " events"));
		}

		void Send(AdEvent adEvent)
		{
			new AdEventReporter().SendAnalyticsEvent(adEvent, () => { }, error => AdEventReporter.EnqueueUnsentEvent(adEvent));
		}
	}
}
