namespace TorroLor.Clans
{
	/// <summary>
	/// Where the clan server is, the secret requests are signed with, and the panel prefabs.
	/// </summary>
	public class ClansConfiguration
	{
		public string Server;
		public string Secret;
		public int ServerApiVersion = 1;
		public ClanPanelPrefabs Panels = new ClanPanelPrefabs();
	}
}
