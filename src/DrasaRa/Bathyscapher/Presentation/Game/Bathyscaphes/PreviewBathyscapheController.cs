/*
 * Preview of a bathyscaphe whose colorizer tint shows its status. nullColor is used when no
 * bathyscaphe is set. openedColor is used when it is the module's installed bathyscaphe or one in
 * OldBathyscaphes, and closedColor otherwise. SetBathyscaphe assigns the bathyscaphe and recolors
 * it. Load start and finish are routed to the loader. Init is empty, so this preview subscribes to
 * nothing and changes only through explicit calls.
 */
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Common;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes
{
    public sealed class PreviewBathyscapheController : BathyscapheController
    {
        [SerializeField] private BathyscapheLoader loader;
        
        [Header("Colors")]
        [SerializeField] private Color nullColor = ColorUtils.FromHex(0xFFFFFF00);
        [SerializeField] private Color openedColor = Color.white;
        [SerializeField] private Color closedColor = Color.black;
        [SerializeField] private BathyscapheColorizer colorizer;
        
        private BathyscapheModule module;
        
        public BathyscapheColorizer Colorizer => colorizer;
        public Color OpenedColor => openedColor;
        public RectTransform Root => root;

        [Inject]
        private void Inject(IGamingManager gaming)
        {
            module = gaming.State.BathyscapheModule;
        }

        public override void Init()
        {
            
        }

        /// <summary>
        /// Assigning triggers the base class handling for the new bathyscaphe, then the tint is
        /// recomputed.
        /// </summary>
        public void SetBathyscaphe(Model.Gaming.Bathyscaphe bathyscaphe)
        {
            Bathyscaphe = bathyscaphe;
            ResetColor();
        }

        public Color GetCurrentColor()
        {
            if (Bathyscaphe == null)
            {
                return nullColor;
            }
            // The installed bathyscaphe is checked before the old list; both give openedColor.
            if (module.Bathyscaphe == Bathyscaphe)
            {
                return openedColor;
            }

            if (module.OldBathyscaphes.Contains(Bathyscaphe))
            {
                return openedColor;
            }
            return closedColor;
        }
        
        public void ResetColor()
        {
            // The color is recomputed from the module's current state, so calling this after the
            // module changes brings the tint up to date.
            colorizer.Color = GetCurrentColor();
        }

        protected override void OnBathyscapheLoadStarted()
        {
            loader.StartLoading();
        }

        protected override void OnBathyscapheLoadFinished()
        {
            loader.EndLoading();
        }
    }
}
