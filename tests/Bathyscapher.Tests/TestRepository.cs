using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Saving;
using DrasaRa.Bathyscapher.Model.Tutorial;

namespace Bathyscapher.Tests
{
    // The shop is the only provider the paywall and storage ask for.
    internal class TestRepository : IProvidersRepository
    {
        public TestRepository(IShopingProvider shop) => ShopingProvider = shop;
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
