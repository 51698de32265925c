using TorroLor.Clans;

namespace TorroLor.GameCore.Features.Clans
{
	/// <summary>
	/// The clans feature as registered with BBGC; the game connects itself through Core.
	/// </summary>
	public class ClansFeature
	{
		public ClansFeature(ClanFullSettings settings)
		{
			Core = ClanCore.Init(settings);
		}

		public ClanCore Core { get; private set; }
	}
}
