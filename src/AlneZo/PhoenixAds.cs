/*
 * Decides when interstitial and banner ads appear, using counters and tick timestamps kept in
 * PlayerManagment statics and in DatabaseScript. WaitForInterstitialAds and AdsRequest reschedule
 * themselves through Invoke until an interstitial is loaded and the gating rules pass, and then
 * they show it. SceneChanged cancels those polls and restarts the timer. GoogleAdsScript reports
 * closes and clicks back through InterstitialAdsClose and InterstitialAdsClick, which either
 * restart the poll or show a popup. A click stores a block time, and for AdblockTimeInSec after it
 * AdblockDeactived returns true, which suppresses both banners and interstitials.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace AlneZo
{
    public class PhoenixAds : MonoBehaviour
    {
        /// <summary>
        /// Kinds of ad unit; CurrentAdsId returns IDs only for Banner and Interstitial, so Video
        /// and AppId give an empty string.
        /// </summary>
        public enum AdsType
        {
            Banner,
            Interstitial,
            Video,
            AppId
        }
        /// <summary>
        /// Set in Awake while PlayerManagment.IsOneTimeAdsLoad is false; GoogleAdsScript reads it
        /// for the IsTest flag and the ad unit IDs.
        /// </summary>
        public static PhoenixAds Instance;

        /// <summary>
        /// When true, test ad unit IDs are used, and GoogleAdsScript.CreateAdRequest builds its
        /// test request.
        /// </summary>
        public bool IsTest = true;

        /// <summary>
        /// Picks the ID by platform: Android uses the Android IDs, and the OSX player and iPhone
        /// use the iOS IDs. Any other platform, such as the editor, also falls back to the iOS IDs.
        /// </summary>
        public string CurrentAdsId(AdsType tp)
        {
            string strCurrentAdsId = string.Empty;

            if (tp == AdsType.Banner)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    strCurrentAdsId = IsTest ? PlayerManagment.p_AdsAndroidTestBannerId : PlayerManagment.AdsAndroidBannerId;
                }
                else if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    strCurrentAdsId = IsTest ? PlayerManagment.p_AdsiOSTestBannerId : PlayerManagment.AdsiOSBannerId;
                }
                else
                {
                    strCurrentAdsId = IsTest ? PlayerManagment.p_AdsiOSTestBannerId : PlayerManagment.AdsiOSBannerId;
                }
            }
            else if (tp == AdsType.Interstitial)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    strCurrentAdsId = IsTest ? PlayerManagment.p_AdsAndroidTestInterstitialId : PlayerManagment.AdsAndroidInterstitialId;
                }
                else if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    strCurrentAdsId = IsTest ? PlayerManagment.p_AdsiOSTestInterstitialId : PlayerManagment.AdsiOSInterstitialId;
                }
                else
                {
                    strCurrentAdsId = IsTest ? PlayerManagment.p_AdsiOSTestInterstitialId : PlayerManagment.AdsiOSInterstitialId;
                }
            }

            return strCurrentAdsId;
        }

        /// <summary>
        /// Only destroys the banner view and changes no flag, so a later ShowBanner call can bring
        /// the banner back.
        /// </summary>
        public void RemoveAds()
        {
            GoogleAdsScript.DestroyBannerAd();
        }

        public void ChangeBannerAds(AdPosition bannerAdPosition)
        {
            // A banner is created only when ads are on, no click block is active and banners are
            // enabled.
            if (PlayerManagment.IsAdsShow && !AdblockDeactived() && PlayerManagment.IsBannerShow)
                GoogleAdsScript.ShowBanner(bannerAdPosition);
        }

        /// <summary>
        /// Chooses the banner position from the active scene's name; scenes not listed here leave
        /// any existing banner as it is.
        /// </summary>
        public void ShowBanner()
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.SplashScene.ToString())
            {
                ChangeBannerAds(AdPosition.Top);
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.SceneSelection.ToString())
            {
                // Only a current screen width of exactly 1536 pixels moves the banner to the top
                // right in the selection scene.
                if (Screen.currentResolution.width == 1536)
                    ChangeBannerAds(AdPosition.TopRight);
                else
                    ChangeBannerAds(AdPosition.Bottom);
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.ReadyScene.ToString())
            {
                ChangeBannerAds(AdPosition.Bottom);
            }
            else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.SpaScene.ToString()
                || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.MakeUpScene.ToString()
                || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.DressUpScene.ToString()
                )
            {
                // These three scenes hide the banner instead of placing it.
                RemoveAds();
            }
        }

        private void Awake()
        {
            // Once the static flag is set, components that wake later keep running but neither
            // replace Instance nor survive scene loads.
            if (!PlayerManagment.IsOneTimeAdsLoad)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);

                PlayerManagment.IsOneTimeAdsLoad = true;
            }
        }

        /// <summary>
        /// INTERSTITIAL ADS SECTION
        /// </summary>
        
        public void ShowInterstitialAd()
        {
            CommonScript.Instance.ToolResetPosition();

            GoogleAdsScript.ShowInterstitialAds();
        }

        /// <summary>
        /// Reschedules itself every second with Invoke until an interstitial is shown or a scene
        /// change is handed to SceneChanged. If ads or the admin flag are off, it returns without
        /// rescheduling, and the poll stops.
        /// </summary>
        public void WaitForInterstitialAds()
        {
            if (PlayerManagment.IsAdsShow && PlayerManagment.IsAdminAdsShow)
            {
                if (InterstitialAdsMinimumTime() && !AdblockDeactived())
                {
                    // When no time is stored, the interval is measured from now.
                    if (PlayerManagment.GameInterstitialTime == string.Empty)
                    {
                        PlayerManagment.GameInterstitialTime = System.DateTime.Now.Ticks.ToString();
                    }

                    if (PlayerManagment.InterstitialInterval == string.Empty)
                    {
                        // The default gap between interstitials is 40 seconds.
                        PlayerManagment.InterstitialInterval = "40";
                    }

                    // The stored value is DateTime ticks kept as a string. Example: with an
                    // interval of 40, an ad last shown 30 s ago fails the check, so the else
                    // branch requests a load and polls again; at 41 s the show path runs.
                    System.DateTime lastInterstitialTime = new System.DateTime(System.Convert.ToInt64(PlayerManagment.GameInterstitialTime));
                    if (System.DateTime.Now.Subtract(lastInterstitialTime).TotalSeconds > System.Convert.ToDouble(PlayerManagment.InterstitialInterval))
                    {
                        if (GoogleAdsScript.IsInterstitialAdReady())
                        {
                            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.SplashScene.ToString())
                            {
                                // In the splash scene only one interstitial shows until a
                                // non-splash scene clears this flag, here or in AdsRequest; after
                                // that, this branch just keeps polling every second.
                                if (!PlayerManagment.isOneTimeSplashAdsShow)
                                {
                                    PlayerManagment.isOneTimeSplashAdsShow = true;

                                    // isSceneChange is set when the app resumes. A ready ad then
                                    // goes through SceneChanged, which restarts the timer, instead
                                    // of being shown at once.
                                    if (!PlayerManagment.isSceneChange)
                                    {
                                        ShowInterstitialAd();
                                    }
                                    else
                                    {
                                        PlayerManagment.isSceneChange = false;
                                        SceneChanged();
                                    }
                                }
                                else
                                {
                                    Invoke("WaitForInterstitialAds", 1f);
                                }
                            }
                            else
                            {
                                // Leaving the splash scene re-arms its one-time ad.
                                PlayerManagment.isOneTimeSplashAdsShow = false;

                                if (!PlayerManagment.isSceneChange)
                                {
                                    ShowInterstitialAd();
                                }
                                else
                                {
                                    PlayerManagment.isSceneChange = false;
                                    SceneChanged();
                                }
                            }
                        }
                        else
                        {
                            // The ad is not loaded yet, so this branch clears the scene-change
                            // flag, asks for a load unless one is already in flight, and polls
                            // again.
                            PlayerManagment.isSceneChange = false;
                            if (!PlayerManagment.isAdsAlreadyRequesting)
                            {
                                GoogleAdsScript.RequestInterstitial();
                            }
                            Invoke("WaitForInterstitialAds", 1f);
                        }
                    }
                    else
                    {
                        PlayerManagment.isSceneChange = false;
                        if (!PlayerManagment.isAdsAlreadyRequesting)
                        {
                            GoogleAdsScript.RequestInterstitial();
                        }
                        Invoke("WaitForInterstitialAds", 1f);
                    }
                }
                else
                {
                    // While InterstitialAdsMinimumTime is false or a click block is active,
                    // nothing is requested and the poll just repeats.
                    Invoke("WaitForInterstitialAds", 1f);
                }
            }
        }

        /// <summary>
        /// Only resuming sets the flag; WaitForInterstitialAds or SceneChanged clears it.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                PlayerManagment.isSceneChange = true;
            }
        }

        /// <summary>
        /// Cancelling the poll, the request retries and a pending show also restarts the interval
        /// timer, so a scene change never shows an ad in the same moment as an old poll or show.
        /// </summary>
        public void SceneChanged(bool isInvokeCancel = true)
        {
            if (isInvokeCancel)
            {
                CancelInvoke("WaitForInterstitialAds");
                CancelInvoke("AdsRequest");
                StopAllCoroutines();
                PlayerManagment.GameInterstitialTime = System.DateTime.Now.Ticks.ToString();
            }

            // Cleared in both modes, so a resume flag raised before this call does not redirect
            // the next ready ad.
            PlayerManagment.isSceneChange = false;

            if (PlayerManagment.IsAdsShow && PlayerManagment.IsAdminAdsShow)
            {
                if (InterstitialAdsMinimumTime() && !AdblockDeactived())
                {
                    // AdsRequest waits for a loaded ad and then shows it after
                    // PageInterstitialDelay, without the interval check that
                    // WaitForInterstitialAds makes.
                    AdsRequest();
                }
                else
                {
                    // Not yet eligible, so the timer restarts and the once-a-second poll takes
                    // over.
                    PlayerManagment.GameInterstitialTime = System.DateTime.Now.Ticks.ToString();
                    WaitForInterstitialAds();
                }
            }
        }

        /// <summary>
        /// Retries itself with Invoke every second while a load is in flight or after starting one,
        /// and every 10 seconds when the device has no network. It stops rescheduling once an ad is
        /// loaded.
        /// </summary>
        public void AdsRequest()
        {
            if (!GoogleAdsScript.IsInterstitialAdReady())
            {
                if (!PlayerManagment.isAdsAlreadyRequesting)
                {
                    if (UnityEngine.Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        GoogleAdsScript.RequestInterstitial();
                        Invoke("AdsRequest", 1f);
                    }
                    else
                    {
                        Invoke("AdsRequest", 10f);
                    }
                }
                else
                {
                    Invoke("AdsRequest", 1f);
                }
            }
            else
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == PlayerManagment.SceneNames.SplashScene.ToString())
                {
                    // In the splash scene, a second ready ad is not shown and no retry is
                    // scheduled, so the chain ends here.
                    if (!PlayerManagment.isOneTimeSplashAdsShow)
                    {
                        PlayerManagment.isOneTimeSplashAdsShow = true;
                        StartCoroutine(SceneChangedShowInterstitial());
                    }
                }
                else
                {
                    PlayerManagment.isOneTimeSplashAdsShow = false;
                    StartCoroutine(SceneChangedShowInterstitial());
                }
            }
        }

        /// <summary>
        /// Waits PageInterstitialDelay seconds, converted to a whole number, before showing;
        /// StopAllCoroutines in SceneChanged cancels a pending wait.
        /// </summary>
        System.Collections.IEnumerator SceneChangedShowInterstitial()
        {
            yield return new WaitForSeconds(System.Convert.ToInt32(PlayerManagment.PageInterstitialDelay));

            CommonScript.Instance.ToolResetPosition();
            GoogleAdsScript.ShowInterstitialAds();
        }

        /// <summary>
        /// Returns true while the time since the last interstitial click, stored in ticks by
        /// InterstitialAdsClick, is under AdblockTimeInSec. Once that time has passed, the stored
        /// value is cleared, so later calls return false without parsing. Example: with 600 s, a
        /// click 100 s ago gives true, and one 700 s ago gives false and clears the key. The result
        /// is always false when ads are off.
        /// </summary>
        public bool AdblockDeactived()
        {
            if (PlayerManagment.IsAdsShow)
            {
                string strTime = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime);
                if (strTime != string.Empty)
                {
                    System.DateTime date = new System.DateTime(System.Convert.ToInt64(strTime));

                    if (System.DateTime.Now.Subtract(date).TotalSeconds < System.Convert.ToDouble(PlayerManagment.AdblockTimeInSec))
                    {
                        return true;
                    }
                    else
                    {
                        DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, string.Empty, true);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// GoogleAdsScript calls this after an interstitial closes. InterCloseSkipPopUp sets how
        /// many closes pass between popups, and "0" or empty shows the popup after every close.
        /// Example with "2": close 1 stores 1 and shows it; closes 2 and 3 fail 1 + 2 &lt; counter,
        /// so they restart the timer and the poll; close 4 passes 3 &lt; 4, stores 4 and shows it.
        /// The popup branches do not restart the poll here.
        /// </summary>
        public void InterstitialAdsClose()
        {
            PlayerManagment.InterstitialCounter++;

            if (PlayerManagment.InterCloseSkipPopUp == string.Empty)
            {
                PlayerManagment.InterCloseSkipPopUp = "0";
            }
            if (PlayerManagment.InterCloseSkipPopUp == "0")
            {
                PhoenixAdblock.Instance.ShowAdblockPopUp();
            }
            else
            {
                if (PlayerManagment.GamePlayLastInterstitialLoad == 0)
                {
                    PlayerManagment.GamePlayLastInterstitialLoad = PlayerManagment.InterstitialCounter;
                    PhoenixAdblock.Instance.ShowAdblockPopUp();
                }
                else if ((PlayerManagment.GamePlayLastInterstitialLoad + System.Convert.ToInt32(PlayerManagment.InterCloseSkipPopUp)) < PlayerManagment.InterstitialCounter)
                {
                    PlayerManagment.GamePlayLastInterstitialLoad = PlayerManagment.InterstitialCounter;
                    PhoenixAdblock.Instance.ShowAdblockPopUp();
                }
                else
                {
                    PlayerManagment.GameInterstitialTime = System.DateTime.Now.Ticks.ToString();
                    WaitForInterstitialAds();
                }
            }
        }

        public void InterstitialAdsClick()
        {
            // The click time goes to DatabaseScript, so the block that AdblockDeactived checks
            // starts now, and the banner is removed at once.
            DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KPhoenixAdsBlockTime, System.DateTime.Now.Ticks.ToString(), true);
            RemoveAds();

            PhoenixAdblockActivated.Instance.ShowAdblockPopUp();
        }

        /// <summary>
        /// Returns false when the remove-ads key holds any value. Otherwise it returns true once
        /// RemoveAdsPopupShowInSec, 900 seconds by default, has passed since the stored install
        /// time. The install time is written the first time this method or
        /// InterstitialAdsMinimumTime finds it empty.
        /// </summary>
        public bool IsRemoveAdsAgain()
        {
            string strUserRemovedAds = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow);
            if (strUserRemovedAds != string.Empty)
            {
                return false;
            }

            string strAppInstalledTime = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime);
            if (strAppInstalledTime == string.Empty)
            {
                strAppInstalledTime = System.DateTime.Now.Ticks.ToString();
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, strAppInstalledTime, true);
            }

            if (PlayerManagment.RemoveAdsPopupShowInSec == string.Empty)
            {
                PlayerManagment.RemoveAdsPopupShowInSec = "900";
            }

            if (System.DateTime.Now.Subtract(new System.DateTime(System.Convert.ToInt64(strAppInstalledTime))).TotalSeconds >= System.Convert.ToDouble(PlayerManagment.RemoveAdsPopupShowInSec))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Follows the same rule as IsRemoveAdsAgain but uses MinimumInterstitialShowInSec, 900 by
        /// default. With the install time stored 600 s ago it returns false; at 900 s it returns
        /// true.
        /// </summary>
        private bool InterstitialAdsMinimumTime()
        {
            string strUserRemovedAds = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow);
            if (strUserRemovedAds != string.Empty)
            {
                return false;
            }

            string strAppInstalledTime = DatabaseScript.GetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime);
            if (strAppInstalledTime == string.Empty)
            {
                strAppInstalledTime = System.DateTime.Now.Ticks.ToString();
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KAppInstalledTime, strAppInstalledTime, true);
            }

            System.DateTime appInstalledTime = new System.DateTime(System.Convert.ToInt64(strAppInstalledTime));

            if (PlayerManagment.MinimumInterstitialShowInSec == string.Empty)
            {
                PlayerManagment.MinimumInterstitialShowInSec = "900";
            }

            if (System.DateTime.Now.Subtract(appInstalledTime).TotalSeconds >= System.Convert.ToDouble(PlayerManagment.MinimumInterstitialShowInSec))
            {
                return true;
            }

            return false;
        }
    }
}
