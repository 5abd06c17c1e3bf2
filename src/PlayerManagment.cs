/// <summary>
/// Settings and state shared by the scripts. Timing values are strings that the scripts parse;
/// an empty one takes the default its script gives.
/// </summary>
public static class PlayerManagment
{
	public enum TypeOfPurchase
	{
		RemoveAds
	}

	public enum NativePopType
	{
		None
	}

	public enum SceneNames
	{
		SplashScene,
		SceneSelection,
		ReadyScene,
		SpaScene,
		MakeUpScene,
		DressUpScene
	}

	// The publisher replaces these store and page links with the game's own.
	public static string RemoveAdsAndroidPurchaseKey = "remove_ads_android";
	public static string RemoveAdsiOSPurchaseKey = "remove_ads_ios";
	public static string FbAppAndroidId = "fb://page/000000000000000";
	public static string FacebookPageLink = "https://www.facebook.com/your.game.page";
	public static string MoreGamesLink = "https://play.google.com/store/apps/developer?id=Your+Studio";
	public static string AppStoreLink = "https://play.google.com/store/apps/details?id=com.yourstudio.dressup";

	// The ad SDK's published sample units, used while PhoenixAds.IsTest is set.
	public static string p_AdsAndroidTestBannerId = "ca-app-pub-3940256099942544/6300978111";
	public static string p_AdsAndroidTestInterstitialId = "ca-app-pub-3940256099942544/1033173712";
	public static string p_AdsiOSTestBannerId = "ca-app-pub-3940256099942544/2934735716";
	public static string p_AdsiOSTestInterstitialId = "ca-app-pub-3940256099942544/4411468910";

	// The publisher replaces these with the game's own ad units.
	public static string AdsAndroidBannerId = "ca-app-pub-0000000000000000/1000000001";
	public static string AdsAndroidInterstitialId = "ca-app-pub-0000000000000000/1000000002";
	public static string AdsiOSBannerId = "ca-app-pub-0000000000000000/2000000001";
	public static string AdsiOSInterstitialId = "ca-app-pub-0000000000000000/2000000002";

	public static string GameInterstitialTime = string.Empty;
	public static string InterstitialInterval = string.Empty;
	public static string InterCloseSkipPopUp = string.Empty;
	public static string RemoveAdsPopupShowInSec = string.Empty;
	public static string MinimumInterstitialShowInSec = string.Empty;
	public static string PageInterstitialDelay = "1";
	public static string AdblockTimeInSec = "600";

	public static string IAPPurchaseProductID = string.Empty;
	public static TypeOfPurchase IAPCurrentTypeOfPurchase = TypeOfPurchase.RemoveAds;
	public static int IAPCurrentCoinBuyIndex = 0;
	public static NativePopType NativeType = NativePopType.None;

	public static int InterstitialCounter = 0;
	public static int GamePlayLastInterstitialLoad = 0;

	public static bool isAdsAlreadyRequesting = false;
	public static bool IsOneTimeAdsLoad = false;
	public static bool isOneTimeSplashAdsShow = false;
	public static bool isSceneChange = false;
	public static bool IsBannerShow = true;
	public static bool IsAdminAdsShow = true;

	/// <summary>
	/// True until the player has a stored remove-ads purchase.
	/// </summary>
	public static bool IsAdsShow
	{
		get { return DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow) == string.Empty; }
	}
}
