/*
 * Fills the hold screen with one ResourceItem row per stored resource, keeps the rows across
 * openings and adds a row when the storage gains a resource. Each OnEnable recomputes the vessels
 * not owned and the details not installed from the configuration, and the rows read these through
 * Bathyscaphes and Details. Rows take craft marks from a shared pool and give them back. Rows are
 * built through the Zenject container, so Inject must run before the object is enabled.
 */
using System;
using System.Collections.Generic;
using DrasaRa.Bathyscapher.Model.Core.Configuration;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Details;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;
using TorroLor;
using UniRx;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.UI.Screens.Hold
{
    /// <summary>
    /// The hold list: one row per resource in the hold, sliding in by index when the list opens,
    /// and a pool of craft marks for the rows. The marks show what the vessels not owned yet and the
    /// details not installed yet need.
    /// </summary>
    public class HoldInfiniteAdapter : MonoBehaviour
    {
        [SerializeField]
        private ResourceItem itemPrefab;
        [SerializeField]
        private RectTransform content;
        [SerializeField]
        private MarkItem markPrefab;
        [SerializeField]
        private Color bathyscapheColor = Color.white;

        /// <summary>
        /// Rows are kept by position when the list closes and reused when it opens again, so this
        /// list only grows.
        /// </summary>
        private readonly List<ResourceItem> items = new List<ResourceItem>();
        /// <summary>
        /// Returned marks wait here, inactive and parented to this object, until TakeMark hands
        /// them out again.
        /// </summary>
        private readonly Stack<MarkItem> marksPool = new Stack<MarkItem>();

        private DiContainer container;
        private GameConfiguration configuration;
        private BathyscapheModule module;
        /// <summary>
        /// Exists only while the object is enabled; OnDisable drops it, so a closed list ignores
        /// new resources.
        /// </summary>
        private IDisposable newResourceSubscription;

        /// <summary>
        /// Nothing in the program selects a vessel or detail, so the selection stays empty and
        /// never changes.
        /// </summary>
        public IObservable<Null> OnSelectionUpdate { get; } = new Subject<Null>();

        public Detail SelectedDetail => null;

        public Model.Gaming.Bathyscaphe SelectedBathyscaphe => null;

        public Color BathyscapheColor => bathyscapheColor;

        public IEnumerable<Model.Gaming.Bathyscaphe> Bathyscaphes { get; private set; }

        public IEnumerable<Detail> Details { get; private set; }

        [Inject]
        private void Inject(DiContainer container, GameConfiguration configuration, IGamingManager gaming)
        {
            this.container = container;
            this.configuration = configuration;
            module = gaming.State.BathyscapheModule;
        }

        /// <summary>
        /// Rebuilds the rows for the hold's resources each time the list opens; while it is open a new
        /// resource gets its row.
        /// </summary>
        private void OnEnable()
        {
            // Recomputed on every opening, so vessels bought or details installed while the list
            // was closed drop out.
            Bathyscaphes = FindNotOwnedBathyscaphes();
            Details = FindNotInstalledDetails();

            int index = 0;
            foreach (Resource resource in module.ResourceStorage.Resources)
            {
                ShowRow(index, resource);
                index++;
            }

            // Rows left over from an earlier opening that had more resources get a null resource
            // instead of being destroyed.
            for (int i = index; i < items.Count; i++)
            {
                items[i].Resource = null;
            }

            // The new resource is placed at the last index of Resources, so the storage must
            // append it before raising the event; with four resources, the new one fills row 3.
            newResourceSubscription = module.ResourceStorage.OnNewResource
                .Subscribe(resource => ShowRow(module.ResourceStorage.Resources.Count - 1, resource));
        }

        private void OnDisable()
        {
            RxUtils.SafeUnsubscribe(ref newResourceSubscription);
        }

        private void ShowRow(int index, Resource resource)
        {
            // Creates one row when the index is past the end; a row made through the container
            // also gets its injections.
            if (items.Count <= index)
            {
                items.Add(container.InstantiatePrefabForComponent<ResourceItem>(itemPrefab, content));
            }

            ResourceItem item = items[index];
            // Set on every call because a row may be reused from an earlier opening.
            item.Adapter = this;
            item.Resource = resource;

            ResourceItemShowAnimator animator = item.GetComponent<ResourceItemShowAnimator>();
            if (animator != null)
            {
                // The row index and the height of the content are passed to the animator; a row
                // without an animator appears without animation.
                animator.currentIndex = index;
                animator.Animate(content.rect.height);
            }
        }

        public MarkItem TakeMark()
        {
            // Pooled marks are used first; a new mark is created without a parent, so the caller
            // must place it.
            MarkItem mark = marksPool.Count > 0 ? marksPool.Pop() : Instantiate(markPrefab);
            mark.gameObject.SetActive(true);
            return mark;
        }

        public void ReturnMark(MarkItem mark)
        {
            mark.gameObject.SetActive(false);
            // Passing false keeps the mark's local layout values when it moves under this object.
            mark.RectTransform.SetParent(transform, false);
            marksPool.Push(mark);
        }

        /// <summary>
        /// Rows that were cleared, with a null resource, are skipped.
        /// </summary>
        public void UpdateAllItemsAmount()
        {
            foreach (ResourceItem item in items)
            {
                if (item.Resource != null)
                {
                    item.UpdatePriceCountAndButtons();
                }
            }
        }

        /// <summary>
        /// Builds a new Bathyscaphe model for every configured vessel the module does not own,
        /// giving each one the detail configuration.
        /// </summary>
        private List<Model.Gaming.Bathyscaphe> FindNotOwnedBathyscaphes()
        {
            var result = new List<Model.Gaming.Bathyscaphe>();
            foreach (Model.Gaming.Bathyscaphe.Base baseData in configuration.data.bathyscaphes.Entities)
            {
                if (!module.Owns(baseData))
                {
                    result.Add(new Model.Gaming.Bathyscaphe(baseData, configuration.data.details));
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a new Detail model for every configured detail the module has not installed.
        /// </summary>
        private List<Detail> FindNotInstalledDetails()
        {
            var result = new List<Detail>();
            foreach (Detail.Base baseData in configuration.data.details.Entities)
            {
                if (!module.HasInstalled(baseData))
                {
                    result.Add(new Detail(baseData));
                }
            }

            return result;
        }
    }
}
