using System.Collections.Generic;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.BackPress;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.UI.Screens
{
    /// <summary>
    /// A screen shown by ScreenSystem in one of its layers. Screens close themselves through
    /// ScreenSystem.CloseScreen(this), by Close or by the back key while shown.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Screen : MonoBehaviour, IBackPressListener
    {
        [SerializeField]
        private ScreenType type;
        [SerializeField]
        private bool isHeavyScreen;

        private RectTransform rectTransform;

        public ScreenType Type => type;

        public bool IsHeavyScreen => isHeavyScreen;

        public bool IsShowed { get; private set; }

        public QueueType QueueType { get; private set; }

        public RectTransform RectTransform => rectTransform ?? (rectTransform = GetComponent<RectTransform>());

        protected ScreenSystem ScreenSystem { get; private set; }

        /// <summary>
        /// The data the screen was last shown with; null when none was given.
        /// </summary>
        protected Dictionary<string, object> Data { get; private set; }

        public void PrepareForShowing(ScreenSystem system, QueueType queueType, Dictionary<string, object> data)
        {
            ScreenSystem = system;
            QueueType = queueType;
            Data = data;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            IsShowed = true;
            BBGC.Features.GetFeature<BackPressFeature>().AddListener(this);
        }

        /// <summary>
        /// What a close button inside the screen's prefab calls.
        /// </summary>
        public void Close()
        {
            ScreenSystem.CloseScreen(this);
        }

        /// <summary>
        /// Reports the finished hide to the system, which destroys a screen that has left its
        /// queue and keeps one that was only covered. With destroyAfterHide and no system the
        /// screen destroys itself.
        /// </summary>
        public void Hide(bool destroyAfterHide)
        {
            IsShowed = false;
            gameObject.SetActive(false);
            BBGC.Features.GetFeature<BackPressFeature>().RemoveListener(this);

            if (ScreenSystem != null)
            {
                ScreenSystem.ScreenHided(this);
            }
            else if (destroyAfterHide)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// A screen covered by a higher layer leaves the key to that layer's screens.
        /// </summary>
        bool IBackPressListener.OnBackPress()
        {
            if (ScreenSystem.HasScreenInHigherQueues(QueueType))
            {
                return false;
            }

            Close();
            return true;
        }
    }
}
