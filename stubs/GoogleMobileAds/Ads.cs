// Stand-in for the Google Mobile Ads SDK for Unity, not the SDK: no ad network is reached. Every
// load gives a blank ad at once, and every ad shown is watched to its end. The host reads what was
// shown from Ad.shown and whether a banner is up from Ad.bannerShowing.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public enum Gender { Unknown, Male, Female }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize(0, 0);
		public int Width { get; }
		public int Height { get; }
		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId) => this;
			public Builder AddKeyword(string keyword) => this;
			public Builder SetGender(Gender gender) => this;
			public Builder SetBirthday(DateTime birthday) => this;
			public Builder TagForChildDirectedTreatment(bool tag) => this;
			public Builder AddExtra(string key, string value) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class Ad
	{
		/// <summary>The kind of each ad shown, in order, and whether a banner is up.</summary>
		public static readonly List<string> shown = new List<string>();
		public static bool bannerShowing;

		/// <summary>A new start of the app: nothing shown, and a new shared video.</summary>
		public static void Reset()
		{
			shown.Clear();
			bannerShowing = false;
			RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
		}

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		bool loaded;
		readonly string kind;

		protected Ad(string kind) => this.kind = kind;

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;

		/// <summary>Releases the ad; it can't be shown after.</summary>
		public void Destroy() => loaded = false;

		public void Show()
		{
			loaded = false;
			shown.Add(kind);
			if (kind == "banner")
			{
				bannerShowing = true;
				return;
			}
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			Watched();
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void Watched() { }
	}

	public class BannerView : Ad
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("banner") { }
		public void Hide() => bannerShowing = false;
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) : base("interstitial") { }
	}

	public class NativeExpressAdView : Ad
	{
		public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) : base("native") { }
	}

	public class RewardBasedVideoAd : Ad
	{
		public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		internal RewardBasedVideoAd() : base("video") { }

		public void LoadAd(AdRequest request, string adUnitId) => LoadAd(request);

		protected override void Watched()
		{
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
		}
	}
}
