using System.Collections.Generic;
using TorroLor.GameCore.Graphic;

namespace TorroLor.Resolutor
{
	/// <summary>
	/// Keeps the UI atlases loaded; each is made on its first take.
	/// </summary>
	public class UICache
	{
		#region Fields

		private static UICache instance;

		private readonly Dictionary<string, Atlas> atlases = new Dictionary<string, Atlas>();

		#endregion

		#region Properties

		public static UICache Instance => instance ?? (instance = new UICache());

		#endregion

		#region Methods

		public Atlas TakeAtlas(string name)
		{
			Atlas atlas;
			if (!atlases.TryGetValue(name, out atlas))
			{
				atlas = new Atlas();
				atlases[name] = atlas;
			}

			return atlas;
		}

		#endregion
	}
}
