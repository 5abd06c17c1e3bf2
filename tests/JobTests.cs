using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AlneZo;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, on the scene that the example host builds. Each test starts from a fresh
/// scene, empty PlayerPrefs and PlayerManagment's start values; frames run through Engine.
/// </summary>
public class JobTests
{
	/// <summary>
	/// GetFields returns PlayerManagment's public static fields and is read once when the class
	/// loads, so startValues holds their initial values. IsAdsShow is a property and is not reset
	/// here; it follows PlayerPrefs, which DeleteAll clears.
	/// </summary>
	static readonly FieldInfo[] settings = typeof(PlayerManagment).GetFields();
	static readonly object[] startValues = settings.Select(f => f.GetValue(null)).ToArray();

	readonly StringWriter output = new StringWriter();
	readonly CustomPopUpScript popUp;

	public JobTests()
	{
		// Engine is cleared first so that the previous test's behaviours, waits and kept objects
		// get no frames.
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < settings.Length; i++)
		{
			settings[i].SetValue(null, startValues[i]);
		}
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.lastOpenedURL = null;
		Screen.width = 1280;
		Store.testAnswersPaid = false;
		InterstitialAd.ViewerTaps = false;
		// GoogleAdsScript keeps its banner and interstitial in statics, which the new scene would
		// otherwise inherit from the previous test.
		GoogleAdsScript.bannerView = null;
		GoogleAdsScript.interstitial = null;
		Console.SetOut(output);
		Program.BuildScene();
		popUp = CustomPopUpScript.Instance;
		// Discards what building the scene printed, such as the scene load and the panels shown.
		Shown();
	}

	/// <summary>
	/// What the stand-ins printed since the last call.
	/// </summary>
	string Shown()
	{
		string text = output.ToString();
		// Clearing the builder makes each call return only the text printed since the previous
		// call.
		output.GetStringBuilder().Clear();
		return text;
	}

	void Click(string button)
	{
		// Buttons are named "0", "1" and "2". In the two-button layout "1" is the first choice and
		// "2" the second.
		popUp.CustomPopUpButtonClick(button);
	}

	static string OldTicks(int secondsAgo)
	{
		// Ticks of a moment in the past, in the form the scripts store times. For example,
		// OldTicks(601) lies just beyond the 600-second AdblockTimeInSec.
		return DateTime.Now.AddSeconds(-secondsAgo).Ticks.ToString();
	}

	[Fact]
	public void HudButtonsShowAndHideThePanel()
	{
		HudScript.Instance.HudActivated();
		Assert.True(HudScript.Instance.HudPanel.activeSelf);
		HudScript.Instance.HudDeactivated();
		Assert.False(HudScript.Instance.HudPanel.activeSelf);
	}

	[Fact]
	public void PopUpShowsTheButtonsOfItsLayoutAndCloses()
	{
		UIMenuHandler.Instance.HomeButton();
		Assert.True(popUp.TitleText.gameObject.activeSelf);
		// HomeButton uses two buttons, so only slots 1 and 2 show, and slot 2's child label holds
		// the second text.
		Assert.Equal(new[] { false, true, true }, popUp.PopUpButtons.Select(b => b.activeSelf));
		Assert.Equal("No", popUp.PopUpButtons[2].transform.GetChild(0).GetComponent<Text>().text);

		// An empty title hides the title text, as the next asserts check.
		CustomPopUpScript.CustomPopUpTitle = string.Empty;
		CustomPopUpScript.CustomPopupButton = CustomPopUpScript.CustompopButtonType.OneButton;
		CustomPopUpScript.CustomPopUpButtonText0 = "OK";
		popUp.CustomPopUp();
		Assert.False(popUp.TitleText.gameObject.activeSelf);
		Assert.Equal(new[] { true, false, false }, popUp.PopUpButtons.Select(b => b.activeSelf));
		Assert.Equal("OK", popUp.PopUpButtons[0].transform.GetChild(0).GetComponent<Text>().text);
		Assert.True(popUp.GameCustomPopupPanel.activeSelf);

		popUp.CustomPopUpClose();
		Assert.False(popUp.GameCustomPopupPanel.activeSelf);
		Assert.Equal(PlayerManagment.NativePopType.None, PlayerManagment.NativeType);
	}

	[Fact]
	public void RemoveAdsBuysTheProductOfThePlatformAndOnlyAPaidPurchaseTakesAdsOff()
	{
		// One frame sends Start, so CommonScript asks PhoenixAds for the banner and SceneChanged
		// before the offer is made.
		Engine.Frame();
		// A zero here lets PhoenixAds count the offer as due. Declining with "2" must buy nothing.
		PlayerManagment.RemoveAdsPopupShowInSec = "0";
		PhoenixAdblock.Instance.ShowAdblockPopUp();
		Click("2");
		Assert.DoesNotContain("purchase", Shown());

		Application.platform = RuntimePlatform.Android;
		PhoenixAdblock.Instance.ShowAdblockPopUp();
		Click("1");
		// The store stub refuses unless testAnswersPaid is set, so the Android product is asked
		// for and ads stay on.
		Assert.Contains("purchase remove_ads_android: refused", Shown());
		Assert.True(PlayerManagment.IsAdsShow);

		Application.platform = RuntimePlatform.IPhonePlayer;
		Store.testAnswersPaid = true;
		PhoenixAdblock.Instance.ShowAdblockPopUp();
		Click("1");
		Assert.Contains("purchase remove_ads_ios: paid", Shown());
		// A paid purchase stores KIsAdsShow, and any stored value makes IsAdsShow false.
		Assert.False(PlayerManagment.IsAdsShow);
		Assert.NotEqual(string.Empty, DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow));

		// With ads removed, neither a banner nor the scene-change wait for an interstitial starts.
		PhoenixAds.Instance.ShowBanner();
		PhoenixAds.Instance.SceneChanged();
		Assert.DoesNotContain("banner", Shown());
		Assert.False(PhoenixAds.Instance.IsInvoking("WaitForInterstitialAds"));
	}

	[Fact]
	public void RatePopUpAsksOncePerVersion()
	{
		CommonScript.Instance.RateNowPopUp();
		Assert.True(popUp.GameCustomPopupPanel.activeSelf);
		Click("2");
		// The second button records the version too, so the next call shows nothing.
		Assert.Equal(Application.version, DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KRateUsVersion));

		CommonScript.Instance.RateNowPopUp();
		Assert.False(popUp.GameCustomPopupPanel.activeSelf);
	}

	[Fact]
	public void HomeGoesToTheSplashSceneAndResetReloadsTheScene()
	{
		SceneManager.LoadScene(PlayerManagment.SceneNames.ReadyScene.ToString());
		UIMenuHandler.Instance.HomeButton();
		Click("2");
		// Declining leaves the active scene as ReadyScene and closes the pop-up.
		Assert.Equal("ReadyScene", SceneManager.GetActiveScene().name);
		Assert.False(popUp.GameCustomPopupPanel.activeSelf);

		UIMenuHandler.Instance.HomeButton();
		Click("1");
		Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
		// After going home, one frame restarts the scene's behaviours, and on SplashScene the
		// banner sits at the top.
		Engine.Frame();
		Assert.Equal(AdPosition.Top, GoogleAdsScript.bannerView.Position);

		UIMenuHandler.Instance.ResetButton();
		Shown();
		Click("1");
		// Reset reloads the active scene, which is SplashScene after the trip home.
		Assert.Contains("scene SplashScene", Shown());
	}

	[Fact]
	public void HomeScreenPopUpsOpenTheirLinkOrTheStore()
	{
		CommonScript.Instance.HomeScreenMoreGamesPopUp();
		Click("2");
		Assert.Null(Application.lastOpenedURL);
		CommonScript.Instance.HomeScreenMoreGamesPopUp();
		Click("1");
		Assert.Equal(PlayerManagment.MoreGamesLink, Application.lastOpenedURL);

		CommonScript.Instance.HomeScreenRemovePopUp();
		Click("1");
		Assert.Contains("purchase remove_ads_ios: refused", Shown());

		// The update pop-up has one button, yet every button name opens the store, so the player
		// cannot dismiss it.
		foreach (string button in new[] { "0", "1", "2" })
		{
			Application.lastOpenedURL = null;
			CommonScript.Instance.VersionHardPopUp();
			Click(button);
			Assert.Equal(PlayerManagment.AppStoreLink, Application.lastOpenedURL);
		}
	}

	[Fact]
	public void ButtonSoundPlaysTheClipAndIsSilentWithoutSoundManager()
	{
		popUp.ButtonClickSound();
		Assert.Contains("sound ButtonClick", Shown());

		// With no SoundManager, the click must print no sound rather than fail.
		SoundManager.Instance = null;
		((FacebookLike)Engine.Find(typeof(FacebookLike))).ButtonClickSound();
		Assert.DoesNotContain("sound", Shown());
	}

	[Fact]
	public void FacebookButtonOpensTheAppOnlyWhenInstalled()
	{
		FacebookLike facebook = (FacebookLike)Engine.Find(typeof(FacebookLike));
		// On LinuxPlayer, the starting platform, the button opens nothing.
		facebook.FaceookButton();
		Assert.Null(Application.lastOpenedURL);

		Application.platform = RuntimePlatform.WindowsEditor;
		facebook.FaceookButton();
		Assert.Equal(PlayerManagment.FacebookPageLink, Application.lastOpenedURL);

		// On Android the page link is used until the Facebook package is listed as installed;
		// after that the app link opens.
		Application.platform = RuntimePlatform.Android;
		Application.lastOpenedURL = null;
		facebook.FaceookButton();
		Assert.Equal(PlayerManagment.FacebookPageLink, Application.lastOpenedURL);
		AndroidJavaObject.InstallPackage("com.facebook.katana");
		facebook.FaceookButton();
		Assert.Equal(PlayerManagment.FbAppAndroidId, Application.lastOpenedURL);
	}

	[Fact]
	public void BannerTakesEachScenesPlaceAndStaysOffWhenItCannotShow()
	{
		// The first frame's Start places the banner. Its position depends on the scene, and on
		// SceneSelection on the screen width: 1280 gives Bottom and 1536 gives TopRight.
		Engine.Frame();
		Assert.Equal(AdPosition.Top, GoogleAdsScript.bannerView.Position);
		SceneManager.LoadScene("SceneSelection");
		Engine.Frame();
		Assert.Equal(AdPosition.Bottom, GoogleAdsScript.bannerView.Position);
		Screen.width = 1536;
		SceneManager.LoadScene("SceneSelection");
		Engine.Frame();
		Assert.Equal(AdPosition.TopRight, GoogleAdsScript.bannerView.Position);
		SceneManager.LoadScene("ReadyScene");
		Engine.Frame();
		Assert.Equal(AdPosition.Bottom, GoogleAdsScript.bannerView.Position);

		// Each of the three play scenes removes the banner and shows none.
		foreach (string scene in new[] { "SpaScene", "MakeUpScene", "DressUpScene" })
		{
			Shown();
			SceneManager.LoadScene(scene);
			Engine.Frame();
			string seen = Shown();
			Assert.Contains("banner removed", seen);
			Assert.DoesNotContain(" at ", seen);
		}

		SceneManager.LoadScene("ReadyScene");
		// Neither an unreachable network nor IsBannerShow set to false may print a shown banner.
		Application.internetReachability = NetworkReachability.NotReachable;
		PhoenixAds.Instance.ShowBanner();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PlayerManagment.IsBannerShow = false;
		PhoenixAds.Instance.ShowBanner();
		Assert.DoesNotContain(" at ", Shown());
	}

	[Fact]
	public void AdUnitIdFollowsPlatformAndTestSetting()
	{
		PhoenixAds ads = PhoenixAds.Instance;
		Application.platform = RuntimePlatform.Android;
		// IsTest starts set, so the SDK's sample units are returned first.
		Assert.Equal(PlayerManagment.p_AdsAndroidTestBannerId, ads.CurrentAdsId(PhoenixAds.AdsType.Banner));
		Assert.Equal(PlayerManagment.p_AdsAndroidTestInterstitialId, ads.CurrentAdsId(PhoenixAds.AdsType.Interstitial));
		ads.IsTest = false;
		Assert.Equal(PlayerManagment.AdsAndroidBannerId, ads.CurrentAdsId(PhoenixAds.AdsType.Banner));
		Assert.Equal(PlayerManagment.AdsAndroidInterstitialId, ads.CurrentAdsId(PhoenixAds.AdsType.Interstitial));

		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal(PlayerManagment.AdsiOSBannerId, ads.CurrentAdsId(PhoenixAds.AdsType.Banner));
		Assert.Equal(PlayerManagment.AdsiOSInterstitialId, ads.CurrentAdsId(PhoenixAds.AdsType.Interstitial));
		// Video has no unit id and gives an empty string.
		Assert.Empty(ads.CurrentAdsId(PhoenixAds.AdsType.Video));
	}

	[Fact]
	public void SceneChangeShowsAnInterstitialAfterTheDelayOnceOnTheSplashScene()
	{
		// The first frame schedules WaitForInterstitialAds but not yet AdsRequest.
		Engine.Frame();
		Assert.True(PhoenixAds.Instance.IsInvoking("WaitForInterstitialAds"));
		Assert.False(PhoenixAds.Instance.IsInvoking("AdsRequest"));

		// With no minimum, the splash scene's ad is ready at once. Yet nothing shows in the first
		// 1.1 seconds of frames, and one shows within the next 1.3.
		PlayerManagment.MinimumInterstitialShowInSec = "0";
		SceneManager.LoadScene("SplashScene");
		Engine.Frame();
		Assert.True(GoogleAdsScript.IsInterstitialAdReady());
		Engine.Run(1.1);
		Assert.DoesNotContain("interstitial ", Shown());
		Engine.Run(1.3);
		Assert.Contains("interstitial ", Shown());

		// With no delay, a second splash load shows nothing because the splash ad shows only once,
		// while ReadyScene shows one within two frames.
		PlayerManagment.PageInterstitialDelay = "0";
		SceneManager.LoadScene("SplashScene");
		Engine.Frame();
		Engine.Frame();
		Assert.DoesNotContain("interstitial ", Shown());
		SceneManager.LoadScene("ReadyScene");
		Engine.Frame();
		Engine.Frame();
		Assert.Contains("interstitial ", Shown());

		// Two scene changes in a row, while the ad still loads and while a ready ad waits for
		// its delay: each time it is shown once.
		void TwoSceneChanges()
		{
			SceneManager.LoadScene("ReadyScene");
			Engine.Run(0.1);
			SceneManager.LoadScene("ReadyScene");
			Engine.Frame();
		}
		Engine.Frame();
		// Destroying the ad and setting isAdsAlreadyRequesting mimic an ad still loading during
		// the two changes. The later RequestInterstitial completes it, and exactly one
		// interstitial may print.
		GoogleAdsScript.interstitial.Destroy();
		PlayerManagment.isAdsAlreadyRequesting = true;
		TwoSceneChanges();
		PlayerManagment.isAdsAlreadyRequesting = false;
		GoogleAdsScript.RequestInterstitial();
		Engine.Run(1.3);
		Assert.Single(Regex.Matches(Shown(), "interstitial "));

		// The second case is a ready ad waiting out its one-second delay while the scene changes
		// twice.
		PlayerManagment.PageInterstitialDelay = "1";
		TwoSceneChanges();
		Engine.Run(1.3);
		Assert.Single(Regex.Matches(Shown(), "interstitial "));
	}

	[Fact]
	public void TimedInterstitialWaitsForTheIntervalAndAResumeGoesThroughSceneChanged()
	{
		SceneManager.LoadScene("ReadyScene");
		PlayerManagment.MinimumInterstitialShowInSec = "0";
		// With a 40-second interval, a time of now is too recent to show an ad, while one 41
		// seconds ago shows one.
		PlayerManagment.InterstitialInterval = "40";
		PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString();
		PhoenixAds.Instance.WaitForInterstitialAds();
		Assert.True(GoogleAdsScript.IsInterstitialAdReady());
		Assert.DoesNotContain("interstitial ", Shown());

		PlayerManagment.GameInterstitialTime = OldTicks(41);
		PhoenixAds.Instance.WaitForInterstitialAds();
		Assert.Contains("interstitial ", Shown());
		Engine.Frame();

		// After a resume, the next wait shows nothing, clears isSceneChange and restarts
		// GameInterstitialTime near now, which is checked within five seconds.
		Engine.Pause(false);
		PlayerManagment.GameInterstitialTime = OldTicks(41);
		PhoenixAds.Instance.WaitForInterstitialAds();
		Assert.DoesNotContain("interstitial ", Shown());
		Assert.False(PlayerManagment.isSceneChange);
		Assert.True(new DateTime(Convert.ToInt64(PlayerManagment.GameInterstitialTime)) > DateTime.Now.AddSeconds(-5));
	}

	void CloseAnInterstitial()
	{
		// Cancelling the pending wait keeps its later firing from adding an interstitial. A fresh
		// request then shows one, and one frame lets what follows the close run.
		PhoenixAds.Instance.CancelInvoke("WaitForInterstitialAds");
		popUp.CustomPopUpClose();
		GoogleAdsScript.RequestInterstitial();
		PhoenixAds.Instance.ShowInterstitialAd();
		Engine.Frame();
	}

	[Fact]
	public void ClosedInterstitialsOfferRemoveAdsAtTheSetCadence()
	{
		Engine.Frame();
		// Skip "0" with the empty RemoveAdsPopupShowInSec offers nothing; setting that to "0"
		// makes the next close offer RemoveAds.
		PlayerManagment.InterCloseSkipPopUp = "0";
		CloseAnInterstitial();
		Assert.False(popUp.GameCustomPopupPanel.activeSelf);

		PlayerManagment.RemoveAdsPopupShowInSec = "0";
		CloseAnInterstitial();
		Assert.Equal("RemoveAds", CustomPopUpScript.CustomPopUpButtonClickEvent);
		Assert.True(popUp.GameCustomPopupPanel.activeSelf);

		// With "2", the loop's closes go offer, skip, skip, offer. A close with no offer schedules
		// the next WaitForInterstitialAds instead.
		PlayerManagment.InterCloseSkipPopUp = "2";
		foreach (bool offered in new[] { true, false, false, true })
		{
			CloseAnInterstitial();
			Assert.Equal(offered, popUp.GameCustomPopupPanel.activeSelf);
			Assert.Equal(!offered, PhoenixAds.Instance.IsInvoking("WaitForInterstitialAds"));
		}
	}

	[Fact]
	public void AClickPausesAdsUntilTheBlockTimeHasPassed()
	{
		Engine.Frame();
		// A tapped interstitial pauses ads: the banner goes, the block time is stored, the paused
		// pop-up opens and the counter returns to 0.
		InterstitialAd.ViewerTaps = true;
		GoogleAdsScript.RequestInterstitial();
		PhoenixAds.Instance.ShowInterstitialAd();
		Shown();
		Engine.Frame();
		Assert.Contains("banner removed", Shown());
		Assert.NotEqual(string.Empty, DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime));
		Assert.Equal("AdblockActivatedTemp", CustomPopUpScript.CustomPopUpButtonClickEvent);
		Assert.Equal(0, PlayerManagment.InterstitialCounter);

		PhoenixAds.Instance.ShowBanner();
		Assert.DoesNotContain("banner", Shown());

		// A block time 601 seconds ago is past the 600-second AdblockTimeInSec, so the banner
		// shows again and the stored time is cleared.
		DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, OldTicks(601), true);
		PhoenixAds.Instance.ShowBanner();
		Assert.Contains("at Top", Shown());
		Assert.Equal(string.Empty, DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime));
	}
}
