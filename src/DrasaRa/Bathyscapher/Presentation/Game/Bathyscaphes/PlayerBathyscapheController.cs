/*
 * Binds the player's bathyscaphe view to the model. Init subscribes to bathyscaphe installs, and
 * each installed bathyscaphe is assigned to the base Bathyscaphe property. When AutoDetailInstall
 * is set, newly installed details are forwarded to UpdateForDetail. The scene loader is held while
 * the bathyscaphe loads and released 0.2 s after loading finishes. Dispose runs once and releases
 * all three subscriptions.
 */
using System;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.SceneLoading;
using UniRx;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
    public class PlayerBathyscapheController : BathyscapheController
    {
        private BathyscapheModule bathyscapheModule;
        private SceneLoader sceneLoader;
        
        private bool initiated;
        private IDisposable moduleSubscription;
        private IDisposable bathyscapheSubscription;
        private IDisposable hideLoaderSubscription;

        [Inject]
        private void Inject(IGamingManager gaming, SceneLoader sceneLoader)
        {
            bathyscapheModule = gaming.State.BathyscapheModule;
            this.sceneLoader = sceneLoader;
        }

        public override void Init()
        {
            if (initiated)
                return;

            // The flag makes repeated Init calls harmless instead of adding duplicate install
            // subscriptions.
            initiated = true;
            moduleSubscription = bathyscapheModule.OnBathyscapheInstalled.Subscribe(OnBathyscapheInstalled);
        }

        public override void Dispose()
        {
            if(Disposed)
                return;
            
            base.Dispose();
            RxUtils.SafeUnsubscribe(ref moduleSubscription);
            RxUtils.SafeUnsubscribe(ref bathyscapheSubscription);
            RxUtils.SafeUnsubscribe(ref hideLoaderSubscription);
        }

        private void OnBathyscapheInstalled(Bathyscaphe bathyscaphe)
        {
            if (AutoDetailInstall)
            {
                // This runs before Bathyscaphe is assigned. It subscribes through
                // bathyscapheModule.Bathyscaphe rather than the argument.
                SubscribeToDetailInstallation();
            }
            Bathyscaphe = bathyscaphe;
        }

        private void SubscribeToDetailInstallation()
        {
            // Only the current bathyscaphe's detail stream stays observed; the previous one is
            // disposed first.
            RxUtils.SafeUnsubscribe(ref bathyscapheSubscription);
            bathyscapheSubscription =
                bathyscapheModule.Bathyscaphe.OnDetailInstalled.Subscribe(OnDetailInstalled);
        }

        private void OnDetailInstalled(Detail detail)
        {
            UpdateForDetail(detail, InstallAnimated);
        }

        protected override void OnBathyscapheLoadStarted()
        {
            // This object is the hold key, and the same key is used when the loader is released.
            sceneLoader.RequestHoldLoader(this);
        }

        protected override void OnBathyscapheLoadFinished()
        {
            // The delay is kept in a subscription, so Dispose cancels a release that is still
            // pending.
            hideLoaderSubscription = Observable.Timer(System.TimeSpan.FromSeconds(0.2))
                .Subscribe(_ => { sceneLoader.RequestHideLoader(this); });
        }
    }
}
