using SimpleJSON;

namespace TorroLor.Clans.Model.PlayerProfiles
{
	/// <summary>
	/// How another player shows in the clan: name, icon and country from the game server.
	/// </summary>
	internal class PlayerProfile
	{
		internal readonly string id;
		internal readonly string nickname;
		internal readonly Icon icon;
		internal readonly string country;

		internal PlayerProfile(JSONNode json)
		{
			id = json["id"];
			nickname = json["nickname"];
			icon = Icon.FromJson(json["icon"]);
			country = json["country"];
		}
	}
}
