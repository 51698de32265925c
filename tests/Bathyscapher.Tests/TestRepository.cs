using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Saving;
using DrasaRa.Bathyscapher.Model.Shoping;
using DrasaRa.Bathyscapher.Model.Tutorial;
using SimpleJSON;
using TorroLor.Clans;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.Clans;

namespace Bathyscapher.Tests
{
    // The shop is the only provider the paywall and storage ask for.
    internal class TestRepository : IProvidersRepository
    {
        public TestRepository(IShopingProvider shop) => ShopingProvider = shop;

        /// <summary>
        /// A game over the shipped configuration and the save (null: a new game), with the clans feature the
        /// paywall reads every tick registered when absent.
        /// </summary>
        public static GamingManager NewGame(JSONNode save, out ShopingManager shop)
        {
            if (BBGC.Features.GetFeature<ClansFeature>() == null)
                BBGC.Features.Register(new ClansFeature(new ClanFullSettings(new ClansConfiguration { Server = "http://localhost" }, new ClanParams(JSON.Parse("{}")), null, null, null)));
            GameConfiguration configuration = GameConfiguration.Load();
            shop = new ShopingManager(configuration);
            return new GamingManager(configuration, save, new TestRepository(shop));
        }
        public IShopingProvider ShopingProvider { get; }
        public GameConfiguration GameConfiguration => null;
        public IPlayerProvider PlayerProvider => null;
        public IGamingManagerProvider GamingManagerProvider => null;
        public IAlertingProvider AlertingProvider => null;
        public IAdvertisementProvider AdvertisementProvider => null;
        public ISaveProvider SaveProvider => null;
        public PropertiesManager PropertiesManager => null;
        public TutorialManager TutorialManager => null;
    }
}
