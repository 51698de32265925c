/*
 * Reads one subscription product from configuration: the store name, how long a purchase lasts,
 * and the feature names, parsed into SubscriptionFeature values.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace DrasaRa.Bathyscapher.Model.Gaming.Shop
{
    /// <summary>
    /// A subscription product: its features and how long one purchase lasts.
    /// </summary>
    public class ShopSubscription
    {
        public readonly string iapName;
        public readonly long duration;
        public readonly List<SubscriptionFeature> features = new List<SubscriptionFeature>();

        public ShopSubscription(JSONNode node)
        {
            iapName = node["iap"];
            duration = node["duration"].AsLong;
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
            // not a SubscriptionFeature member, which stops the whole constructor.
            foreach (JSONNode feature in node["features"].Children)
                features.Add((SubscriptionFeature)Enum.Parse(typeof(SubscriptionFeature), feature));
        }
    }
}
