/*
 * Shows the time left until the subscription bonus ends, refreshed every second from the global
 * discrete timer while the bonus is active and hidden otherwise. Injection subscribes to bonus
 * changes and runs the handler once so the label starts in the right state.
 */
using TorroLor;
using DrasaRa.Bathyscapher.Model.Shoping;
using DrasaRa.Common;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI.ShopButton
{
    /// <summary>
    /// Таймер предложения подписки
    /// </summary>
    public class SubscriptionOfferTimer : MonoBehaviour
    {
        #region Private methods

        [Inject]
        private void Inject(IShopingManager shopingManager, GlobalDiscreteTimer timer)
        {
            this.subscriptionModule = shopingManager.State.SubscriptionModule;
            this.timer = timer;

            this.subscriptionModule.OnChangeBonus.Subscribe(OnBonusChanged).AddTo(this);
            OnBonusChanged(null);
        }

        private void OnDestroy()
        {
            // The per-second subscription is not bound with AddTo, so it is disposed here.
            RxUtils.SafeUnsubscribe(ref timerSubscription);
        }

        private void OnBonusChanged(Null @null)
        {
            if (!subscriptionModule.BonusIsActive)
            {
                RxUtils.SafeUnsubscribe(ref timerSubscription);
                timerText.gameObject.SetActive(false);

                return;
            }

            // The null check keeps repeated bonus changes from adding a second per-second
            // subscription.
            if (timerSubscription == null)
            {
                timerSubscription = timer.OnSecondPassed.Subscribe(OnTick);
                timerText.gameObject.SetActive(true);
            }

            OnTick(null);
        }

        private void OnTick(Null @null)
        {
            // Remaining seconds are BonusEnd minus the current actual time; an end 3725 seconds
            // ahead passes 3725.
            timerText.text = TimeUtils.SecondsToHHMMSS(subscriptionModule.BonusEnd - Chronometer.TimeModule.ActualTime);
        }

        #endregion Private methods

        #region Private fields

        [SerializeField] private Text timerText;

        private ISubscriptionModule subscriptionModule;
        private GlobalDiscreteTimer timer;
        private IDisposable timerSubscription;

        #endregion Private fields
    }
}
