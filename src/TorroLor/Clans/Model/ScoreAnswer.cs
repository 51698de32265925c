using SimpleJSON;

namespace TorroLor.Clans.Model
{
	/// <summary>
	/// The server's answer to a score update: the clan's new total and the player's own score.
	/// </summary>
	internal class ScoreAnswer
	{
		internal readonly string playerId;
		internal readonly long playerScore;
		internal readonly long clanScore;

		internal ScoreAnswer(JSONNode json)
		{
			playerId = json["player_id"];
			playerScore = json["player_score"].AsLong;
			clanScore = json["clan_score"].AsLong;
		}
	}
}
