/*
 * Adds a message label, a price label and a background tint to the UI Button; callers only write
 * values, and IsPositive chooses the tint.
 */
using System.Globalization;
using DrasaRa.Bathyscapher.Model;
using UnityEngine;
using UnityEngine.UI;

namespace DrasaRa.Bathyscapher.Views.Buttons
{
    /// <summary>
    /// A purchase button showing a price and a message, tinted by whether the player can pay.
    /// </summary>
    public class CurrencyButton : Button
    {
        [SerializeField]
        private Text messageText;
        [SerializeField]
        private Text amountText;
        [SerializeField]
        private Graphic background;
        [SerializeField]
        private Color positiveColor = Color.white;
        [SerializeField]
        private Color negativeColor = Color.red;

        private bool isPositive;

        public bool IsPositive
        {
            get { return isPositive; }
            set
            {
                isPositive = value;
                // The color is set on every assignment, even when the value does not change.
                background.color = value ? positiveColor : negativeColor;
            }
        }

        public string Message
        {
            set { messageText.text = value; }
        }

        public CurrencyAmount Amount
        {
            // Shows up to two decimals in the invariant culture: 12.5 shows as 12.5, 3.456 as 3.46
            // and 7 as 7.
            set { amountText.text = ((double)value).ToString("0.##", CultureInfo.InvariantCulture); }
        }
    }
}
