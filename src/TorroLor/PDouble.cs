/*
 * Wraps a double in a read-only struct; both conversions need an explicit cast, so a plain double
 * is never taken in or given out unnoticed.
 */
namespace TorroLor
{
	public struct PDouble
	{
		#region Fields

		private readonly double value;

		#endregion

		#region Constructors

		public PDouble(double value)
		{
			this.value = value;
		}

		#endregion

		#region Methods

		public static explicit operator double(PDouble pDouble)
		{
			return pDouble.value;
		}

		public static explicit operator PDouble(double value)
		{
			return new PDouble(value);
		}

		#endregion
	}
}
