/*
 * Narrows the effect dot to ShowInGame bathyscaphe extraction effects. All display logic comes
 * from EffectDotController.
 */
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes.Effects
{
    public sealed class ExtractEffectDotController : EffectDotController
    {
        protected override EffectModule GetModule(EffectProcessor processor)
        {
            return processor.BathyscapheEffects;
        }

        protected override bool IsValidEffect(Effect effect)
        {
            // Null, hidden or non-extraction effects are rejected.
            return effect != null && effect.ShowInGame && effect is BathyscapheExtractionEffect;
        }
    }
}
