using System.Collections.Generic;
using SimpleJSON;

namespace TorroLor.Clans.Model
{
	/// <summary>
	/// One page of a clan top, with the player's own clan and its place (0 when it is not ranked).
	/// </summary>
	internal class TopResponse
	{
		internal readonly List<Clan> clans = new List<Clan>();
		internal readonly Clan ownClan;
		internal readonly int ownPlace;

		internal TopResponse(JSONNode json)
		{
			foreach (JSONNode clan in json["clans"].Children) {
				clans.Add(Clan.FromJson(clan));
			}
			ownClan = Clan.FromJson(json["own_clan"]);
			ownPlace = json["own_place"].AsInt;
		}
	}
}
