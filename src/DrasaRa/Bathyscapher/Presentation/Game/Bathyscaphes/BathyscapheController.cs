using System;
using System.Collections;
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
    /// <summary>
    /// Shows a vessel under root. Setting Bathyscaphe loads the vessel's view between
    /// OnBathyscapheLoadStarted and OnBathyscapheLoadFinished; the view gets one part per installed
    /// detail type.
    /// </summary>
    public abstract class BathyscapheController : MonoBehaviour, IDisposable
    {
        [SerializeField]
        protected RectTransform root;
        [SerializeField]
        private bool autoDetailInstall = true;
        [SerializeField]
        private bool installAnimated = true;

        private Bathyscaphe bathyscaphe;
        private RectTransform view;
        private Coroutine loading;
        private readonly Dictionary<DetailType, GameObject> detailViews = new Dictionary<DetailType, GameObject>();

        protected bool AutoDetailInstall => autoDetailInstall;

        protected bool InstallAnimated => installAnimated;

        protected bool Disposed { get; private set; }

        /// <summary>
        /// Setting another vessel drops the current view and loads the new one; null leaves the
        /// root empty.
        /// </summary>
        protected Bathyscaphe Bathyscaphe
        {
            get { return bathyscaphe; }
            set
            {
                if (bathyscaphe == value)
                {
                    return;
                }

                bathyscaphe = value;
                ClearView();

                if (bathyscaphe == null || Disposed)
                {
                    return;
                }

                OnBathyscapheLoadStarted();
                loading = StartCoroutine(Load(bathyscaphe));
            }
        }

        public abstract void Init();

        public virtual void Dispose()
        {
            Disposed = true;
            ClearView();
        }

        protected abstract void OnBathyscapheLoadStarted();

        protected abstract void OnBathyscapheLoadFinished();

        /// <summary>
        /// Shows the detail's part on the loaded view, growing it in when animated. Before the view
        /// is loaded nothing happens, since loading shows every installed detail.
        /// </summary>
        protected void UpdateForDetail(Detail detail, bool animated)
        {
            if (view == null || detail == null)
            {
                return;
            }

            GameObject part;
            if (!detailViews.TryGetValue(detail.Type, out part))
            {
                part = new GameObject(detail.Type.ToString(), typeof(RectTransform));
                part.transform.SetParent(view, false);
                detailViews[detail.Type] = part;
            }

            LeanTween.cancel(part);
            if (animated)
            {
                part.transform.localScale = Vector3.forward;
                LeanTween.scale(part, Vector3.one, 0.3f).setEaseOutBack();
            }
            else
            {
                part.transform.localScale = Vector3.one;
            }
        }

        private void Start()
        {
            Init();
        }

        private void OnDestroy()
        {
            Dispose();
        }

        /// <summary>
        /// The view is built on the next frame, as an asset load finishes after the request.
        /// </summary>
        private IEnumerator Load(Bathyscaphe loaded)
        {
            yield return null;

            loading = null;
            view = new GameObject("Bathyscaphe", typeof(RectTransform)).GetComponent<RectTransform>();
            view.SetParent(root, false);

            foreach (Detail detail in loaded.InstalledDetails)
            {
                UpdateForDetail(detail, false);
            }

            OnBathyscapheLoadFinished();
        }

        private void ClearView()
        {
            if (loading != null)
            {
                StopCoroutine(loading);
                loading = null;
            }

            detailViews.Clear();
            if (view != null)
            {
                Destroy(view.gameObject);
                view = null;
            }
        }
    }
}
