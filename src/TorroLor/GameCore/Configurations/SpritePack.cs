namespace TorroLor.GameCore.Configurations
{
	/// <summary>
	/// Sprites of one kind (a currency, the score), as a Unity asset would hold them; the clans settings only pass it on.
	/// </summary>
	public class SpritePack
	{
	}
}
