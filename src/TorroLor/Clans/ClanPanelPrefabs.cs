/*
 * Holds the clan panel prefabs that ClansConfiguration carries in its Panels field.
 */
using TorroLor.Clans.Controller.Panels.Landing;
using TorroLor.Clans.Controller.Panels.PlayerRegister;

namespace TorroLor.Clans
{
	public class ClanPanelPrefabs
	{
		public LandingClanPanel Landing;
		public PlayerRegisterClanPanel PlayerRegister;
	}
}
