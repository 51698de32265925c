using System;
using SimpleJSON;
using UnityEngine;
using TorroLor;
using UniRx;
using DrasaRa.Bathyscapher.Model.Analytics;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;
using DrasaRa.Bathyscapher.Model.Gaming.Shop;
using DrasaRa.Bathyscapher.Model.Saving;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// Данный класс контролирует механику временной заглушки отвлекающей игрока от игры 
    /// </summary>
    public class PaywallProcessor : IEncodable
    {
        #region Constatns

        private const string sessionTimerKey = "sssn_tmr";
        private const string penaltyTimerKey = "pnlt_tmr";

        #endregion Constatns

        #region Public methods

        /// <summary>
        /// Таймер сессии
        /// </summary>
        public float SessionTimer => sessionTimer.Value;

        /// <summary>
        /// Таймер штрафа
        /// </summary>
        public float PenaltyTimer => penaltyTimer.Value;

        /// <summary>
        /// Готова ли заглушка к первому включению
        /// </summary>
        public bool IsCanBeEnabled => SessionTimer >= sessionTime;

        /// <summary>
        /// Видимость заглушки
        /// </summary>
        public bool IsEnabled => PenaltyTimer > 0;

        /// <summary>
        /// Базовые параметры
        /// </summary>
        public Base BaseData => baseData;

        /// <summary>
        /// Событие о том, что заглушка должна быть включена
        /// </summary>
        public IObservable<Null> OnPaywallMustBeEnabled { get; private set; }

        /// <summary>
        /// Событие о том, что заглушка включилась
        /// </summary>
        public IObservable<Null> OnPaywallEnabled { get; private set; }

        /// <summary>
        /// Событие о том, что заглушка выключилась
        /// </summary>
        public IObservable<Null> OnPaywallDisabled { get; private set; }

        /// <summary>
        /// Создает класс заглушки
        /// </summary>
        public PaywallProcessor(Journey journey, IProvidersRepository repository, Base baseData, JSONNode saveData)
        {
            clansFeature = TorroLor.GameCore.BBGC.Features.GetFeature<TorroLor.GameCore.Features.Clans.ClansFeature>();
            this.repository = repository;
            this.baseData = baseData;

            // The threshold is drawn once per instance and is not saved, so a reload rolls a new
            // one while the saved session timer is kept.
            sessionTime = UnityEngine.Random.Range(baseData.sessionMinTime, baseData.sessionMaxTime);

            // A null save starts both timers at zero; a present save missing a key also reads as
            // zero.
            this.sessionTimer.Value = saveData != null ? saveData[sessionTimerKey].AsFloat : 0;
            this.penaltyTimer.Value = saveData != null ? saveData[penaltyTimerKey].AsFloat : 0;

            // Fires only on an upward crossing of the threshold, so a saved value already above it
            // does not fire again; Enable resets the timer to zero so the next crossing can fire.
            OnPaywallMustBeEnabled = sessionTimer
                .Pairwise()
                .Where(p => p.Previous < sessionTime && p.Current >= sessionTime)
                .Select(_ => (Null)null);

            // Pairwise needs two values, so the value loaded in the constructor never fires these
            // events by itself; only later changes across zero do.
            OnPaywallEnabled = penaltyTimer
                .Pairwise()
                .Where(p => p.Previous <= 0 && p.Current > 0)
                .Select(_ => (Null)null);

            OnPaywallDisabled = penaltyTimer
                .Pairwise()
                .Where(p => p.Previous > 0 && p.Current <= 0)
                .Select(_ => (Null)null);
        }

        /// <summary>
        /// Таймер
        /// </summary>
        /// <param name="dt">Время в секундах</param>
        /// <returns>Возвращает остаток времени переданного в метод</returns>
        public float Tick(float dt,bool isTeleportTick)
        {
            // An active penalty consumes the time first; a teleport tick or open clans screen only
            // pauses the session timer, never the penalty.
            if (IsEnabled)
                return PenaltyTick(dt);

            if (isTeleportTick)
                return dt;

            if (clansFeature.Core.IsClansShowed)
                return dt;

            return SimpleTick(dt);
        }

        /// <summary>
        /// Обработка офлайн тика
        /// </summary>
        /// <returns>Остаток времени</returns>
        public float OfflineTick(float dt)
        {
            // Offline absence triggers the penalty only when the session threshold was already
            // reached and the absence lasted at least the allowable offline time.
            if (IsCanBeEnabled && dt >= baseData.allowableTimeOffline)
                Enable();

            // A long enough absence without penalty clears the session timer, so play time does
            // not build up across long breaks.
            if (IsEnabled)
                return PenaltyTick(dt);
            else if (dt >= baseData.sessionResetTime)
                sessionTimer.Value = 0;

            return dt;
        }

        /// <summary>
        /// Включает заглушку
        /// </summary>
        /// <returns>Всегда возвращает true</returns>
        public bool Enable()
        {
            // Reports how far the session timer overshot the threshold, truncated to whole
            // seconds.
            AnalyticsManager.Instance.PaywallEnabled((long)(sessionTimer.Value - sessionTime));
            // A positive override from the last applied recalculation replaces the configured
            // penalty length; -1 or zero keeps the base value.
            if (overrideWorkTime <= 0)
                penaltyTimer.Value = baseData.penaltyTime;
            else
                penaltyTimer.Value = overrideWorkTime;
            sessionTimer.Value = 0;

            return true;
        }

        /// <summary>
        /// Покупает выход из заглушки
        /// </summary>
        /// <param name="onSuccess">Колбек успешной покупки</param>
        /// <param name="onFail">Колбек неуспешной покупки</param>
        public void PurchasePaywall(Block onSuccess, FailBlock onFail)
        {
            if (!IsEnabled)
                return;

            // The repair kit perk clears the whole penalty for free instead of buying one period.
            if (repository.ShopingProvider.SubscriptionModule.IsThisFeatureAvailable(SubscriptionFeature.REPAIR_KIT))
            {
                OnAllPaywallPurchased(onSuccess);
                return;
            }

            CurrencyAmount payoff = baseData.penaltyPeriodHardCost;
            // The price is captured here so the analytics event reports the amount actually
            // charged.
            repository.ShopingProvider.SpendHardCurrency(payoff, () => OnPaywallPurchased(onSuccess, payoff), onFail);
        }

        /// <summary>
        /// Сбрасывает все счетчики в "0"
        /// </summary>
        public void Reset()
        {
            // Writes only when nonzero, so a reset of idle timers emits no change and cannot fire
            // the disable event spuriously.
            if (penaltyTimer.Value > 0)
                penaltyTimer.Value = 0;

            if (sessionTimer.Value > 0)
                sessionTimer.Value = 0;
        }

        /// <summary>
        /// Подготавливает класс к пересчету параметров
        /// </summary>
        public void PrepareForRecalculate()
        {
            // Repeated prepare calls are ignored, so values written to
            // recalculatingOverrideWorkTime between prepare and apply are not wiped by a second
            // prepare.
            if (isRecalculate)
                return;

            isRecalculate = true;
            // -1 means no override unless a recalculation writes a positive value before
            // ApplyParameters.
            recalculatingOverrideWorkTime = -1;
        }

        /// <summary>
        /// Применяет пересчитанные параметры
        /// </summary>
        public void ApplyParameters()
        {
            if (!isRecalculate)
                return;

            isRecalculate = false;
            overrideWorkTime = recalculatingOverrideWorkTime;
        }
        #endregion Public methods

        #region Private methods
        private void OnPaywallPurchased(Block onComplete, CurrencyAmount payoff)
        {
            AnalyticsManager.Instance.PurchaseOfRepair(payoff);

            // One purchase removes one period; with penalty 600 and period 300, two purchases are
            // needed.
            penaltyTimer.Value -= baseData.penaltyPeriodTime;

            // A new threshold is rolled only when the penalty is fully cleared.
            if (penaltyTimer.Value <= 0)
            {
                sessionTime = UnityEngine.Random.Range(baseData.sessionMinTime, baseData.sessionMaxTime);
                // Clamps a negative remainder to zero so IsEnabled turns false.
                penaltyTimer.Value = 0;
            }

            DelegateUtils.SafeInvoke(onComplete);
        }

        private void OnAllPaywallPurchased(Block onComplete)
        {
            sessionTime = UnityEngine.Random.Range(baseData.sessionMinTime, baseData.sessionMaxTime);
            penaltyTimer.Value = 0;

            DelegateUtils.SafeInvoke(onComplete);
        }

/// <summary>
/// Переводит класс в JSON
/// </summary>
/// <returns></returns>
        JSONNode IEncodable.ToJSON()
        {
            return new JSONObject
            {
                [sessionTimerKey] = sessionTimer.Value,
                [penaltyTimerKey] = penaltyTimer.Value
            };
        }

/// <summary>
/// Таймер для случая когда заглушка выключена
/// </summary>
/// <param name="dt">Время в секундах</param>
/// <returns>Возвращает остаток времени переданного в метод</returns>
        private float SimpleTick(float dt)
        {
            sessionTimer.Value += dt;
            return dt;
        }

/// <summary>
/// Таймер для случая когда заглушка включена
/// </summary>
/// <param name="dt">Время в секундах</param>
/// <returns>Возвращает остаток времени переданного в метод</returns>
        private float PenaltyTick(float dt)
        {
            // The local copy shadows the field so the reactive property is written once per tick.
            float penaltyTimer = this.penaltyTimer.Value;

            penaltyTimer -= dt;

            float result = 0;

            // Time left over after the penalty ends is returned for normal processing; with 5
            // seconds left and dt 8, 3 is returned.
            if (penaltyTimer < 0)
            {
                result = -penaltyTimer;
                penaltyTimer = 0;
                AnalyticsManager.Instance.PaywallDisabled();
            }

            // Writing zero here is what fires OnPaywallDisabled.
            this.penaltyTimer.Value = penaltyTimer;
            return result;
        }

        #endregion Private methods

        #region Base class

        /// <summary>
        /// Класс базовых параметров для мини-игры заглушки
        /// </summary>
        public sealed class Base
        {
            /// <summary>
            /// Минимальное время минимиг
            /// </summary>
            public readonly float sessionMinTime;

            /// <summary>
            /// Максимальное время минимиг
            /// </summary>
            public readonly float sessionMaxTime;

            /// <summary>
            /// Время сброса сессии
            /// </summary>
            public readonly float sessionResetTime;

            /// <summary>
            /// Время штрафа
            /// </summary>
            public readonly float penaltyTime;

            /// <summary>
            /// Цена жемчуга за обход
            /// </summary>
            public readonly CurrencyAmount penaltyPeriodHardCost;

            /// <summary>
            /// Длительность обхода
            /// </summary>
            public readonly float penaltyPeriodTime;

            /// <summary>
            /// Время позволительно отсутствия в игре
            /// </summary>
            public readonly float allowableTimeOffline;

            /// <summary>
            /// Создает класс базовых праметров заглушки из JSON
            /// </summary>
            public Base(JSONNode node)
            {
                sessionMinTime = node["session_min_time"].AsFloat;
                sessionMaxTime = node["session_max_time"].AsFloat;
                sessionResetTime = node["session_reset_time"].AsFloat;

                penaltyTime = node["penalty_time"].AsFloat;
                // The hard currency price is read as a double and wrapped in PDouble.
                penaltyPeriodHardCost = new PDouble(node["penalty_period_hard_cost"].AsDouble);
                penaltyPeriodTime = node["penalty_period_time"].AsFloat;

                allowableTimeOffline = node["allowable_time_offline"].AsFloat;
            }
        }
        #endregion Base class  

        #region Private fields

        private readonly FloatReactiveProperty sessionTimer = new FloatReactiveProperty();
        private readonly FloatReactiveProperty penaltyTimer = new FloatReactiveProperty();

        public float recalculatingOverrideWorkTime;
        private float overrideWorkTime = -1;

        private Base baseData;
        private IProvidersRepository repository;

        private bool isRecalculate;
        private float sessionTime;

        /// <summary>
        /// Ссылка на ClansFeature
        /// </summary>
        private TorroLor.GameCore.Features.Clans.ClansFeature clansFeature;

        #endregion Private fields
    }
}
