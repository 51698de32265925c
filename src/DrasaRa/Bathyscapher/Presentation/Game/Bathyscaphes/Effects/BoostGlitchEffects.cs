/*
 * Runs a short glitch pulse on an AnalogGlitch component each time SetNewEffect is called for a
 * bathyscaphe speed effect that is flagged ShowWithShader. SetNewEffect first stops any pulse
 * already running and cancels tweens on this object. It then starts a coroutine that enables the
 * glitch, tweens its intensity up, holds it, tweens it back down and disables it. UpdateGlitch is
 * the tween callback that turns one intensity value into both shader parameters.
 */
using System.Collections;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using DrasaRa.Bathyscapher.Views.FX;
using UnityEngine;


namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes.Effects
{
    public class BoostGlitchEffects : EffectBaseController
    {
        /// <summary>
        /// Durations are in seconds for both the tweens and WaitForSeconds. With the defaults a
        /// pulse lasts 0.1 + 0.15 + 0.5 = 0.75 s.
        /// </summary>
        [SerializeField] private float increaseTime = 0.1f;
        [SerializeField] private float decreaseTime = 0.5f;
        [SerializeField] private float delay = 0.15f;
        [SerializeField] private float maxGlitch = 1;

        [SerializeField] 
        private AnalogGlitch analogGlitch;
        private Coroutine coroutine;

        protected override EffectModule GetModule(EffectProcessor processor)
        {
            return processor.BathyscapheEffects;
        }

        protected override bool IsValidEffect(Effect effect)
        {
            return effect != null && effect.ShowWithShader && effect is BathyscapheSpeedEffect;
        }

        protected override void SetNewEffect(float power)
        {
            if (gameObject == null)
            {
                return;
            }
            
            // Resetting first makes a pulse that arrives mid-animation restart from zero. Without
            // it the old coroutine and tween would go on writing the same glitch fields.
            StopAnimation();
            
            if (LeanTween.isTweening(gameObject))
            {
                LeanTween.cancel(gameObject);
            }
            
            coroutine = StartCoroutine(StartAnimation());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            StopAnimation();
            LeanTween.cancel(gameObject);
        }

        private IEnumerator StartAnimation()
        {
            analogGlitch.enabled = true;
            LeanTween.value(gameObject,UpdateGlitch , 0f, maxGlitch, increaseTime).setEaseOutCubic();
            // The wait matches the tween length, so the hold counted by delay starts at peak
            // intensity.
            yield return new WaitForSeconds(increaseTime);
            yield return new WaitForSeconds(delay);
            LeanTween.value(gameObject,UpdateGlitch , maxGlitch, 0f, decreaseTime).setEaseOutCirc();
            yield return new WaitForSeconds(decreaseTime);
            analogGlitch.enabled = false;
            
        }

        private void UpdateGlitch(float value)
        {
            // colorDrift is scaled to a fifth of the value, so at maxGlitch 1 it peaks at 0.2
            // while scanLineJitter peaks at 1.
            analogGlitch.colorDrift = value * 0.2f;
            analogGlitch.scanLineJitter = value;
        }
        
        private void StopAnimation()
        {
            // Parameters are zeroed before disabling, so a later enable does not start from
            // leftover values.
            UpdateGlitch(0);
            analogGlitch.enabled = false;
            if(coroutine != null)
                StopCoroutine(coroutine);
        }

        /// <summary>
        /// Nothing to prepare here; all visuals come from SetNewEffect.
        /// </summary>
        protected override void PrepareView()
        {
        }
    }
}
