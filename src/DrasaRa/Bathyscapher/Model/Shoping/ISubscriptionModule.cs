using System;
using DrasaRa.Bathyscapher.Model.Gaming.Shop;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model.Shoping
{
    public interface ISubscriptionModule
    {
        /// <summary>
        /// Fires when a subscription starts and once when its bonus ends.
        /// </summary>
        IObservable<Null> OnChangeBonus { get; }

        bool BonusIsActive { get; }

        /// <summary>
        /// End of the subscription, in seconds of Chronometer.TimeModule.ActualTime.
        /// </summary>
        long BonusEnd { get; }

        bool IsThisFeatureAvailable(SubscriptionFeature feature);
    }
}
