/*
 * Wraps a double amount of currency. Doubles and PDouble convert into it implicitly, but getting
 * the raw double back needs an explicit cast. Sums, differences, scaling and comparisons all work
 * on the wrapped value, and each arithmetic operator returns a new amount.
 */
using System.Globalization;
using TorroLor;

namespace DrasaRa.Bathyscapher.Model
{
    /// <summary>
    /// An amount of soft or hard currency.
    /// </summary>
    public struct CurrencyAmount
    {
        private readonly double value;

        public CurrencyAmount(double value)
        {
            this.value = value;
        }

        public static implicit operator CurrencyAmount(double value) => new CurrencyAmount(value);

        public static implicit operator CurrencyAmount(PDouble value) => new CurrencyAmount((double)value);

        public static explicit operator double(CurrencyAmount amount) => amount.value;

        public static CurrencyAmount operator +(CurrencyAmount a, CurrencyAmount b) => new CurrencyAmount(a.value + b.value);

        public static CurrencyAmount operator -(CurrencyAmount a, CurrencyAmount b) => new CurrencyAmount(a.value - b.value);

        /// <summary>
        /// Scaling takes a plain double, so two amounts cannot be multiplied together; for example,
        /// 100 * 1.5 gives 150.
        /// </summary>
        public static CurrencyAmount operator *(CurrencyAmount a, double b) => new CurrencyAmount(a.value * b);

        public static bool operator >=(CurrencyAmount a, CurrencyAmount b) => a.value >= b.value;

        public static bool operator <=(CurrencyAmount a, CurrencyAmount b) => a.value <= b.value;

        public static bool operator >(CurrencyAmount a, CurrencyAmount b) => a.value > b.value;

        public static bool operator <(CurrencyAmount a, CurrencyAmount b) => a.value < b.value;

        /// <summary>
        /// Invariant culture keeps a dot as the decimal separator whatever the device locale, so
        /// 1.5 prints "1.5" rather than "1,5".
        /// </summary>
        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
    }
}
