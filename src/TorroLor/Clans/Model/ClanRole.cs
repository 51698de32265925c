/*
 * Clan membership roles; None is the default value 0.
 */
namespace TorroLor.Clans.Model
{
    internal enum ClanRole
    {
        None,
        Member,
        Moderator,
        Administrator
    }
}
