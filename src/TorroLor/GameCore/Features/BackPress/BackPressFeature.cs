using System.Collections.Generic;

namespace TorroLor.GameCore.Features.BackPress
{
	/// <summary>
	/// Hands the back button to its listeners, the latest added first, until one consumes it.
	/// </summary>
	public class BackPressFeature
	{
		#region Fields

		private readonly List<IBackPressListener> listeners = new List<IBackPressListener>();

		#endregion

		#region Methods

		public void AddListener(IBackPressListener listener)
		{
			listeners.Remove(listener);
			listeners.Add(listener);
		}

		/// <summary>
		/// A listener that is not registered is ignored.
		/// </summary>
		public void RemoveListener(IBackPressListener listener)
		{
			listeners.Remove(listener);
		}

		/// <returns><c>true</c> when a listener consumed the back press.</returns>
		public bool BackPress()
		{
			var current = listeners.ToArray();
			for (int i = current.Length - 1; i >= 0; i--) {
				if (listeners.Contains(current[i]) && current[i].OnBackPress()) {
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
