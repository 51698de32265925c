using SimpleJSON;

namespace TorroLor.Clans.Model
{
	/// <summary>
	/// The newest timeline entry of the player's clan and how many entries the player has not read.
	/// </summary>
	internal class PlayerMainInfo
	{
		internal readonly long lastEntry;
		internal readonly long unread;

		internal PlayerMainInfo(JSONNode json)
		{
			lastEntry = json["last_entry"].AsLong;
			unread = json["unread"].AsLong;
		}
	}
}
