// Stand-in for the ad SDK, not an ad service: requests, banners and interstitials load at once
// while the network is reachable and print what the player would see.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}

	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public Builder AddKeyword(string keyword)
			{
				return this;
			}

			public Builder SetGender(Gender gender)
			{
				return this;
			}

			public Builder SetBirthday(DateTime birthday)
			{
				return this;
			}

			public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
			{
				return this;
			}

			public Builder AddExtra(string key, string value)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	/// <summary>
	/// What a banner and an interstitial share: the unit id, the five events and loading.
	/// </summary>
	public abstract class Ad
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected bool loaded;

		public string AdUnitId { get; }

		protected Ad(string adUnitId)
		{
			AdUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No network" });
				return;
			}
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// The viewer's part: the ad opens, is tapped when it is told to be, and closes.
		/// </summary>
		protected void Play(bool tapped)
		{
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			if (tapped)
			{
				OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
			}
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView : Ad
	{
		public AdPosition Position { get; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
		{
			Position = position;
		}

		public void Show()
		{
			Console.WriteLine("banner " + AdUnitId + " at " + Position);
		}

		public void Destroy()
		{
			Console.WriteLine("banner removed");
		}
	}

	public class InterstitialAd : Ad
	{
		/// <summary>
		/// Whether the viewer taps the next interstitial shown.
		/// </summary>
		public static bool ViewerTaps;

		public InterstitialAd(string adUnitId) : base(adUnitId)
		{
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Console.WriteLine("interstitial " + AdUnitId);
			loaded = false;
			Play(ViewerTaps);
		}

		public void Destroy()
		{
			loaded = false;
		}
	}
}
