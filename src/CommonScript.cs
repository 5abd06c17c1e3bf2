/*
 * Each behaviour's Awake stores it in Instance so that other scripts reach it. Awake records where
 * the tools start so that ToolResetPosition can put them back. Start asks PhoenixAds for the
 * banner and the scene-change interstitial. Each pop-up method fills CustomPopUpScript's shared
 * static fields through ShowPopUp, which then opens the one pop-up. The tests show the first
 * button of each pop-up leading to the matching Done method.
 */
using UnityEngine;
using AlneZo;

/// <summary>
/// In every scene: starts the scene's banner and interstitial, resets the tools before an
/// interstitial, and opens the home screen's pop-ups.
/// </summary>
public class CommonScript : MonoBehaviour
{
	public static CommonScript Instance;

	public Transform[] Tools;
	Vector3[] toolStartPositions;

	void Awake()
	{
		Instance = this;
		// Tools must be set before Awake runs, which is why Program wires the object while it is
		// hidden; an empty array leaves nothing to restore.
		toolStartPositions = new Vector3[Tools.Length];
		for (int i = 0; i < Tools.Length; i++)
		{
			toolStartPositions[i] = Tools[i].position;
		}
	}

	void Start()
	{
		PhoenixAds.Instance.ShowBanner();
		PhoenixAds.Instance.SceneChanged();
	}

	public void ToolResetPosition()
	{
		for (int i = 0; i < Tools.Length; i++)
		{
			Tools[i].position = toolStartPositions[i];
		}
	}

	public void ButtonClickSound()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.buttonSound, true, 1f);
	}

	/// <summary>
	/// Opens the custom pop-up; with no second button text it has one button.
	/// </summary>
	internal static void ShowPopUp(string clickEvent, string title, string message, string firstButton, string secondButton = null)
	{
		CustomPopUpScript.CustomPopUpButtonClickEvent = clickEvent;
		CustomPopUpScript.CustomPopUpTitle = title;
		CustomPopUpScript.CustomPopUpMsg = message;
		// A null second text picks the one-button layout, which fills slot 0. Two buttons fill
		// slots 1 and 2, so which text fields are read depends on the layout.
		if (secondButton == null)
		{
			CustomPopUpScript.CustomPopupButton = CustomPopUpScript.CustompopButtonType.OneButton;
			CustomPopUpScript.CustomPopUpButtonText0 = firstButton;
		}
		else
		{
			CustomPopUpScript.CustomPopupButton = CustomPopUpScript.CustompopButtonType.TwoButton;
			CustomPopUpScript.CustomPopUpButtonText1 = firstButton;
			CustomPopUpScript.CustomPopUpButtonText2 = secondButton;
		}
		// The static fields are set first because CustomPopUp reads them to fill the panel.
		CustomPopUpScript.Instance.CustomPopUp();
	}

	public void HomeScreenMoreGamesPopUp()
	{
		ShowPopUp("MoreGamesTemp", "More Games", "See more games from us?", "Yes", "No");
	}

	public void HomeScreenMoreGamesPopUpDone()
	{
		Application.OpenURL(PlayerManagment.MoreGamesLink);
	}

	public void HomeScreenRemovePopUp()
	{
		ShowPopUp("HomeRemovePopTemp", "Remove Ads", "Remove all ads from the game?", "Buy", "Later");
	}

	public void HomeScreenRemovePopUpDone()
	{
		// Only Android buys the Android product. Every other platform, the editor and Linux
		// included, buys the iOS one, as the LinuxPlayer test sees.
		PlayerManagment.IAPPurchaseProductID = Application.platform == RuntimePlatform.Android ? PlayerManagment.RemoveAdsAndroidPurchaseKey : PlayerManagment.RemoveAdsiOSPurchaseKey;
		PlayerManagment.IAPCurrentTypeOfPurchase = PlayerManagment.TypeOfPurchase.RemoveAds;
		PlayerManagment.IAPCurrentCoinBuyIndex = 0;
		PhoenixIAPManager.Instatnce.PurchaseItem();
	}

	public void VersionHardPopUp()
	{
		ShowPopUp("VersionHardPopTemp", "Update", "A new version is out. Please update to go on playing.", "Update");
	}

	public void VersionHardPopUpDone()
	{
		Application.OpenURL(PlayerManagment.AppStoreLink);
	}

	/// <summary>
	/// Asks once per app version: any button on it records the version.
	/// </summary>
	public void RateNowPopUp()
	{
		// A player who never rated reads empty, which never equals the version, so the pop-up
		// shows. It stays hidden once KRateUsVersion holds the running version.
		if (DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KRateUsVersion) != Application.version)
		{
			ShowPopUp("RateNowTemp", "Rate Us", "Enjoying the game? Rate it now!", "Rate", "Later");
		}
	}
}
