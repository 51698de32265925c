using System.Collections.Generic;
using SimpleJSON;
using TorroLor.GameCore.Networking;
using TorroLor.GameServer;

namespace TorroLor.GameCore.Features.GameServer
{
	/// <summary>
	/// The game server's player profiles: registering and updating the local player and reading
	/// other players' profiles.
	/// </summary>
	public class GameServerFeature
	{
		#region Fields

		readonly string server;
		readonly string secret;

		#endregion

		#region Constructors

		public GameServerFeature(string server, string secret, LocalPlayer localPlayer)
		{
			this.server = server.TrimEnd('/');
			this.secret = secret;
			LocalPlayer = localPlayer;
		}

		#endregion

		#region Properties

		public LocalPlayer LocalPlayer { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Fails when the player is already registered.
		/// </summary>
		public void RegisterPlayer(string nickname, string iconJson, string country, Block onSuccess, FailBlock onFail)
		{
			SendProfile("players/register", nickname, iconJson, country, onSuccess, onFail);
		}

		/// <summary>
		/// Fails when the player is not registered.
		/// </summary>
		public void UpdatePlayer(string nickname, string iconJson, string country, Block onSuccess, FailBlock onFail)
		{
			SendProfile("players/update", nickname, iconJson, country, onSuccess, onFail);
		}

		/// <summary>
		/// Answers the profiles ("id", "nickname", "icon", "country") of the registered players among the ids.
		/// </summary>
		internal void GetProfiles(IEnumerable<string> ids, Block<JSONNode> onSuccess, FailBlock onFail)
		{
			var list = new JSONArray();
			foreach (var id in ids) {
				list.Add(id);
			}
			var body = new JSONObject();
			body["ids"] = list;
			JsonRequest.Post(server + "/players/profiles", secret, LocalPlayer.Id, body, (json) => {
				onSuccess.SafeInvoke(json["profiles"]);
			}, onFail);
		}

		void SendProfile(string path, string nickname, string iconJson, string country, Block onSuccess, FailBlock onFail)
		{
			var body = new JSONObject();
			body["player_id"] = LocalPlayer.Id;
			body["nickname"] = nickname;
			body["icon"] = iconJson;
			body["country"] = country;
			JsonRequest.Post(server + "/" + path, secret, LocalPlayer.Id, body, (json) => {
				LocalPlayer.Nickname = nickname;
				LocalPlayer.IconJson = iconJson;
				LocalPlayer.Country = country;
				onSuccess.SafeInvoke();
			}, onFail);
		}

		#endregion
	}
}
