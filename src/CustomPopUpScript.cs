/*
 * Shows a reusable message popup whose title, text, button labels and meaning come from static
 * fields that callers set before calling CustomPopUp. The chosen button layout decides which
 * buttons are shown. CustomPopUpButtonClick reads CustomPopUpButtonClickEvent together with the
 * pressed button's parameter to run the matching follow-up action. Closing by either path clears
 * the native popup type and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomPopUpScript : MonoBehaviour
{
    public static CustomPopUpScript Instance;

    [Header("*** Custom Popup ***")]
    public GameObject GameCustomPopupPanel;

    internal static bool IsCustomPopUpOpen;
    public Text PopUpText;
    public Text TitleText;

    /// <summary>
    /// Needs at least three entries: index 0 is the single button, and 1 and 2 are the pair. Each
    /// must have a Text on its first child.
    /// </summary>
    public GameObject[] PopUpButtons;

    public enum CustompopButtonType
    {
        OneButton = 0,
        TwoButton = 1
    }
    /// <summary>
    /// Static, so the layout stays as last set for the next popup.
    /// </summary>
    public static CustompopButtonType CustomPopupButton = CustompopButtonType.TwoButton;
    /// <summary>
    /// An empty title keeps the title text hidden.
    /// </summary>
    internal static string CustomPopUpTitle = string.Empty;
    internal static string CustomPopUpMsg = string.Empty;
    internal static string CustomPopUpButtonText0 = string.Empty;
    internal static string CustomPopUpButtonText1 = string.Empty;
    internal static string CustomPopUpButtonText2 = string.Empty;
    internal static string CustomPopUpButtonClickEvent = string.Empty;

    // Use this for initialization
    void Awake ()
    {
        Instance = this;
    }

    public void CustomPopUp()
    {
        // Everything starts hidden, so buttons from a previous layout do not stay visible.
        TitleText.gameObject.SetActive(false);

        PopUpButtons[0].SetActive(false);
        PopUpButtons[1].SetActive(false);
        PopUpButtons[2].SetActive(false);

        if (CustomPopUpTitle != string.Empty)
        {
            TitleText.gameObject.SetActive(true);
            TitleText.text = CustomPopUpTitle;
        }

        if (CustomPopupButton == CustompopButtonType.TwoButton)
        {
            PopUpButtons[1].transform.GetChild(0).GetComponent<Text>().text = CustomPopUpButtonText1;
            PopUpButtons[2].transform.GetChild(0).GetComponent<Text>().text = CustomPopUpButtonText2;
            PopUpButtons[1].SetActive(true);
            PopUpButtons[2].SetActive(true);
        }
        else if (CustomPopupButton == CustompopButtonType.OneButton)
        {
            PopUpButtons[0].SetActive(true);
            PopUpButtons[0].transform.GetChild(0).GetComponent<Text>().text = CustomPopUpButtonText0;
        }

        PopUpText.text = CustomPopUpMsg;
        GameCustomPopupPanel.SetActive(true);
    }

    /// <summary>
    /// otherParam is the pressed button's value. Most events act only on "1", RateNowTemp acts on
    /// any button, and VersionHardPopTemp acts on "0", "1" or "2". Every press then hides the
    /// panel.
    /// </summary>
    public void CustomPopUpButtonClick( string otherParam )
    {
        if ( CustomPopUpButtonClickEvent == "RemoveAds" && otherParam == "1" )
        {
            // Every platform other than Android uses the iOS purchase key.
            if (Application.platform == RuntimePlatform.Android)
            {
                PlayerManagment.IAPPurchaseProductID = PlayerManagment.RemoveAdsAndroidPurchaseKey;
            }
            else
            {
                PlayerManagment.IAPPurchaseProductID = PlayerManagment.RemoveAdsiOSPurchaseKey;
            }

            PlayerManagment.IAPCurrentTypeOfPurchase = PlayerManagment.TypeOfPurchase.RemoveAds;
            PlayerManagment.IAPCurrentCoinBuyIndex = 0;

            AlneZo.PhoenixIAPManager.Instatnce.PurchaseItem();
        }
        if (CustomPopUpButtonClickEvent == "RateNowTemp")
        {
            // Stores the current app version under the rate key, whichever button was pressed.
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KRateUsVersion, Application.version, true);
        }
        if (CustomPopUpButtonClickEvent == "GoHomeTemp" && otherParam == "1")
        {
            UIMenuHandler.Instance.HomeButtonDone();
        }
        if (CustomPopUpButtonClickEvent == "ResetPageTemp" && otherParam == "1")
        {
            UIMenuHandler.Instance.ResetButtonDone();
        }
        if (CustomPopUpButtonClickEvent == "MoreGamesTemp" && otherParam == "1")
        {
            CommonScript.Instance.HomeScreenMoreGamesPopUpDone();
        }
        if (CustomPopUpButtonClickEvent == "HomeRemovePopTemp" && otherParam == "1")
        {
            CommonScript.Instance.HomeScreenRemovePopUpDone();
        }
        if (CustomPopUpButtonClickEvent == "VersionHardPopTemp")
        {
            if (otherParam == "1" || otherParam == "0" || otherParam == "2")
            {
                CommonScript.Instance.VersionHardPopUpDone();
            }
        }

        PlayerManagment.NativeType = PlayerManagment.NativePopType.None;
        GameCustomPopupPanel.SetActive(false);
    }

    // USED FOR CLOSE BUTTON
    public void CustomPopUpClose()
    {
        PlayerManagment.NativeType = PlayerManagment.NativePopType.None;
        GameCustomPopupPanel.SetActive(false);
    }

    public void ButtonClickSound()
    {
        CommonScript.Instance.ButtonClickSound();
    }
}
