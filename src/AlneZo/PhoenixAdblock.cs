using UnityEngine;

namespace AlneZo
{
    /// <summary>
    /// After an interstitial closes, offers to remove ads once PhoenixAds says it is due.
    /// </summary>
    public class PhoenixAdblock : MonoBehaviour
    {
        public static PhoenixAdblock Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void ShowAdblockPopUp()
        {
            if (PhoenixAds.Instance.IsRemoveAdsAgain())
            {
                CommonScript.ShowPopUp("RemoveAds", "Remove Ads", "Tired of ads? Remove them for good.", "Remove", "No Thanks");
            }
        }
    }
}
