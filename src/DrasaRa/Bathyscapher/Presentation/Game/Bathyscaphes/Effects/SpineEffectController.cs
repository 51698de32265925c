/*
 * Sets the time scale of every Spine animation track on the attached SkeletonGraphic to the effect
 * power minus the advertising power. Until the skeleton and its animation state exist, PrepareView
 * keeps the component enabled so Update retries each frame. After one successful pass it disables
 * itself, which stops Update.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes.Effects
{
    [RequireComponent(typeof(SkeletonGraphic))]
    public abstract class SpineEffectController : EffectBaseController
    {
        private SkeletonGraphic skGraphic;

        private SkeletonGraphic SkGraphic => skGraphic ?? (skGraphic = GetComponent<SkeletonGraphic>());

        protected override void PrepareView()
        {
            if (SkGraphic == null || SkGraphic.AnimationState == null)
            {
                enabled = true;
                return;
            }
            
            enabled = false;
            // For example, power 3 with 1 from ads plays the tracks at 2x. Power equal to the ad
            // power gives 0, which freezes the animation.
            var power = GetPower() - GetAdvertisingPower();
            foreach (var track in SkGraphic.AnimationState.Tracks)
            {
                if (track == null)
                {
                    continue;
                }

                track.TimeScale = power;
            }
        }

        private void Update()
        {
            PrepareView();
        }
    }
}
