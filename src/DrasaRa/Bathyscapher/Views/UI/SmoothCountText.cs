using System;
using System.Globalization;
using DrasaRa.Bathyscapher.ViewModel.Amounts;
using UnityEngine;
using UnityEngine.UI;

namespace DrasaRa.Bathyscapher.Views.UI
{
    /// <summary>
    /// A number that counts to each new value over a short time. Format gets the value as {0} and,
    /// when truncated, the thousands suffix as {1}.
    /// </summary>
    public abstract class SmoothCountText : MonoBehaviour
    {
        [SerializeField]
        private Text text;
        [SerializeField]
        private float smoothTime = 0.3f;

        private bool hasValue;
        private double from;
        private double target;
        private double shown;
        private float elapsed;

        public bool Truncate { get; set; }

        public string Format { get; set; } = "{0}{1}";

        /// <summary>
        /// The first value is shown at once; later ones are counted to.
        /// </summary>
        protected void SetValue(double value)
        {
            if (!hasValue)
            {
                hasValue = true;
                shown = value;
            }

            from = shown;
            target = value;
            elapsed = 0f;
            Refresh();
        }

        private void Update()
        {
            if (shown == target)
            {
                return;
            }

            elapsed += Time.deltaTime;
            shown = elapsed >= smoothTime ? target : from + (target - from) * (elapsed / smoothTime);
            Refresh();
        }

        private void Refresh()
        {
            string suffix = string.Empty;
            double value = Truncate ? AmountUtils.Shorten(shown, out suffix) : shown;
            text.text = string.Format(CultureInfo.InvariantCulture, Format, value, suffix);
        }
    }
}
