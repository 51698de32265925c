// Stand-in for the platform's in-app billing: no store is reached, so a purchase answers unpaid.
using System;

namespace Billing
{
    public static class BillingStore
    {
        private static bool payNext;

        /// <summary>
        /// Asks the store for a product. Unpaid (onFailed) unless a test called PayNextPurchase.
        /// </summary>
        public static void Purchase(string productId, Action onPaid, Action<string> onFailed)
        {
            if (payNext)
            {
                payNext = false;
                onPaid();
                return;
            }
            onFailed("Purchase of " + productId + " was not paid: no store is available");
        }

        /// <summary>
        /// Only for a test's own call: the next purchase is paid.
        /// </summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }
    }
}
