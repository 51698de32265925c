/*
 * Passes a ResourceAmount to the animated counter, converted to a double.
 */
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;

namespace DrasaRa.Bathyscapher.Views.UI
{
    public class SmoothResourceCountText : SmoothCountText
    {
        public ResourceAmount Value
        {
            set { SetValue((double)value); }
        }
    }
}
