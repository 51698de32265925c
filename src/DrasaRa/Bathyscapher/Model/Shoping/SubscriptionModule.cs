/*
 * Keeps the active subscription and the time its bonus ends, and notifies listeners through
 * OnChangeBonus when the bonus starts and, through Tick, once when it runs out. BonusIsActive
 * compares the chronometer's current time with BonusEnd on every read, so feature checks pass only
 * after Activate and only until that time.
 */
using System;
using DrasaRa.Bathyscapher.Model.Gaming.Shop;
using TorroLor;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Shoping
{
    /// <summary>
    /// The player's subscription: its features are available until it ends.
    /// </summary>
    public class SubscriptionModule : ISubscriptionModule
    {
        private readonly Subject<Null> onChangeBonus = new Subject<Null>();
        /// <summary>
        /// Set by Activate and cleared by Tick, so each activation announces its end only once.
        /// </summary>
        private bool bonusEndPending;

        public ShopSubscription Subscription { get; private set; }

        public IObservable<Null> OnChangeBonus => onChangeBonus;

        public bool BonusIsActive => Subscription != null && Chronometer.TimeModule.ActualTime < BonusEnd;

        public long BonusEnd { get; private set; }

        public bool IsThisFeatureAvailable(SubscriptionFeature feature)
        {
            return feature != SubscriptionFeature.EMPTY && BonusIsActive && Subscription.features.Contains(feature);
        }

        public void Activate(ShopSubscription subscription)
        {
            Subscription = subscription;
            // Example: activating at time 1000 with a duration of 600 gives BonusEnd 1600, and the
            // bonus stays active while the time is below 1600.
            BonusEnd = (long)Chronometer.TimeModule.ActualTime + subscription.duration;
            bonusEndPending = true;
            onChangeBonus.OnNext(null);
        }

        /// <summary>
        /// Called each frame: fires OnChangeBonus once when the bonus has ended.
        /// </summary>
        public void Tick()
        {
            if (bonusEndPending && !BonusIsActive)
            {
                bonusEndPending = false;
                onChangeBonus.OnNext(null);
            }
        }
    }
}
