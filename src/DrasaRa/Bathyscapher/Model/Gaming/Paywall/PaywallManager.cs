using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;
using SimpleJSON;
using UniRx;

namespace DrasaRa.Bathyscapher.Model.Gaming.Paywall
{
    /// <summary>
    /// Owns the paywall break: builds it from the configuration and the save, and enables its
    /// penalty when the session time is reached.
    /// </summary>
    public class PaywallManager
    {
        public PaywallProcessor CurrentPaywall { get; }

        public PaywallManager(GameConfiguration configuration, IProvidersRepository repository, Journey journey,
            JSONNode saveData)
        {
            var baseData = new PaywallProcessor.Base(configuration.Node["paywall"]);
            CurrentPaywall = new PaywallProcessor(journey, repository, baseData, saveData);
            CurrentPaywall.OnPaywallMustBeEnabled.Subscribe(_ => CurrentPaywall.Enable());
        }

        /// <returns>The part of dt the game may use: none while the penalty runs.</returns>
        public float Tick(float dt, bool isTeleportTick)
        {
            return CurrentPaywall.Tick(dt, isTeleportTick);
        }
    }
}
