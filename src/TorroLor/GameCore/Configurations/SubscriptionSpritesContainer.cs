namespace TorroLor.GameCore.Configurations
{
	/// <summary>
	/// Sprites that mark subscribers, as a Unity asset would hold them; the clans settings only pass it on.
	/// </summary>
	public class SubscriptionSpritesContainer
	{
	}
}
