/*
 * Models one clan: its descriptive fields, its members and a cached count of pending join
 * requests, loaded from and saved to JSON. Every change to the member list recalculates the count,
 * and the count raises OnJoinRequestsCountChanged only when the number changes, so State can pass
 * the event on. UpdateScore applies a server score answer to the clan and to the listed player.
 */
using System.Collections.Generic;
using SimpleJSON;

namespace TorroLor.Clans.Model
{
	internal class Clan
	{
		#region Fields

		/// <summary>
		/// Outside code sees the members read-only through Users and changes them only through
		/// AddClanUser and RemoveUser, which keep the count current.
		/// </summary>
		readonly List<ClanUser> users = new List<ClanUser>();

		#endregion

		#region Constructors

		internal Clan(string clanId)
		{
			Id = clanId;
		}

		#endregion

		#region Properties

		internal string Id { get; private set; }
		internal string Title { get; private set; }
		internal Icon Icon { get; private set; }
		internal string Country { get; private set; }
		internal bool IsOpen { get; private set; }
		internal long Score { get; private set; }
		internal IReadOnlyList<ClanUser> Users => users;
		internal int JoinRequestsCount { get; private set; }

		#endregion

		#region Events

		/// <summary>
		/// Raised when RecalculateJoinRequests finds another count.
		/// </summary>
		internal event Block OnJoinRequestsCountChanged;

		#endregion

		#region Methods

		internal static Clan FromJson(JSONNode json)
		{
			if (json == null) {
				return null;
			}
			// The id goes through the constructor, the other fields come from the node, and the
			// icon is parsed by Icon.FromJson.
			var clan = new Clan(json["id"]) {
				Title = json["title"],
				Icon = Icon.FromJson(json["icon"]),
				Country = json["country"],
				IsOpen = json["open"].AsBool,
				Score = json["score"].AsLong
			};
			foreach (JSONNode user in json["users"].Children) {
				clan.users.Add(ClanUser.FromJson(user));
			}
			// Needed because the loop adds users without AddClanUser; the clan is new, so no
			// handler is attached yet when the event fires.
			clan.RecalculateJoinRequests();
			return clan;
		}

		internal JSONNode ToJson()
		{
			var json = new JSONObject();
			json["id"] = Id;
			json["title"] = Title;
			// A clan without an icon writes a null icon value.
			json["icon"] = Icon?.ToJson();
			json["country"] = Country;
			json["open"] = IsOpen;
			json["score"] = Score;
			var list = new JSONArray();
			foreach (var user in users) {
				list.Add(user.ToJson());
			}
			json["users"] = list;
			return json;
		}

		internal ClanUser GetUser(string playerId)
		{
			return users.Find(user => user.Id == playerId);
		}

		/// <summary>
		/// Replaces the entry of the same player, so a reloaded user is not listed twice.
		/// </summary>
		internal void AddClanUser(ClanUser user)
		{
			if (user == null) {
				return;
			}
			// Removing first also recalculates the count, so replacing a pending user with another
			// pending entry raises the event twice: down on removal and back up on adding.
			RemoveUser(user.Id);
			users.Add(user);
			RecalculateJoinRequests();
		}

		internal void RemoveUser(string playerId)
		{
			// Removes every entry with that id; an unknown id changes nothing but the count is
			// still checked.
			users.RemoveAll(user => user.Id == playerId);
			RecalculateJoinRequests();
		}

		/// <summary>
		/// Join requests are the users still without a role.
		/// </summary>
		internal void RecalculateJoinRequests()
		{
			// Example: users with the roles None, None and a member role give a count of 2.
			int count = users.FindAll(user => user.Role == ClanRole.None).Count;
			if (count == JoinRequestsCount) {
				return;
			}
			JoinRequestsCount = count;
			OnJoinRequestsCountChanged?.Invoke();
		}

		internal void UpdateScore(ScoreAnswer answer)
		{
			// The clan score is always applied, but the player's score only if that player is in
			// the member list.
			Score = answer.clanScore;
			var user = GetUser(answer.playerId);
			if (user != null) {
				user.Score = answer.playerScore;
			}
		}

		#endregion
	}
}
