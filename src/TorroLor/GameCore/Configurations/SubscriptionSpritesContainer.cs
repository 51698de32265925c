using UnityEngine;

namespace TorroLor.GameCore.Configurations
{
	/// <summary>
	/// Sprites that mark subscribers, as a Unity asset would hold them.
	/// </summary>
	public class SubscriptionSpritesContainer
	{
		public Sprite[] sprites;
	}
}
