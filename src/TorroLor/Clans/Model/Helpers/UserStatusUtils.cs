/*
 * Tells whether a user status means the user is in a clan.
 */
namespace TorroLor.Clans.Model.Helpers
{
	internal static class UserStatusUtils
	{
		internal static bool InClan(UserStatus status)
		{
			return status == UserStatus.InClan;
		}
	}
}
