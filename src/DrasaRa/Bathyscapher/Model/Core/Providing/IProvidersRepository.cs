/*
 * Single access point to configuration, the provider interfaces, and the properties and tutorial
 * managers, so dependent code reaches all of them through one object.
 */
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Core.Providing;
using DrasaRa.Bathyscapher.Model.Saving;
using DrasaRa.Bathyscapher.Model.Tutorial;

namespace DrasaRa.Bathyscapher.Model.Core.Providing
{
    public interface IProvidersRepository
    {
        GameConfiguration GameConfiguration { get; }

        IPlayerProvider PlayerProvider { get; }

        IGamingManagerProvider GamingManagerProvider { get; }
        IShopingProvider ShopingProvider { get; }
        IAlertingProvider AlertingProvider { get; }
        IAdvertisementProvider AdvertisementProvider { get; }
        ISaveProvider SaveProvider { get; }

        /// <summary>
        /// PropertiesManager and TutorialManager are exposed directly rather than through provider
        /// interfaces.
        /// </summary>
        PropertiesManager PropertiesManager { get; }
        TutorialManager TutorialManager { get; }
    }
}
