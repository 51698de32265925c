/*
 * Shows a floating UI dot for the effect with the least time left in the base controller's
 * effects, or hides it when there is none. PrepareView picks that effect and calls Show or Hide.
 * Show reads the actual power and compares it with the summed power of active ad artifacts. When
 * the two match it shows only a small point; otherwise it scales the root, white circle, glows and
 * point by power. Update drives the sliders as a countdown and eases the dot toward the target
 * transform. Start deactivates the object, so nothing is visible until Show activates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrasaRa.Bathyscapher.Model.Gaming;
using DrasaRa.Bathyscapher.Model.Gaming.Artifacts;
using DrasaRa.Bathyscapher.Model.Gaming.Effects;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace DrasaRa.Bathyscapher.Presentation.Game.Bathyscaphes.Effects
{
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class EffectDotController : EffectBaseController
    {
        /// <summary>
        /// minScale and maxScale bound the root scale. maxPower is both the cap on power and the
        /// power at which every part reaches maxScale.
        /// </summary>
        [SerializeField] private float minScale = 0.5f;
        [SerializeField] private float maxScale = 1f;
        [SerializeField] private float maxPower = 16f;
        [SerializeField] private Slider[] sliders;

        [SerializeField] private GameObject root;
        [SerializeField] private GameObject point;
        [SerializeField] private GameObject smallPoint;
        [SerializeField] private GameObject whiteCircle;
        [SerializeField] private List<GameObject> glows;
        
        /// <summary>
        /// Format for factorText; a power of 3 shows as "x3".
        /// </summary>
        [SerializeField] private string factorTextFormat = "x{0}";
        [SerializeField] private Text factorText;
        [SerializeField] private Text text;

        [SerializeField] private Transform position;
        
        private CanvasGroup canvas;

        private ArtifactProcessor artifactProcessor;

        [SerializeField] private float minScaleWhiteCircle = 0.7f;
        [SerializeField] private float minScaleGlowCenterCircle = 0.7f;
        [SerializeField] private float minScalePoint = 0.97f;

        /// <summary>
        /// Lerp speed per second. Start and Show re-roll it between 1 and 5.1, so separate dots
        /// follow their targets at different speeds.
        /// </summary>
        private float speedChangePosition  = 1.5f;

        [Inject]
        private void Inject(IGamingManager gamingManager)
        {
            // Show sums the ad artifacts' power from this processor.
            artifactProcessor = gamingManager.State.ArtifactProcessor;
        }

        protected override void Start()
        {
            canvas = GetComponent<CanvasGroup>();
            canvas.alpha = 0;
            gameObject.SetActive(false);
            // Vector3.forward is (0,0,1), so the small point starts collapsed in width and height.
            smallPoint.transform.localScale = Vector3.forward;
            speedChangePosition = 1f + UnityEngine.Random.Range(0f, 4.1f);
            base.Start();
        }

        private void Update()
        {
            if (selectedEffect == null)
            {
                return;
            }
            for (int i = 0; i < sliders.Length; i++)
            {
                // The slider range is 0..startTime, set in Show, so the bar empties as TimeLeft
                // runs down.
                sliders[i].value = selectedEffect.condition.TimeLeft;
            }
            // t = speed * deltaTime gives an eased follow; at speed 2 and 60 fps the dot covers
            // about 3.3% of the remaining distance each frame.
            transform.position = Vector3.Lerp(transform.position, position.position, speedChangePosition * Time.deltaTime);
        }

        /// <summary>
        /// Effect chosen by PrepareView; while it is null, Update does nothing.
        /// </summary>
        Effect selectedEffect;
        protected override void PrepareView()
        {
            Effect closestEffect = null;
            foreach (Effect effect in effects)
            {
                // The strict comparison keeps the earlier effect on ties. An empty effects
                // collection leaves the result null, which leads to Hide.
                if (closestEffect == null || closestEffect.condition.TimeLeft > effect.condition.TimeLeft)
                {
                    closestEffect = effect;
                }
            }

            selectedEffect = closestEffect;
            if (selectedEffect != null)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        protected void Show()
        {
            var value = GetActualPower();
            float adValue = 0;
            foreach (var artifact in artifactProcessor.ActiveArtifacts)
            {
                if (!artifact.baseData.isForAds)
                {
                    continue;
                }

                adValue += artifact.baseData.power;
            }
            
            factorText.text = string.Format(factorTextFormat, value);
            // True when the actual power approximately equals the power from ad artifacts, for
            // example a power of 2 that comes entirely from one ad artifact of power 2.
            var onlyAds = Mathf.Approximately(value, adValue);
            // The cap is applied after the text is set, so power 20 still shows "x20" while the
            // scales saturate as if it were 16.
            value = Mathf.Min(value, maxPower);
            
            // Every part lerps from its own minimum to maxScale. With value 8 the ratio is 0.5,
            // giving root 0.75, white circle 0.85 and point 0.985 with the defaults.
            var rootScale = Mathf.Lerp(minScale, maxScale, value / maxPower);
            var whiteCircleScale = minScaleWhiteCircle + (maxScale - minScaleWhiteCircle) * (value/ maxPower);
            var glowCenterCircleScale = minScaleGlowCenterCircle + (maxScale - minScaleGlowCenterCircle) * (value/ maxPower);
            var pointScale = minScalePoint + (maxScale - minScalePoint) * (value/ maxPower);
            Vector3 scaleRoot = new Vector3(rootScale,rootScale, 1);
            Vector3 scaleWhiteCircle = new Vector3(whiteCircleScale,whiteCircleScale, 1);
            Vector3 scaleGlowCenterCircle = new Vector3(glowCenterCircleScale,glowCenterCircleScale, 1);
            Vector3 scalePoint = new Vector3(pointScale, pointScale, 1);

            if (!gameObject.activeSelf)
            {
                // The dot snaps to the target on first show instead of gliding in from a stale
                // position.
                transform.position = position.position;
            }
            
            gameObject.SetActive(true);
            
            LeanTween.cancel(root);
            // This cancels tweens registered on this object, including Hide's delayed
            // deactivation, so a Show right after Hide is not switched off 0.2 s later.
            LeanTween.cancel(gameObject);
            LeanTween.alphaCanvas(canvas, 1.0f, 0.2f);


            if (onlyAds)
            {
                // The ad-only look collapses the root, text and point and grows the small point.
                // It returns before the slider range and the speed are set.
                LeanTween.scale(root, Vector3.forward, 0.2f);
                LeanTween.scale(text.gameObject, Vector3.forward, 0.2f);
                LeanTween.scale(point, Vector3.forward, 0.2f);
                LeanTween.scale(smallPoint, Vector3.one, 0.2f);
                // Update is called directly so the sliders and position refresh in the same frame.
                Update();
                return;
            }
            
            LeanTween.scale(smallPoint, Vector3.forward, 0.2f);
            LeanTween.scale(root, scaleRoot, 0.2f).setEaseInOutQuad();
            LeanTween.scale(whiteCircle, scaleWhiteCircle, 0.2f).setEaseInOutQuad();
            foreach (var glow in glows)
            {
                LeanTween.scale(glow, scaleGlowCenterCircle, 0.2f).setEaseInOutQuad();
            }
            LeanTween.scale(point, scalePoint, 0.2f).setEaseInOutQuad();

            for (int i = 0; i < sliders.Length; i++)
            {
                sliders[i].minValue = 0;
                sliders[i].maxValue = selectedEffect.condition.startTime;
            }
            speedChangePosition  = 1f + UnityEngine.Random.Range(0f, 4.1f);
            Update();
        }

        protected void Hide()
        {
            // Hide fades and shrinks over 0.2 s, then deactivates. The delayed call is tied to
            // gameObject, so a later Show can cancel it.
            LeanTween.cancel(gameObject);
            LeanTween.alphaCanvas(canvas, 0.0f, 0.2f);
            LeanTween.scale(root, Vector3.forward, 0.2f);
            LeanTween.delayedCall(gameObject, 0.2f, () => gameObject.SetActive(false));
        }
    }
}
