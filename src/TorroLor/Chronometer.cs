using System;

namespace TorroLor
{
	/// <summary>
	/// The shared game clock.
	/// </summary>
	public static class Chronometer
	{
		public static class TimeModule
		{
			#region Properties

			/// <summary>
			/// The actual time, in seconds since the Unix epoch.
			/// </summary>
			public static double ActualTime => (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;

			#endregion
		}
	}
}
