using SimpleJSON;

namespace TorroLor.Clans.Model
{
	/// <summary>
	/// A player's clan status; kicker, title and icon tell of the clan the player lost.
	/// </summary>
	internal class ClanUserAnswer
	{
		internal readonly UserStatus status;
		internal readonly ClanUser user;
		internal readonly string kickerId;
		internal readonly string clanTitle;
		internal readonly Icon clanIcon;

		internal ClanUserAnswer(JSONNode json)
		{
			status = (UserStatus)json["status"].AsInt;
			user = ClanUser.FromJson(json["user"]);
			kickerId = json["kicker_id"];
			clanTitle = json["clan_title"];
			clanIcon = Icon.FromJson(json["clan_icon"]);
		}
	}
}
