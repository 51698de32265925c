using DrasaRa.Bathyscapher.Audio;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Messaging;
using DrasaRa.Bathyscapher.Model.Shoping;
using DrasaRa.Bathyscapher.Model.Tutorial;
using DrasaRa.Bathyscapher.Presentation.Game;
using DrasaRa.Bathyscapher.Presentation.UI.DropItems;
using DrasaRa.Bathyscapher.Presentation.UI.Screens;
using DrasaRa.Bathyscapher.SceneLoading;
using DrasaRa.Bathyscapher.Views;
using DrasaRa.Common;
using DrasaRa.Common.CameraUtils;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher
{
    /// <summary>
    /// Binds what the scene's scripts inject: the game's managers from the AppController and the
    /// scene's own services, each one that the scene holds.
    /// </summary>
    public class GameInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            var app = FindObjectOfType<AppController>();
            var game = app.GameController;
            Container.Bind<AppController>().FromInstance(app);
            Container.Bind<GameConfiguration>().FromInstance(game.GameConfiguration);
            Container.Bind<IGamingManager>().FromInstance(game.GamingManager);
            Container.Bind<IShopingManager>().FromInstance(game.ShopingManager);
            Container.Bind<TutorialManager>().FromInstance(game.TutorialManager);
            Container.Bind<ShortMessagingManager>().FromInstance(game.ShortMessagingManager);
            Container.Bind<GlobalDiscreteTimer>().FromInstance(game.DiscreteTimer);
            Container.Bind<NotificationPointsMediator>().AsSingle();
            Container.Bind<SceneChanger>().AsSingle();

            var screenSystem = BindFound<ScreenSystem, ScreenSystem>();
            if (screenSystem != null)
            {
                game.AlertingManager.SetListener(screenSystem);
            }
            BindFound<SoundManager, SoundManager>();
            BindFound<SceneLoader, SceneLoader>();
            BindFound<DropItemSystem, DropItemSystem>();
            BindFound<ResourceIconContainer, ResourceIconContainer>();
            BindFound<IScreenHub, ScreenHub>();
            BindFound<IScreenData, ScreenData>();
        }

        /// <summary>
        /// Binds the scene's object of type T as TContract, when the scene holds one.
        /// </summary>
        private T BindFound<TContract, T>() where T : Object, TContract
        {
            var found = FindObjectOfType<T>();
            if (found != null)
            {
                Container.Bind<TContract>().FromInstance(found);
            }
            return found;
        }
    }
}
