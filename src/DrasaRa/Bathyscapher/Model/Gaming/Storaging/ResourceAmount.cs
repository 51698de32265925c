/*
 * Wraps a double so resource quantities cannot be mixed with other numbers unnoticed. Doubles
 * convert in implicitly, so literals and sums work directly. Getting the number back out needs an
 * explicit cast. Arithmetic and ordering act on the wrapped value and always return new instances.
 */
using System;
using System.Globalization;

namespace DrasaRa.Bathyscapher.Model.Gaming.Storaging
{
    /// <summary>
    /// An amount of a resource; fractional, since extraction runs per second.
    /// </summary>
    public struct ResourceAmount
    {
        /// <summary>
        /// Shared constants; the struct is immutable, so they cannot be changed through a
        /// reference.
        /// </summary>
        public static readonly ResourceAmount zero = new ResourceAmount(0);
        public static readonly ResourceAmount one = new ResourceAmount(1);

        private readonly double value;

        public ResourceAmount(double value)
        {
            this.value = value;
        }

        /// <summary>
        /// Rounds toward negative infinity, e.g. 3.7 gives 3 and -0.2 gives -1.
        /// </summary>
        public ResourceAmount Floor() => new ResourceAmount(Math.Floor(value));

        public static implicit operator ResourceAmount(double value) => new ResourceAmount(value);

        /// <summary>
        /// Narrowing to float can lose precision on large or finely fractional amounts.
        /// </summary>
        public static explicit operator float(ResourceAmount amount) => (float)amount.value;

        public static explicit operator double(ResourceAmount amount) => amount.value;

        public static ResourceAmount operator +(ResourceAmount a, ResourceAmount b) => new ResourceAmount(a.value + b.value);

        public static ResourceAmount operator -(ResourceAmount a, ResourceAmount b) => new ResourceAmount(a.value - b.value);

        public static ResourceAmount operator *(ResourceAmount a, ResourceAmount b) => new ResourceAmount(a.value * b.value);

        /// <summary>
        /// Follows double rules, so dividing by a zero amount yields infinity or NaN instead of
        /// throwing.
        /// </summary>
        public static ResourceAmount operator /(ResourceAmount a, ResourceAmount b) => new ResourceAmount(a.value / b.value);

        public static bool operator <=(ResourceAmount a, ResourceAmount b) => a.value <= b.value;

        public static bool operator >=(ResourceAmount a, ResourceAmount b) => a.value >= b.value;

        public static bool operator <(ResourceAmount a, ResourceAmount b) => a.value < b.value;

        public static bool operator >(ResourceAmount a, ResourceAmount b) => a.value > b.value;

        /// <summary>
        /// Invariant culture keeps the decimal separator a dot on every device locale.
        /// </summary>
        public override string ToString() => value.ToString(CultureInfo.InvariantCulture);
    }
}
