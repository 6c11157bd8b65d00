// Stand-in for the Mobage ad SDK's ad views and ad data (AdIconListView, AdPopupDialog, AdTextDialog,
// AdOfferwall, AdWall, AdDataLoader, AdPrivacyPolicyDialog): there is no ad server here, so loading an
// ad reports at once that none is available (the failure callback, with an AdError) and nothing is shown.
using System;
using System.Collections.Generic;
using Mobage.Core.Base;
using Mobage.Core.Base.Common;

namespace Mobage.Ad
{
	public class AdError
	{
		readonly string m_code;
		readonly string m_message;

		internal AdError(string code, string message)
		{
			m_code = code;
			m_message = message;
		}

		internal static AdError NoAd(string frameId)
		{
			return new AdError("NO_AD", "No ad is available for frame " + frameId + " (no ad server here).");
		}

		public override string ToString()
		{
			return "AdError[" + m_code + "]: " + m_message;
		}
	}

	/// <summary>An ad view of one frame. LoadAd answers OnFailedToReceiveAd: no ad is available.</summary>
	public abstract class AdUi
	{
		readonly string m_frameId;
		bool m_paused;

		protected AdUi(string frameId)
		{
			m_frameId = frameId;
		}

#pragma warning disable CS0067 // never raised: no ad is received, shown or left here
		public event Action<AdUi> OnReceiveAd;
		public event Action<AdUi> OnLeaveApplication;
		public event Action<AdUi> OnDismissScreen;
#pragma warning restore CS0067
		public event Action<AdUi, AdError> OnFailedToReceiveAd;

		public void LoadAd()
		{
			MLog.d(GetType().Name + " " + m_frameId + ": LoadAd" + (m_paused ? " (paused)" : ""));
			if (OnFailedToReceiveAd != null)
				OnFailedToReceiveAd(this, AdError.NoAd(m_frameId));
		}

		public void RefreshAd()
		{
			LoadAd();
		}

		/// <summary>Nothing was loaded, so there is nothing to show: the view reports no ad again.</summary>
		public void Show()
		{
			LoadAd();
		}

		public void Hide()
		{
		}

		public void OnPause()
		{
			m_paused = true;
		}

		public void OnResume()
		{
			m_paused = false;
		}
	}

	public class AdIconListView : AdUi
	{
		public enum BannerPosition
		{
			TopLeft,
		}

		public AdIconListView(string frameId) : base(frameId)
		{
		}

		public void Show(BannerPosition position)
		{
			Show();
		}
	}

	public class AdPopupDialog : AdUi
	{
		public AdPopupDialog(string frameId) : base(frameId)
		{
		}
	}

	public class AdTextDialog : AdUi
	{
		public AdTextDialog(string frameId) : base(frameId)
		{
		}
	}

	public class AdOfferwall : AdUi
	{
		public AdOfferwall(string frameId) : base(frameId)
		{
		}

		public string TrackingId { get; set; }

		/// <summary>No ad is available: the count is 0.</summary>
		public void GetNumberOfAds(Action<int> onSuccess, Action<AdError> onError)
		{
			if (onSuccess != null)
				onSuccess(0);
		}
	}

	public class AdWall : AdUi
	{
		public AdWall(string frameId) : base(frameId)
		{
		}
	}

	/// <summary>One ad's data, as AdDataLoader would give it (it gives none here).</summary>
	public class AdData
	{
		internal AdData()
		{
		}

		public Size IconSize { get; internal set; }
		public int Index { get; internal set; }
		public string Title { get; internal set; }
		public string FrameId { get; internal set; }
		public string IconUrl { get; internal set; }

		public override string ToString()
		{
			return string.Format("AdData: title={0}, frameId={1}, index={2}, iconUrl={3}", Title, FrameId, Index, IconUrl);
		}
	}

	/// <summary>Loads the ads of its frames as data. LoadAd answers OnFailedToReceiveAds: no ad is available.</summary>
	public class AdDataLoader
	{
		readonly List<string> m_frames = new List<string>();

		public int StartIndex { get; set; }

#pragma warning disable CS0067 // never raised: no ad is received here
		public event Action<AdDataLoader, List<AdData>> OnReceiveAds;
#pragma warning restore CS0067
		public event Action<AdDataLoader, AdError> OnFailedToReceiveAds;

		public void AddFrame(string frameId)
		{
			m_frames.Add(frameId);
		}

		public void LoadAd()
		{
			MLog.d("AdDataLoader: LoadAd " + string.Join(", ", m_frames));
			if (OnFailedToReceiveAds != null)
				OnFailedToReceiveAds(this, AdError.NoAd(string.Join(",", m_frames)));
		}
	}

	/// <summary>The SDK's privacy policy page: nothing is shown here, so it is dismissed at once.</summary>
	public class AdPrivacyPolicyDialog
	{
#pragma warning disable CS0067 // never raised: the browser is never left for here
		public event Action<AdPrivacyPolicyDialog> OnLeaveApplication;
#pragma warning restore CS0067
		public event Action<AdPrivacyPolicyDialog> OnDismissScreen;

		public void Show()
		{
			MLog.d("AdPrivacyPolicyDialog: Show (nothing to show here)");
			if (OnDismissScreen != null)
				OnDismissScreen(this);
		}
	}
}

namespace Mobage.Core.Base.Common
{
	/// <summary>A size in pixels (an ad icon's).</summary>
	public struct Size
	{
		public int width;
	}
}
