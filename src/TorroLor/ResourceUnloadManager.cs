using UnityEngine;

namespace TorroLor
{
	/// <summary>
	/// Releases the assets closed or destroyed UI was holding; requests made while an unload runs
	/// are merged into it.
	/// </summary>
	public static class ResourceUnloadManager
	{
		#region Fields

		private static AsyncOperation unloading;

		#endregion

		#region Methods

		public static void RequestUnload()
		{
			if (unloading != null && !unloading.isDone) {
				return;
			}
			unloading = Resources.UnloadUnusedAssets();
		}

		#endregion
	}
}
