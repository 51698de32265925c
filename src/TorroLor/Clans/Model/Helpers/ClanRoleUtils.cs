namespace TorroLor.Clans.Model.Helpers
{
	/// <summary>
	/// Each check admits its role and every role above it.
	/// </summary>
	internal static class ClanRoleUtils
	{
		internal static bool IsClanMember(this ClanRole role)
		{
			return role >= ClanRole.Member;
		}

		internal static bool IsModerator(this ClanRole role)
		{
			return role >= ClanRole.Moderator;
		}

		internal static bool IsAdministrator(this ClanRole role)
		{
			return role >= ClanRole.Administrator;
		}
	}
}
