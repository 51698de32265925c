/*
 * Passes a CurrencyAmount to the animated counter as a double.
 */
using DrasaRa.Bathyscapher.Model;

namespace DrasaRa.Bathyscapher.Views.UI
{
    public class SmoothCurrencyCountText : SmoothCountText
    {
        public CurrencyAmount Value
        {
            set { SetValue((double)value); }
        }
    }
}
