using UnityEngine;

namespace TorroLor.GameCore.Configurations
{
	/// <summary>
	/// Sprites of one kind (a currency, the score), as a Unity asset would hold them.
	/// </summary>
	public class SpritePack
	{
		public Sprite[] sprites;
	}
}
