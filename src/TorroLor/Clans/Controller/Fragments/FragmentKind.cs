/*
 * Kinds of clan screen fragments, from clan editing through to support.
 */
namespace TorroLor.Clans.Controller.Fragments
{
    internal enum FragmentKind
    {
        ClanEdit,
        Player,
        PlayerEdit,
        ClanInfo,
        ClanTop,
        ClanJoinRequests,
        Invites,
        Support,
    }
}
