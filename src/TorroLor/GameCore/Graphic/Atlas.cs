using System.Collections.Generic;
using UnityEngine;

namespace TorroLor.GameCore.Graphic
{
	/// <summary>
	/// Sprites of one atlas by name. A sprite the atlas has no art for is a blank placeholder with
	/// that name.
	/// </summary>
	public class Atlas
	{
		#region Fields

		private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		#endregion

		#region Properties

		public Sprite this[string spriteName]
		{
			get
			{
				Sprite sprite;
				if (!sprites.TryGetValue(spriteName, out sprite))
				{
					sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
					sprite.name = spriteName;
					sprites[spriteName] = sprite;
				}

				return sprite;
			}
		}

		#endregion
	}
}
