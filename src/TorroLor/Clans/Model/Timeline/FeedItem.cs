using SimpleJSON;

namespace TorroLor.Clans.Model.Timeline
{
	/// <summary>
	/// An entry of the clan timeline: a message or a membership event ("join", "leave", ...).
	/// </summary>
	internal class FeedItem
	{
		internal readonly long id;
		internal readonly string type;
		internal readonly string playerId;
		internal readonly string text;
		internal readonly long time;

		internal FeedItem(JSONNode json)
		{
			id = json["id"].AsLong;
			type = json["type"];
			playerId = json["player_id"];
			text = json["text"];
			time = json["time"].AsLong;
		}
	}
}
