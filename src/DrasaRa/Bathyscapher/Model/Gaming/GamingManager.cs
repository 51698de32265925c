using System;
using System.Collections;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Gaming.Chests;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using DrasaRa.Bathyscapher.Model.Gaming.LuckyWheel;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;
using DrasaRa.Bathyscapher.Model.Saving;
using SimpleJSON;
using TorroLor;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming
{
    /// <summary>
    /// The game: holds its state, ticks it every frame, recalculates what the effects change,
    /// and applies teleports and lucky wheel rewards.
    /// </summary>
    public class GamingManager : IGamingManager, IGamingManagerProvider, ITickable, IOfflineTickable, IEncodable
    {
        /// <summary>
        /// Seconds of travel a teleport covers in one frame.
        /// </summary>
        private const float teleportStepTime = 60f;

        public IGamingState State => state;

        public Journey Journey => state.Journey;

        public IObservable<Null> OnRecalculated => onRecalculated;

        public IObservable<TeleportData> OnTeleportShowStarted => onTeleportShowStarted;

        public IObservable<Null> OnTeleportEnded => onTeleportEnded;

        public bool TeleportIsActive { get; private set; }

        public bool TeleportWaiting { get; private set; }

        public bool TeleportIsShow { get; private set; }

        /// <param name="saveData">The JSON written by ToJSON in an earlier run, or null for a new game.</param>
        /// <param name="repository">The providers (the shop pays the rewards and the paywall).</param>
        public GamingManager(GameConfiguration configuration, JSONNode saveData, IProvidersRepository repository)
        {
            this.repository = repository;
            state = new GamingState(configuration, saveData, repository);
        }

        /// <summary>
        /// One frame of the game.
        /// </summary>
        public void Tick(float dt)
        {
            state.AddSessionTime(dt);
            state.EffectProcessor.Tick(dt);
            RecalculateIfInvalid();
            Journey.Tick(state.PaywallManager.Tick(dt, false));

            if (teleportRoutine != null && !teleportRoutine.MoveNext())
                teleportRoutine = null;
        }

        /// <summary>
        /// The time the player was away: the travel and the paywall under the effects (also those
        /// just loaded), then the effects' time.
        /// </summary>
        public void OfflineTick(float dt)
        {
            RecalculateIfInvalid();
            state.offlineStatistic.Process(dt);
            state.EffectProcessor.Tick(dt);
            RecalculateIfInvalid();
        }

        #region Teleport

        /// <summary>
        /// Starts the teleport show; from the next frame the teleport's travel is ticked in steps.
        /// </summary>
        public void ApplyTeleport(TeleportData teleportData, Block successCallback = null)
        {
            if (TeleportIsActive)
                return;

            TeleportIsActive = true;
            TeleportWaiting = true;
            TeleportIsShow = true;
            teleportRoutine = TeleportTick(teleportData, successCallback);
            onTeleportShowStarted.OnNext(teleportData);
        }

        public void SetTeleportEnded()
        {
            TeleportIsActive = false;
            TeleportWaiting = false;
            TeleportIsShow = false;
            teleportRoutine = null;
            onTeleportEnded.OnNext(null);
        }

        /// <summary>
        /// Travels the teleport's time, one step a frame (the paywall's session time stands
        /// still), then ends the teleport and calls back.
        /// </summary>
        public IEnumerator TeleportTick(TeleportData teleport, Block successCallback)
        {
            TeleportWaiting = false;
            float timeLeft = teleport.time;
            while (timeLeft > 0f)
            {
                float step = Math.Min(timeLeft, teleportStepTime);
                Journey.Tick(state.PaywallManager.Tick(step, true));
                timeLeft -= step;
                yield return null;
            }

            SetTeleportEnded();
            DelegateUtils.SafeInvoke(successCallback);
        }

        #endregion Teleport

        #region Lucky wheel

        public LuckyWheelReward CreateLuckyWheelReward(LuckyWheelReward.Base rewardBase)
        {
            return new LuckyWheelReward(rewardBase);
        }

        /// <summary>
        /// Gives the reward: currency to the wallet, a chest's gold (shown through onChestReward)
        /// or an effect.
        /// </summary>
        public void ApplyLuckyWheelReward(LuckyWheelReward reward, Action<IChest> onChestReward = null)
        {
            LuckyWheelReward.Base data = reward.baseData;
            switch (data.type)
            {
                case "soft":
                    repository.ShopingProvider.AddSoftCurrency(data.amount);
                    break;
                case "hard":
                    repository.ShopingProvider.AddHardCurrency(data.amount);
                    break;
                case "chest":
                    Chest chest = Journey.ChestsProcessor.CreateChest(data.amount);
                    repository.ShopingProvider.AddSoftCurrency(chest.gold);
                    onChestReward?.Invoke(chest);
                    break;
                case "effect":
                    state.EffectProcessor.CreateEffect(data.effect, (float)data.amount, data.time,
                        NotificationSpace.Tray | NotificationSpace.InGame);
                    break;
            }
        }

        #endregion Lucky wheel

        public void OnPostInstallReported()
        {
            state.PostInstallReported = true;
        }

        JSONNode IEncodable.ToJSON()
        {
            return ((IEncodable)state).ToJSON();
        }

        /// <summary>
        /// Removes ended effects, resets what the effects change, applies the effects and
        /// announces the new values.
        /// </summary>
        private void RecalculateIfInvalid()
        {
            EffectProcessor effects = state.EffectProcessor;
            if (effects.IsEffectsValid)
                return;

            effects.ValidateEffects();

            Bathyscaphe bathyscaphe = state.BathyscapheModule.Bathyscaphe;
            PaywallProcessor paywall = state.PaywallManager.CurrentPaywall;
            bathyscaphe.PrepareForRecalculate();
            state.BathyscapheModule.ResourceStorage.PrepareForRecalculate();
            Journey.ChestsProcessor.PrepareForRecalculate();
            paywall.PrepareForRecalculate();

            effects.ApplyTo(this);

            bathyscaphe.ApplyParameters();
            state.BathyscapheModule.ResourceStorage.ApplyParameters();
            Journey.ChestsProcessor.ApplyParameters();
            paywall.ApplyParameters();

            onRecalculated.OnNext(null);
        }

        private readonly GamingState state;
        private readonly IProvidersRepository repository;
        private IEnumerator teleportRoutine;
        private readonly Subject<Null> onRecalculated = new Subject<Null>();
        private readonly Subject<TeleportData> onTeleportShowStarted = new Subject<TeleportData>();
        private readonly Subject<Null> onTeleportEnded = new Subject<Null>();
    }
}
