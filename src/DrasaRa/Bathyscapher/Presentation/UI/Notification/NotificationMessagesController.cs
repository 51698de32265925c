/*
 * Turns game-model events into short on-screen messages queued on the messaging manager. Inject
 * reads the model objects once from the gaming state, and Awake subscribes to four of them: a new
 * resource, the start of a hard rockfall, a change in collected location flags, and artifact
 * activation. Each handler decides whether the event becomes a message, and some attach a click
 * action that opens the hold or map screen. Awake uses the fields set in Inject, so injection must
 * have run first. The subscriptions are tied to this component's lifetime through AddTo(this).
 */
using TorroLor;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Artifacts;
using DrasaRa.Bathyscapher.Model.Gaming.LocationFlags;
using DrasaRa.Bathyscapher.Model.Gaming.Rockfall;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using DrasaRa.Bathyscapher.Model.Gaming.Traveling;
using DrasaRa.Bathyscapher.Model.Messaging;
using DrasaRa.Bathyscapher.Model.Tutorial;
using DrasaRa.Bathyscapher.Presentation.UI.Screens;
using UniRx;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI.Notification
{
    public class NotificationMessagesController : MonoBehaviour
    {
        //Для нового ресурса
        
        private ShortMessagingManager shortMessagingManager;
        /// <summary>
        /// Like the fields below it, this is cached from gamingManager.State during injection, and
        /// Awake subscribes to these exact instances.
        /// </summary>
        private ResourceStorage resourceStorage;

        //Для буря
        private RockfallModule rockfallModule;

        private TutorialManager tutorialManager;
        
        //Для локаций
        private LocationFlagsProcessor locationFlagsProcessor;
        private ArtifactProcessor artifactProcessor;
        private ScreenSystem screenSystem;
        private IGamingManager gamingManager;
        private Journey journey;
        private OpeningOfScreensData openingOfScreensData;

        [Inject]
        void Inject(
            ShortMessagingManager messagingManager,
            IGamingManager gamingManager,
            ScreenSystem screenSystem,
            TutorialManager tutorialManager,
            GameConfiguration gameConfiguration
        )
        {
            shortMessagingManager = messagingManager;
            resourceStorage = gamingManager.State.BathyscapheModule.ResourceStorage;
            rockfallModule = gamingManager.State.Rockfall;
            this.screenSystem = screenSystem;
            this.tutorialManager = tutorialManager;
            locationFlagsProcessor = gamingManager.State.Journey.LocationFlagsProcessor;
            this.gamingManager = gamingManager;
            artifactProcessor = gamingManager.State.ArtifactProcessor;
            journey = gamingManager.State.Journey;
            // This is the location threshold that OnNewFlag compares against the current
            // meta-level location.
            openingOfScreensData = gameConfiguration.data.openingOfScreens;
        }

        void Awake()
        {
            // UniRx AddTo(this) disposes each subscription when this GameObject is destroyed, so
            // no handler runs after that.
            resourceStorage.OnNewResource
                .Subscribe(_ =>
                {
                    // The event payload is not used; only the fact that the event fired matters.
                    OnNewResource();
                })
                .AddTo(this);

            rockfallModule.OnStartHardRockfall
                .Subscribe(_ =>
                {
                    OnStartHardRockfall();
                })
                .AddTo(this);
            
            locationFlagsProcessor.OnCollectedFlagsChange
                .Subscribe(OnNewFlag)
                .AddTo(this);

            artifactProcessor.OnActivateArtifact
                .Subscribe(OnActivateArtifact)
                .AddTo(this);
        }
        
        
        private void OnNewResource()
        {
            // Until the basic tutorial is completed, the event is dropped, not deferred, so it
            // will not produce a message later.
            if (!tutorialManager.State.BasicTutorialCompleted)
            {
                return;
            }
            
            // Clicking this message opens the hold screen.
            shortMessagingManager.AddMessage(
                ShortMessageType.NewResource,
                () => { screenSystem.ShowHold(); }
            );
        }

        private void OnStartHardRockfall()
        {
            // Unlike the resource message, this one has no click action and does not depend on the
            // tutorial state.
            shortMessagingManager.AddMessage(ShortMessageType.Rockfall);
        }

        private void OnNewFlag(PInt totalCollectedFlags)
        {
            // A total of zero, and any change while a teleport is active, produce no message.
            if (totalCollectedFlags == 0 || gamingManager.TeleportIsActive)
            {
                return;
            }

            Block callback = ()=> { screenSystem.ShowMap(); };
            // The map action is kept only once the current location has reached mapLocation. For
            // example, with mapLocation 3 and LocationId 2, 3 > 2 and the callback becomes null.
            // With LocationId 3 it stays.
            if (openingOfScreensData.mapLocation > journey.LevelProcessor.MetaLevel.LocationId)
            {
                callback = null;
            }
            
            // The message is still queued when the callback is null; it just has no click action.
            shortMessagingManager.AddMessage(ShortMessageType.NewFlag, callback, null, true);
        }
        
        private void OnActivateArtifact(Artifact artifact)
        {
            // Only artifacts whose base data are marked isForAds produce a message; all others are
            // ignored.
            if (artifact.baseData.isForAds)
            {
                shortMessagingManager.AddMessage(ShortMessageType.AdsArtifact);
            }
        }
    }
}
