using UnityEngine;
using UnityEngine.Purchasing;

namespace AlneZo
{
    public class PhoenixIAPManager : MonoBehaviour
    {
        public static PhoenixIAPManager Instatnce;

        private void Awake()
        {
            Instatnce = this;
        }

        /// <summary>
        /// Buys PlayerManagment.IAPPurchaseProductID; only a paid remove-ads purchase is stored and
        /// takes the ads off.
        /// </summary>
        public void PurchaseItem()
        {
            if (Store.Purchase(PlayerManagment.IAPPurchaseProductID) && PlayerManagment.IAPCurrentTypeOfPurchase == PlayerManagment.TypeOfPurchase.RemoveAds)
            {
                DatabaseScript.SetData(PhoenixDatabaseKey.DatabaseKey.KIsAdsShow, "false", true);
                PhoenixAds.Instance.RemoveAds();
            }
        }
    }
}
