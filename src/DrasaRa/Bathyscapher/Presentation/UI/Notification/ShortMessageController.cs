/*
 * Shows one short message at a time on a panel. The panel slides in from the right in steps, holds
 * for four seconds, then slides out to the left and deactivates. ShowMessage finds the
 * preconfigured entry with the same type in readyMessages, copies the prototype's onClick and
 * quantity into it, and fills in the title, text, icon and quantity. It then starts Show if the
 * panel is inactive. The showing and hiding flags guard the two slide phases, and the close button
 * works only between them. OnOpen fires when Show begins. OnClose fires from Hided with the
 * message that was displayed.
 */
using TorroLor;
using TorroLor.GameCore.Graphic;
using TorroLor.Resolutor;
using DrasaRa.Bathyscapher.Audio;
using DrasaRa.Bathyscapher.Model.Messaging;
using DrasaRa.Bathyscapher.Presentation.UI.Localization;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI.Notification
{
    public class ShortMessageController : MonoBehaviour
    {
        /// <summary>
        /// These are the templates, matched by type, and the first match wins. ShowMessage
        /// overwrites a matched entry's onClick and quantity, so an entry keeps the values of the
        /// last prototype of its type.
        /// </summary>
        [SerializeField] private List<ShortMessage> readyMessages = new List<ShortMessage>();

        [SerializeField]
        private Text title;
        [SerializeField]
        private Text messageText;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private GameObject quantity;
        [SerializeField]
        private Text quantityText;
        [SerializeField]
        private Image quantityIcon;
        
        private Atlas atlas;
        
        private AppController appController;
        private SoundManager soundManager;
        
        /// <summary>
        /// This holds the matched template entry, not the prototype passed in. Hided sets it back
        /// to null.
        /// </summary>
        private ShortMessage message;
        private IDisposable subscription;
        private RectTransform rectTransform;
        /// <summary>
        /// showing is true from the start of Show until the slide-in ends. hiding is set by Hide
        /// and reset only at the next Show.
        /// </summary>
        private bool showing;
        private bool hiding;

        [NotNull]
        private RectTransform RectTransform
        {
            get { return rectTransform ??  (rectTransform = GetComponent<RectTransform>()); }
        }

        public IObservable<ShortMessage> OnOpen
        {
            get { return onOpen; }
        }
        
        public IObservable<ShortMessage> OnClose
        {
            get { return onClose; }
        }

        [Inject]
        // ReSharper disable once UnusedMember.Local
        void Inject(AppController appController, SoundManager soundManager)
        {
            this.appController = appController;
            this.soundManager = soundManager;
        }

        /// <summary>
        /// The subjects are created at field initialization, so subscribers can attach before Awake
        /// runs.
        /// </summary>
        private Subject<ShortMessage> onOpen = new Subject<ShortMessage>();
        private Subject<ShortMessage> onClose = new Subject<ShortMessage>();
        
        void Awake()
        {
            // If ShowMessage ran before the first activation, atlas was still null and the sprites
            // were skipped. Show then activates the object, Awake runs with message already set,
            // and the sprites are assigned here.
            atlas = UICache.Instance.TakeAtlas("game");
            if (atlas != null && message != null)
            {
                icon.sprite = atlas[message.spriteName];

                if (!String.IsNullOrEmpty(message.quantity))
                {
                    quantityIcon.sprite = atlas[message.quantityIconSpriteName];
                }
            }

            closeButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    CancelMessage();
                })
                .AddTo(this);
        }

        void OnDestroy()
        {
            RxUtils.SafeUnsubscribe(ref subscription);
        }

        public void CancelMessage()
        {
            // The click is ignored while the panel slides in or out, so it only acts during the
            // hold.
            if (showing || hiding)
            {
                return;
            }
            
            // This cancels the rest of the Show sequence, including the hold delay and the
            // scheduled Hide, because both are bound to this gameObject.
            LeanTween.cancel(gameObject);
            showing = false;
            
            // The click action runs only when the message is cancelled (close button or back
            // press), not when it times out after the hold.
            message.onClick.SafeInvoke();
            Hide();
        }

        public void ShowMessage(ShortMessage messagePrototype)
        {
            // While quests are appearing, nothing is displayed. Hided is called at once, so
            // OnClose fires with whatever message currently holds.
            if (appController.GameController.TutorialManager.State.QuestsAppearOnProcess)
            {
                Hided();
                return;
            }

            ShortMessage recentMessage = null;
            
            for (int i = 0; i < readyMessages.Count; i++)
            {
                if (readyMessages[i].type == messagePrototype.type)
                {
                    recentMessage = readyMessages[i];
                    recentMessage.onClick = messagePrototype.onClick;
                    recentMessage.quantity = messagePrototype.quantity;
                    break;
                }
            }

            // An unknown type returns without showing anything and without raising OnClose.
            if (recentMessage == null)
            {
                return;
            }

            message = recentMessage;
            
            if (atlas != null)
            {
                icon.sprite = atlas[recentMessage.spriteName];
            }

            // The localized title is upper-cased with invariant culture rules.
            title.text = LocalizationUtils.Instance.GetString(recentMessage.titleKey).ToUpperInvariant();
            messageText.text = LocalizationUtils.Instance.GetString(recentMessage.textKey);
            
            if (!String.IsNullOrEmpty(recentMessage.quantity))
            {
                quantity.SetActive(true);
                quantityText.text = recentMessage.quantity;
                
                if (atlas != null)
                {
                    quantityIcon.sprite = atlas[recentMessage.quantityIconSpriteName];
                }
            }
            else
            {
                quantity.SetActive(false);
            }

            // If the panel is already active, only its content is replaced; the running animation
            // and its four-second timer carry on unchanged.
            if (!gameObject.activeSelf)
            {
                Show();
            }
        }
        
        private void Show()
        {
            if (showing)
            {
                return;
            }

            onOpen.OnNext(message);
            
            // The panel starts one full width to the right of its resting x of 0, so it begins off
            // screen.
            RectTransform.anchoredPosition = new Vector2(RectTransform.rect.width, RectTransform.anchoredPosition.y);
            gameObject.SetActive(true);

            LTSeq seq = LeanTween.sequence();
			
            hiding = false;
            showing = true;
            soundManager.Play(TypesOfSound.Morzianka);
            
            // Steps for a width of 400: x goes 400 to 340, 304, 252 and then 0. This takes 0.9 s
            // of movement plus three 0.1 s pauses, 1.2 s in all.
            seq.append(LeanTween.moveAnchoredX(RectTransform, RectTransform.rect.width * .85f, .2f).setEaseOutQuad());
            seq.append(0.1f);
            seq.append(LeanTween.moveAnchoredX(RectTransform, RectTransform.rect.width * .76f, .2f).setEaseOutQuad());
            seq.append(0.1f);
            seq.append(LeanTween.moveAnchoredX(RectTransform, RectTransform.rect.width * .63f, .2f).setEaseOutQuad());
            seq.append(0.1f);
            seq.append(LeanTween.moveAnchoredX(RectTransform, 0, .3f).setEaseOutQuad());
            // showing is cleared only once the panel rests at 0, which is when CancelMessage
            // starts to respond.
            seq.append(() => { showing = false; });
            seq.append(4f);
            // Hide is bound to gameObject, so LeanTween.cancel(gameObject) in CancelMessage
            // removes it.
            seq.append(gameObject, Hide);
        }

        private void Hide()
        {
            if (hiding)
            {
                return;
            }

            hiding = true;
            
            // The panel slides to minus one width, off the left edge, over 0.4 s, and then Hided
            // runs.
            LeanTween
                .moveAnchoredX(RectTransform, -RectTransform.rect.width, .4f)
                .setOnComplete(Hided)
                .setEaseOutQuad();
        }

        private void Hided()
        {
            gameObject.SetActive(false);
            // message is cleared before OnClose is raised, but subscribers still receive the
            // message that was shown.
            var openedMessage = message;
            message = null;
            onClose.OnNext(openedMessage);
        }
    }
}
