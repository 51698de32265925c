/*
 * Picks ShowInGame bathyscaphe extraction effects, so SpineEffectController sets the Spine track
 * speed from their power.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using Spine;
using UnityEngine;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes.Effects
{
    public class HarvesterSpineEffectController : SpineEffectController
    {
        protected override EffectModule GetModule(EffectProcessor processor)
        {
            return processor.BathyscapheEffects;
        }

        protected override bool IsValidEffect(Effect effect)
        {
            return effect != null && effect.ShowInGame && effect is BathyscapheExtractionEffect;
        }
    }
}
