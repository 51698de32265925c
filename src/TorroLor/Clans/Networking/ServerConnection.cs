/*
 * Client for the clan server API. Each public method builds a JSON body, picks an endpoint path
 * and a parser, and passes them to Send, which posts through JsonRequest with the secret and the
 * player key. On success, Send first updates State's unread count if the answer has one, then
 * parses the answer and passes the result to onSuccess; failures go to onFail. PlayerKeyAcquired
 * supplies the key for the calls that follow, and State must be set before UpdateClan is used.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using TorroLor.Clans.Model;
using TorroLor.Clans.Model.Timeline;
using TorroLor.GameCore.Networking;

namespace TorroLor.Clans.Networking
{
	/// <summary>
	/// The clan server's client: one POST of JSON a call, to "{server}/v{apiVersion}/{path}".
	/// </summary>
	internal class ServerConnection
	{
		#region Fields

		/// <summary>
		/// Stored without trailing slashes, so the URL built in Send has one slash before the
		/// version.
		/// </summary>
		readonly string server;
		readonly string secret;
		readonly int apiVersion;
		/// <summary>
		/// Null until PlayerKeyAcquired is called, and requests sent before that pass null as the
		/// key.
		/// </summary>
		string playerKey;

		#endregion

		#region Constructors

		internal ServerConnection(string server, string secret, int apiVersion)
		{
			// Example: "srv/" becomes "srv", so version 2 and the path clans/get give
			// "srv/v2/clans/get".
			this.server = server?.TrimEnd('/');
			this.secret = secret;
			this.apiVersion = apiVersion;
		}

		#endregion

		#region Properties

		/// <summary>
		/// An answer carrying "unread" updates the unread message count at once.
		/// </summary>
		internal State State { private get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// The key goes with every later request; the server knows the player by it.
		/// </summary>
		internal void PlayerKeyAcquired(string playerKey)
		{
			this.playerKey = playerKey;
		}

		internal void GetClan(Clan clan, Block<Clan> onSuccess, FailBlock onFail)
		{
			// Only the id of the given clan is sent, and the answer becomes a new Clan object; the
			// given clan is not changed.
			Send("clans/get", Body("clan_id", clan.Id), Clan.FromJson, onSuccess, onFail);
		}

		internal void GetIncomingPlayers(string playerId, Clan clan, Block<ClanUser[]> onSuccess, FailBlock onFail)
		{
			// The answer's users array becomes an array of ClanUser.
			Send("clans/incoming", Body("player_id", playerId, "clan_id", clan.Id),
				json => List(json["users"], ClanUser.FromJson).ToArray(), onSuccess, onFail);
		}

		internal void JoinToClan(string playerId, string clanId, long score, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail)
		{
			var body = Body("player_id", playerId, "clan_id", clanId);
			// Numbers and booleans are added after Body, because Body takes only strings.
			body["score"] = score;
			SendOk("clans/join", body, onSuccess, onFail);
		}

		internal void LeaveClan(string playerId, string clanId, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail)
		{
			SendOk("clans/leave", Body("player_id", playerId, "clan_id", clanId), onSuccess, onFail);
		}

		internal void SwitchPushes(string playerId, bool enabled, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail)
		{
			var body = Body("player_id", playerId);
			body["enabled"] = enabled;
			SendOk("users/pushes", body, onSuccess, onFail);
		}

		internal void DeleteClan(string clanId, string playerId, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail)
		{
			SendOk("clans/delete", Body("player_id", playerId, "clan_id", clanId), onSuccess, onFail);
		}

		internal void GetWorldTop(string clanId, int page, Block<TopResponse> onSuccess, FailBlock onFail)
		{
			// The three tops share one endpoint and differ by kind; country is null for the world
			// and newbie tops.
			GetTop("world", clanId, null, page, onSuccess, onFail);
		}

		internal void GetLocalTop(string clanId, string country, int page, Block<TopResponse> onSuccess, FailBlock onFail)
		{
			GetTop("local", clanId, country, page, onSuccess, onFail);
		}

		internal void GetNewbiesTop(string clanId, int page, Block<TopResponse> onSuccess, FailBlock onFail)
		{
			GetTop("newbies", clanId, null, page, onSuccess, onFail);
		}

		internal void GetRecommendedClans(string playerId, string clanId, string country, long score, Block<TopResponse> onSuccess, FailBlock onFail)
		{
			var body = Body("player_id", playerId, "clan_id", clanId, "country", country);
			body["score"] = score;
			Send("clans/recommended", body, json => new TopResponse(json), onSuccess, onFail);
		}

		internal void SearchClan(ClanSearch search, long score, int page, Block<List<Clan>> onSuccess, FailBlock onFail)
		{
			// The title and country come from the search; score and page are added as numbers.
			var body = Body("title", search.title, "country", search.country);
			body["score"] = score;
			body["page"] = page;
			Send("clans/search", body, json => List(json["clans"], Clan.FromJson), onSuccess, onFail);
		}

		internal void UpdateScore(string playerId, string clanId, long score, Block<ScoreAnswer> onSuccess, FailBlock onFail)
		{
			var body = Body("player_id", playerId, "clan_id", clanId);
			body["score"] = score;
			// The answer becomes a ScoreAnswer, the type that Clan.UpdateScore applies.
			Send("clans/score", body, json => new ScoreAnswer(json), onSuccess, onFail);
		}

		internal void GetTimeline(string playerId, string clanId, int page, Block<List<FeedItem>> onSuccess, FailBlock onFail)
		{
			var body = Body("player_id", playerId, "clan_id", clanId);
			body["page"] = page;
			// Each entry of the answer's items array becomes a FeedItem, and page selects the part
			// of the feed.
			Send("feed/get", body, json => List(json["items"], item => new FeedItem(item)), onSuccess, onFail);
		}

		internal void SendMessage(string playerId, string message, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail)
		{
			// Unlike the other feed call, this sends no clan id.
			SendOk("feed/send", Body("player_id", playerId, "text", message), onSuccess, onFail);
		}

		internal void PromoteUser(string targetId, string playerId, string clanId, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail)
		{
			SendOk("members/promote", Body("target_id", targetId, "player_id", playerId, "clan_id", clanId), onSuccess, onFail);
		}

		internal void DemoteUser(string targetId, string playerId, string clanId, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail)
		{
			SendOk("members/demote", Body("target_id", targetId, "player_id", playerId, "clan_id", clanId), onSuccess, onFail);
		}

		internal void KickFromClan(string targetId, string playerId, string clanId, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail)
		{
			SendOk("members/kick", Body("target_id", targetId, "player_id", playerId, "clan_id", clanId), onSuccess, onFail);
		}

		internal void GetClanUser(string playerId, string targetId, Block<ClanUserAnswer> onSuccess, FailBlock onFail)
		{
			Send("users/get", Body("player_id", playerId, "target_id", targetId), json => new ClanUserAnswer(json), onSuccess, onFail);
		}

		internal void GetUserMainInfo(string playerId, bool withUnread, Block<PlayerMainInfo> onSuccess, FailBlock onFail)
		{
			var body = Body("player_id", playerId);
			body["with_unread"] = withUnread;
			Send("users/main", body, json => new PlayerMainInfo(json), onSuccess, onFail);
		}

		/// <summary>
		/// The creator is the player the key names.
		/// </summary>
		internal void CreateClan(ClanEdit edit, Block<Clan> onSuccess, FailBlock onFail)
		{
			Send("clans/create", edit.ToJson(), Clan.FromJson, onSuccess, onFail);
		}

		/// <summary>
		/// The changed clan takes the place of the state's clan.
		/// </summary>
		internal void UpdateClan(ClanEdit edit, Clan clan, Block<Clan> onSuccess, FailBlock onFail)
		{
			var body = edit.ToJson();
			body["clan_id"] = clan.Id;
			// The parse step also assigns State.Clan, so the state and its OnClanChanged event
			// change before onSuccess runs; if State is null this throws.
			Send("clans/update", body, json => State.Clan = Clan.FromJson(json), onSuccess, onFail);
		}

		void GetTop(string kind, string clanId, string country, int page, Block<TopResponse> onSuccess, FailBlock onFail)
		{
			var body = Body("kind", kind, "clan_id", clanId, "country", country);
			body["page"] = page;
			Send("tops/get", body, json => new TopResponse(json), onSuccess, onFail);
		}

		/// <summary>
		/// Used for endpoints whose answer is only an acknowledgment.
		/// </summary>
		void SendOk(string path, JSONNode body, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail)
		{
			Send(path, body, json => new NetworkSuccessAnswer(json), onSuccess, onFail);
		}

		void Send<T>(string path, JSONNode body, Func<JSONNode, T> parse, Block<T> onSuccess, FailBlock onFail)
		{
			// Example: server "srv", version 3 and the path users/main give "srv/v3/users/main".
			string url = server + "/v" + apiVersion + "/" + path;
			JsonRequest.Post(url, secret, playerKey, body, (json) => {
				// Any endpoint whose answer has the unread key updates the count, and this happens
				// before parsing, so the count is set even if parsing fails.
				if (State != null && json.HasKey("unread")) {
					State.UnreadedMessageCount = json["unread"].AsLong;
				}
				// The parsed value, not the raw answer, is what onSuccess receives.
				onSuccess.SafeInvoke(parse(json));
			}, onFail);
		}

		/// <summary>
		/// Takes alternating keys and values: Body("a", "1", "b", "2") gives {"a":"1","b":"2"}. The
		/// arguments must come in pairs, because an odd count throws IndexOutOfRangeException on
		/// the last key.
		/// </summary>
		static JSONNode Body(params string[] pairs)
		{
			var body = new JSONObject();
			for (int i = 0; i < pairs.Length; i += 2) {
				body[pairs[i]] = pairs[i + 1];
			}
			return body;
		}

		/// <summary>
		/// Turns each child of a JSON array into a list entry through parse and keeps their order.
		/// </summary>
		static List<T> List<T>(JSONNode array, Func<JSONNode, T> parse)
		{
			var list = new List<T>();
			foreach (JSONNode item in array.Children) {
				list.Add(parse(item));
			}
			return list;
		}

		#endregion
	}
}
