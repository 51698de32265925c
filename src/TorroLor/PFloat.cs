/*
 * Wraps a float in a read-only struct that parses and prints with the invariant culture, so its
 * text reads the same on any locale.
 */
using System.Globalization;

namespace TorroLor
{
	public struct PFloat
	{
		#region Fields

		private readonly float value;

		#endregion

		#region Constructors

		public PFloat(float value)
		{
			this.value = value;
		}

		#endregion

		#region Properties

		public float Value => value;

		#endregion

		#region Methods

		public static bool TryParse(string text, out PFloat result)
		{
			// When parsing fails, float.TryParse leaves value at 0, so result still holds 0 while
			// false is returned.
			bool parsed = float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
			result = new PFloat(value);
			return parsed;
		}

		public static explicit operator PFloat(float value)
		{
			return new PFloat(value);
		}

		public override string ToString()
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		#endregion
	}
}
