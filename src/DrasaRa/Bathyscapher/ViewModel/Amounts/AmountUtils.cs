using System.Globalization;
using DrasaRa.Bathyscapher.Model.Gaming.Storaging;

namespace DrasaRa.Bathyscapher.ViewModel.Amounts
{
    public static class AmountUtils
    {
        private static readonly string[] suffixes = { "", "K", "M", "B", "T" };

        /// <summary>
        /// Scales a value down by thousands while it is 1000 or more and gives the suffix, e.g.
        /// 12345 gives 12.345 and "K".
        /// </summary>
        public static double Shorten(double value, out string suffix)
        {
            int index = 0;
            while (value >= 1000 && index < suffixes.Length - 1)
            {
                value /= 1000;
                index++;
            }

            suffix = suffixes[index];
            return value;
        }

        /// <summary>
        /// Truncated: "12.3K"; otherwise the whole number in groups, "12 345".
        /// </summary>
        public static string ToPrettyString(ResourceAmount amount, bool truncate)
        {
            double value = (double)amount;
            if (!truncate)
            {
                return value.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', ' ');
            }

            string suffix;
            double shortened = Shorten(value, out suffix);
            return shortened.ToString("0.#", CultureInfo.InvariantCulture) + suffix;
        }
    }
}
