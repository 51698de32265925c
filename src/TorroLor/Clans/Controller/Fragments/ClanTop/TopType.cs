/*
 * Clan top list categories: local, world and recommendations.
 */
namespace TorroLor.Clans.Controller.Fragments.ClanTop
{
    internal enum TopType
    {
		Local,
		World,
		Recomendations
    }
}
