/*
 * Picks ShowInGame bathyscaphe speed effects from the bathyscaphe effect module, so
 * SpineEffectController plays the Spine tracks at their power.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using Spine;
using UnityEngine;


namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes.Effects
{ 
    public class EngineSpineEffectController : SpineEffectController
    { 
        protected override EffectModule GetModule(EffectProcessor processor)
        {
            return processor.BathyscapheEffects;
        }

        protected override bool IsValidEffect(Effect effect)
        {
            return effect != null && effect.ShowInGame && effect is BathyscapheSpeedEffect;
        }
    }
}
