using UnityEngine;

namespace AlneZo
{
    /// <summary>
    /// After an ad click, tells the player that ads are paused.
    /// </summary>
    public class PhoenixAdblockActivated : MonoBehaviour
    {
        public static PhoenixAdblockActivated Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void ShowAdblockPopUp()
        {
            CommonScript.ShowPopUp("AdblockActivatedTemp", "Ads Paused", "Thanks! Ads are paused for " + PlayerManagment.AdblockTimeInSec + " seconds.", "OK");
        }
    }
}
