using System.Collections.Generic;
using SimpleJSON;
using TorroLor.GameCore.Features.GameServer;
using TorroLor.GameServer;

namespace TorroLor.Clans.Model.PlayerProfiles
{
	/// <summary>
	/// Profiles of the players met during the session; each is fetched from the game server once.
	/// </summary>
	internal class PlayerProfileCache
	{
		#region Fields

		readonly GameServerFeature gameServer;
		readonly Dictionary<string, PlayerProfile> profiles = new Dictionary<string, PlayerProfile>();

		#endregion

		#region Constructors

		internal PlayerProfileCache(ClanCore core, GameServerFeature gameServer)
		{
			this.gameServer = gameServer;
		}

		#endregion

		#region Properties

		internal LocalPlayer LocalPlayer => gameServer.LocalPlayer;

		#endregion

		#region Methods

		/// <returns>The cached profile, or null when it was never loaded.</returns>
		internal PlayerProfile GetProfile(string playerId)
		{
			PlayerProfile profile;
			return playerId != null && profiles.TryGetValue(playerId, out profile) ? profile : null;
		}

		/// <summary>
		/// Asks only for the members not cached yet; with none missing it succeeds at once.
		/// </summary>
		internal void LoadPlayersForClanAsync(Clan clan, Block onSuccess, FailBlock onFail)
		{
			var missing = new List<string>();
			foreach (var user in clan.Users) {
				if (!profiles.ContainsKey(user.Id)) {
					missing.Add(user.Id);
				}
			}
			if (missing.Count == 0) {
				onSuccess.SafeInvoke();
				return;
			}

			gameServer.GetProfiles(missing, (json) => {
				foreach (JSONNode item in json.Children) {
					var profile = new PlayerProfile(item);
					profiles[profile.id] = profile;
				}
				onSuccess.SafeInvoke();
			}, onFail);
		}

		#endregion
	}
}
