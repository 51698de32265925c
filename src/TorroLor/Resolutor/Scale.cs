namespace TorroLor.Resolutor
{
	/// <summary>
	/// Each value equals its reduction factor, so x4 cast to int gives 4. Undefined is 0 and cannot
	/// serve as a divisor.
	/// </summary>
	public enum Scale
	{
		/// <summary>
		/// No selected scale, neccessary for autoselect.
		/// </summary>
		Undefined = 0,

		/// <summary>
		/// Graphics scale output is reduced by 2 times.
		/// </summary>
		x2 = 2,

		/// <summary>
		/// Graphics scale output is reduced by 3 times.
		/// </summary>
		x3 = 3,

		/// <summary>
		/// Graphics scale output is reduced by 4 times.
		/// Normal scale for mobile devices.
		/// </summary>
		x4 = 4,

		/// <summary>
		/// Graphics scale output is reduced by 5 times.
		/// </summary>
		x5 = 5
	}
}
