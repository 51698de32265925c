using UnityEngine;

namespace TorroLor
{
	/// <summary>
	/// Releases the assets that closed or destroyed UI may have been holding.
	/// </summary>
	public static class ResourceUnloadManager
	{
		#region Methods

		public static void RequestUnload()
		{
			Resources.UnloadUnusedAssets();
		}

		#endregion
	}
}
