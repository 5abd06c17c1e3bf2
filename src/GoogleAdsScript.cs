/*
 * Wraps the Google Mobile Ads banner and interstitial objects in static members shared by all
 * callers. RequestInterstitial and ShowBanner build fresh ad objects with IDs from
 * PhoenixAds.Instance and subscribe the handlers below. The handlers only set
 * PlayerManagment.isAdsAlreadyRequesting and two static flags. Update, which needs an active
 * instance of this component, later turns those flags into calls to PhoenixAds, so closes and
 * clicks are handled in the frame loop.
 */
using System;
using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using AlneZo;
using UnityEngine.SceneManagement;


public class GoogleAdsScript : MonoBehaviour
{
	public static BannerView bannerView;
	public static GoogleMobileAds.Api.InterstitialAd interstitial;
	
	/// <summary>
	/// Raised by the close and leave-application handlers and cleared in Update.
	/// </summary>
	private static bool isAdMobInterstitialClosed = false;
	private static bool isAdMobInterstitialClick = false;

	private static EventHandler<EventArgs> AdLoaded; 
	private static EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad; 
	private static EventHandler<EventArgs> AdOpened; 
	private static EventHandler<EventArgs> AdClosed; 
	private static EventHandler<EventArgs> AdLeftApplication; 
	
	private static EventHandler<EventArgs> InterstitialLoaded; 
	private static EventHandler<AdFailedToLoadEventArgs> InterstitialFailedToLoad; 
	private static EventHandler<EventArgs> InterstitialOpened; 
	private static EventHandler<EventArgs> InterstitialClosed; 
	private static EventHandler<EventArgs> InterstitialLeftApplication; 

	
	public static AdRequest CreateAdRequest()
	{
		// Test mode adds test devices and fixed targeting; otherwise a plain request is built.
		// PhoenixAds.Instance must exist.
		if (PhoenixAds.Instance.IsTest)
		{
			return new AdRequest.Builder()
				.AddTestDevice(AdRequest.TestDeviceSimulator)
				.AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
				.AddKeyword("game")
				.SetGender(Gender.Male)
				.SetBirthday(new DateTime(1985, 1, 1))
				.TagForChildDirectedTreatment(false)
				.AddExtra("color_bg", "9B30FF").Build();
		}
		return new AdRequest.Builder().Build();
	}

	void Update()
	{
		// A click takes priority: when both flags are set, only InterstitialAdsClick runs, and the
		// close branch below is skipped because its flag was just cleared.
		if (isAdMobInterstitialClick)
		{
			if (isAdMobInterstitialClosed)
			{
				isAdMobInterstitialClosed = false;
				PhoenixAds.Instance.InterstitialAdsClick ();
			}

			isAdMobInterstitialClick = false;
		}

		if (isAdMobInterstitialClosed)
		{
			// After a plain close, a new interstitial is requested first unless a load is marked
			// as in flight, and then PhoenixAds decides about popups and polling.
			if ( !PlayerManagment.isAdsAlreadyRequesting )
			{
				RequestInterstitial();
			}

			PhoenixAds.Instance.InterstitialAdsClose();
			
			isAdMobInterstitialClosed = false;
		}
	}

	public static void DestoryInterstitialAds()
	{
		if (interstitial != null) 
		{
			interstitial.Destroy();
		}
	}

	/////////////////////////
	/// INTERSTITIAL ADS
	/////////////////////////

	public static void RequestInterstitial()
	{
		// Guards against overlapping loads. HandleInterstitialLoaded keeps the flag true while an
		// ad waits, and the close, fail and leave handlers clear it.
		if (!PlayerManagment.isAdsAlreadyRequesting)
		{
			PlayerManagment.isAdsAlreadyRequesting = true;

			if (interstitial != null) 
			{
				// The old ad is destroyed before the field gets a new one.
				interstitial.Destroy();
			}

			interstitial = new GoogleMobileAds.Api.InterstitialAd(PhoenixAds.Instance.CurrentAdsId(PhoenixAds.AdsType.Interstitial));

			interstitial.OnAdLoaded += HandleInterstitialLoaded;
			interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
			interstitial.OnAdOpening += HandleInterstitialOpened;
			interstitial.OnAdClosed += HandleInterstitialClosed;
			interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

			interstitial.LoadAd(CreateAdRequest());
		}
	}

	public static void ShowInterstitialAds()
	{
		// interstitial must already have been created by RequestInterstitial; an ad that is not
		// loaded is silently not shown.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
		}
	}

	public static bool IsInterstitialAdReady()
	{
		if (interstitial != null)
		{
			return interstitial.IsLoaded();
		}

		return false;
	}

	/////////////////////////
	///  BANNER ADS
	/////////////////////////

	public static void DestroyBannerAd()
	{
		if (bannerView != null) 
		{
			bannerView.Destroy ();
		}
	}
	
	/// <summary>
	/// Without a network, no banner is created and any existing one stays.
	/// </summary>
	public static void ShowBanner(AdPosition pos)
	{
		// CHECK IF INTERNET IS AVAILABLE
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}

		// IF AD ALREADY PRESENT, DESTROY IT AND CHANGE TO NEW POSITION
		if (bannerView != null) 
		{
			bannerView.Destroy();
		}

		bannerView = new BannerView(PhoenixAds.Instance.CurrentAdsId(PhoenixAds.AdsType.Banner), AdSize.Banner, pos);

		// Register for ad events.
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		bannerView.OnAdOpening += HandleAdOpened;
		bannerView.OnAdClosed += HandleAdClosed;
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;
		
		// Load a banner ad.
		bannerView.LoadAd(CreateAdRequest());
		bannerView.Show();
	}

	/////////////////////////
	/// BANNER EVENTS
	/////////////////////////

	public static void HandleAdLoaded(object sender, EventArgs args)
	{
	}
	
	public static void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs	args)
	{
	}
	
	public static void HandleAdOpened(object sender, EventArgs args)
	{
	}
	
	public static void HandleAdClosed(object sender, EventArgs args)
	{
	}
	
	/// <summary>
	/// A banner that leaves the app also sets both interstitial flags, so Update treats it as an
	/// interstitial click.
	/// </summary>
	public static void HandleAdLeftApplication(object sender, EventArgs args)
	{
		PlayerManagment.isAdsAlreadyRequesting = false;

		isAdMobInterstitialClosed = true;
		isAdMobInterstitialClick = true;
	}


	/////////////////////////
	/// INTERSTITIAL EVENTS
	/////////////////////////

	public static void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		// Stays true while a loaded ad waits, so no new request replaces it until it closes or
		// fails.
		PlayerManagment.isAdsAlreadyRequesting = true;
	}
	
	public static void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs	args)
	{
		PlayerManagment.isAdsAlreadyRequesting = false;
	}
	
	public static void HandleInterstitialOpened(object sender, EventArgs args)
	{
	}
	
	public static void HandleInterstitialClosed(object sender, EventArgs args)
	{
		PlayerManagment.isAdsAlreadyRequesting = false;

		isAdMobInterstitialClosed = true;
	}
	
	public static void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		PlayerManagment.isAdsAlreadyRequesting = false;
		isAdMobInterstitialClosed = true;
		isAdMobInterstitialClick = true;
	}
}
