/*
 * Connects the messaging manager to the message panel once the app has initialized. After
 * OnInitializeComplete, it subscribes to the panel's open and close events and to the manager's
 * message stream, and forwards each non-null message to the panel. Opening registers this object
 * for back presses, and back presses cancel the message. Closing unregisters it and deletes the
 * current message in the manager. The object survives scene loads.
 */
using TorroLor.GameCore;
using TorroLor.GameCore.Features.BackPress;
using DrasaRa.Bathyscapher.Model.Messaging;
using I2.Loc;
using System;
using UniRx;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.UI.Notification
{
    public class ShortMessageMetaController : MonoBehaviour, IBackPressListener
    {
        [SerializeField]
        private ShortMessageController shortMessageController;

        private BackPressFeature backPressFeature;
        private ShortMessagingManager manager;
        private IDisposable subscription;

        void Awake()
        {
            // This needs an AppController in the scene at Awake.
            var controller = FindObjectOfType<AppController>();
            subscription = controller.OnInitializeComplete
                .Subscribe(AppInitialized);
            
            DontDestroyOnLoad(gameObject);
        }

        void OnDestroy()
        {
            RxUtils.SafeUnsubscribe(ref subscription);

            if (backPressFeature != null)
            {
                backPressFeature.RemoveListener(this);
            }
        }
        
        /// <summary>
        /// This returns true even when CancelMessage ignores the press because the panel is
        /// sliding.
        /// </summary>
        bool IBackPressListener.OnBackPress()
        {
            shortMessageController.CancelMessage();
            return true;
        }

        private void AppInitialized(AppController app)
        {
            backPressFeature = BBGC.Features.GetFeature<BackPressFeature>();
            // The initialization subscription is disposed and then replaced by the composite.
            // OnDestroy later disposes all three subscriptions through the same field.
            RxUtils.SafeUnsubscribe(ref subscription);

            manager = app.GameController.ShortMessagingManager;
            var subscriptions = new CompositeDisposable();

            shortMessageController.OnOpen
                .Subscribe(MessageOpen)
                .AddTo(subscriptions);
            
            shortMessageController.OnClose
                .Subscribe(MessageClose)
                .AddTo(subscriptions);
            
            manager.Message
                .Subscribe(NewMessageCome)
                .AddTo(subscriptions);
            
            this.subscription = subscriptions;
        }

        private void NewMessageCome(ShortMessage message)
        {
            // Null values from the manager's stream are ignored.
            if (message != null)
            {
                shortMessageController.ShowMessage(message);
            }
        }

        
        private void MessageOpen(ShortMessage message)
        {
            backPressFeature.AddListener(this);
        }
        
        private void MessageClose(ShortMessage message)
        {
            backPressFeature.RemoveListener(this);
            // This also runs for the immediate close ShowMessage raises while quests are
            // appearing.
            manager.DeleteCurrentMessage();
        }
    }
}
