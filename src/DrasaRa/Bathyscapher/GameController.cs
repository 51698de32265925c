using DrasaRa.Bathyscapher.Model.Advertisement;
using DrasaRa.Bathyscapher.Model.Alerting;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Messaging;
using DrasaRa.Bathyscapher.Model.Saving;
using DrasaRa.Bathyscapher.Model.Shoping;
using DrasaRa.Bathyscapher.Model.Tutorial;
using DrasaRa.Common;
using SimpleJSON;
using TorroLor;

namespace DrasaRa.Bathyscapher
{
    /// <summary>
    /// The running game: the managers and the providers they reach one another through. It is
    /// its own save provider: ToJSON gives the whole save and the constructor reads it back.
    /// </summary>
    public class GameController : IProvidersRepository, ISaveProvider
    {
        public const string SavedAtKey = "saved_at";
        private const string PlayerKey = "player";
        private const string TutorialKey = "tutorial";
        private const string ShopKey = "shop";
        private const string GamingKey = "gaming";

        private readonly PlayerProvider playerProvider;

        public GameConfiguration GameConfiguration { get; }
        public IPlayerProvider PlayerProvider => playerProvider;
        public IGamingManagerProvider GamingManagerProvider => GamingManager;
        public IShopingProvider ShopingProvider => ShopingManager;
        public IAlertingProvider AlertingProvider => AlertingManager;
        public IAdvertisementProvider AdvertisementProvider { get; } = new AdvertisementManager();
        public ISaveProvider SaveProvider => this;
        public PropertiesManager PropertiesManager { get; } = new PropertiesManager();
        public TutorialManager TutorialManager { get; }

        public GamingManager GamingManager { get; }
        public ShopingManager ShopingManager { get; }
        public AlertingManager AlertingManager { get; } = new AlertingManager();
        public ShortMessagingManager ShortMessagingManager { get; } = new ShortMessagingManager();
        public GlobalDiscreteTimer DiscreteTimer { get; } = new GlobalDiscreteTimer();

        /// <param name="saveData">The JSON ToJSON wrote in an earlier run, or null on a first start.</param>
        public GameController(GameConfiguration configuration, JSONNode saveData)
        {
            saveData = saveData ?? new JSONObject();
            GameConfiguration = configuration;
            playerProvider = new PlayerProvider(saveData[PlayerKey]);
            TutorialManager = new TutorialManager(configuration.Node[TutorialKey], saveData[TutorialKey]);
            ShopingManager = new ShopingManager(configuration, saveData[ShopKey]);
            GamingManager = new GamingManager(configuration, saveData[GamingKey], this);
        }

        /// <summary>
        /// One frame of game time.
        /// </summary>
        public void Tick(float deltaTime)
        {
            GamingManager.Tick(deltaTime);
            DiscreteTimer.Tick(deltaTime);
            ShopingManager.State.SubscriptionModule.Tick();
            playerProvider.Player.Score = (long)GamingManager.Journey.Distance;
        }

        public JSONNode ToJSON()
        {
            var node = new JSONObject();
            node[SavedAtKey] = Chronometer.TimeModule.ActualTime;
            node[PlayerKey] = playerProvider.ToJSON();
            node[TutorialKey] = TutorialManager.State.ToJSON();
            node[ShopKey] = ((IEncodable)ShopingManager).ToJSON();
            node[GamingKey] = ((IEncodable)GamingManager).ToJSON();
            return node;
        }
    }
}
