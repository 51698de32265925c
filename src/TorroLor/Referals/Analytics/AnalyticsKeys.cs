/*
 * Analytics key for invited friends, stored as a Russian-language string.
 */
namespace TorroLor.Referals.Analytics
{
    internal static class AnalyticsKeys
    {
        internal const string invitedFriendsKey = "Приглашенные друзья";
    }
}
