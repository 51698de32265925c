/*
 * Accepts ShowInGame bathyscaphe extraction effects but adds no view logic of its own, since
 * PrepareView is empty. Any behaviour comes from the base controller.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes.Effects
{
    public class HarvesterSpeedEffectController : EffectBaseController
    {
        protected override EffectModule GetModule(EffectProcessor processor)
        {
            return processor.BathyscapheEffects;
        }

        protected override bool IsValidEffect(Effect effect)
        {
            return effect != null && effect.ShowInGame && effect is BathyscapheExtractionEffect;
        }

        protected override void PrepareView()
        {
        }
    }
}
