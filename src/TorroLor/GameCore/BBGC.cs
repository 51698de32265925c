using System.Collections.Generic;

namespace TorroLor.GameCore
{
	/// <summary>
	/// The game core: the SDK features that the game registers at start.
	/// </summary>
	public static class BBGC
	{
		public static class Features
		{
			#region Fields

			private static readonly List<object> features = new List<object>();

			#endregion

			#region Methods

			public static void Register(object feature)
			{
				features.Remove(feature);
				features.Add(feature);
			}

			/// <returns>The registered feature of the type, or null when it is absent.</returns>
			public static T GetFeature<T>() where T : class
			{
				for (int i = features.Count - 1; i >= 0; i--) {
					if (features[i] is T feature) {
						return feature;
					}
				}
				return null;
			}

			#endregion
		}
	}
}
