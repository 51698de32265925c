using SimpleJSON;

namespace TorroLor.Clans.Model
{
	/// <summary>
	/// What a player fills in to create or change a clan.
	/// </summary>
	internal class ClanEdit
	{
		internal string title;
		internal Icon icon;
		internal string country;
		internal bool isOpen;

		internal JSONNode ToJson()
		{
			var json = new JSONObject();
			json["title"] = title;
			json["icon"] = (icon ?? Icon.CreateDefaultIcon()).ToJson();
			json["country"] = country;
			json["open"] = isOpen;
			return json;
		}
	}
}
