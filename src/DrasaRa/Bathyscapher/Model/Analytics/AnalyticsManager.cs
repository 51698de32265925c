using UnityEngine;

namespace DrasaRa.Bathyscapher.Model.Analytics
{
    /// <summary>
    /// Reports game events; there is no analytics service, so events go to the log.
    /// </summary>
    public class AnalyticsManager
    {
        public enum AdsSource
        {
        }

        public static AnalyticsManager Instance { get; } = new AnalyticsManager();

        public void PaywallEnabled(long overshootSeconds)
        {
            Post("paywall_enabled", "overshoot=" + overshootSeconds);
        }

        public void PurchaseOfRepair(CurrencyAmount price)
        {
            Post("purchase_of_repair", "price=" + price);
        }

        public void PaywallDisabled()
        {
            Post("paywall_disabled", string.Empty);
        }

        private static void Post(string eventName, string parameters)
        {
            Debug.Log("[Analytics] " + eventName + " " + parameters);
        }
    }
}
