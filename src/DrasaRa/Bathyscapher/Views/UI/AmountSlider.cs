using UnityEngine;
using UnityEngine.UI;

namespace DrasaRa.Bathyscapher.Views.UI
{
    /// <summary>
    /// A fill bar that moves to currentFill: at once, with a short tween, or, in empty mode, by
    /// steps down.
    /// </summary>
    public class AmountSlider : MonoBehaviour
    {
        [SerializeField]
        private Slider slider;
        [SerializeField]
        private float animationTime = 0.3f;

        [HideInInspector]
        public float currentFill;

        private bool emptyMode;
        private float emptyStep;
        private float emptyPeriod;

        public void UpdateValues(bool immediately)
        {
            LeanTween.cancel(gameObject);

            if (emptyMode && currentFill < slider.value)
            {
                emptyMode = false;
                StepDown();
            }
            else if (immediately)
            {
                slider.value = currentFill;
            }
            else
            {
                LeanTween.value(gameObject, value => slider.value = value, slider.value, currentFill, animationTime);
            }
        }

        /// <summary>
        /// The next decrease drains the bar by step every period, e.g. after a sale.
        /// </summary>
        public void SetEmptySliderMode(float step, float period)
        {
            emptyMode = true;
            emptyStep = step;
            emptyPeriod = period;
        }

        private void StepDown()
        {
            slider.value = Mathf.Max(currentFill, slider.value - emptyStep);

            if (slider.value > currentFill)
            {
                LeanTween.delayedCall(gameObject, emptyPeriod, StepDown);
            }
        }
    }
}
