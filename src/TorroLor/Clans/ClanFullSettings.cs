/*
 * Bundles everything the clan feature needs at startup: server configuration, per-action costs,
 * and sprite packs for the UI. ClanCore takes the configuration and costs, and the controller
 * hands the whole bundle to each panel.
 */
using TorroLor.GameCore.Configurations;
using SimpleJSON;

namespace TorroLor.Clans {

	public class ClanFullSettings {
		internal readonly ClansConfiguration configuration;
		internal readonly ClanParams parameters;
		internal readonly SpritePack hardCurPack;
		internal readonly SpritePack scoreIconPack;
		internal readonly SubscriptionSpritesContainer subsSprites;

		public ClanFullSettings (ClansConfiguration configuration, ClanParams parameters, SpritePack hardPack,
			SpritePack scoreIconPack, SubscriptionSpritesContainer subsSprites) {

			this.configuration = configuration;
			this.parameters = parameters;
			this.hardCurPack = hardPack;
			this.scoreIconPack = scoreIconPack;
			this.subsSprites = subsSprites;
		}
	}

	/// <summary>
	/// Per-action costs, read once from JSON. They are checked with PrepareForSpendCurrency before
	/// a request and spent only after the server accepts it.
	/// </summary>
	public class ClanParams {
		internal readonly PDouble updatePlayerCost;
		internal readonly PDouble createClanCost;
		internal readonly PDouble updateClanCost;

		public ClanParams(JSONNode json) {
			this.updatePlayerCost = new PDouble(json["update_player_cost"].AsDouble);
			this.createClanCost = new PDouble(json["create_clan_cost"].AsDouble);
			this.updateClanCost = new PDouble(json["update_clan_cost"].AsDouble);
		}
	}
}
