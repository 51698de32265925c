/*
 * Client-side core of the clan feature: one shared State object is given to both the server
 * connection and the UI controller, and every request method here reads or updates it. Callers
 * first obtain the single instance through Init, load saved data with InitState, then attach the
 * game and analytics adapters with ConnectWithGame. Most operations check local State, ask the
 * game to prepare a currency spend where there is a cost, call the server through the connection,
 * and only on a successful answer spend the currency, update State, report analytics and invoke
 * the caller's callback. Initialization chains several requests: player status, then the clan and
 * its member profiles, then the main info.
 */
using SimpleJSON;
using System;
using UnityEngine;
using TorroLor.GameCore;
using TorroLor.GameCore.Features.CoreDefaults;
using TorroLor.GameCore.Features.CoreDefaults.Analytics;
using IAnalyticsAdapter = TorroLor.GameCore.Features.CoreDefaults.Analytics.IAnalyticsAdapter;
using TorroLor.GameCore.Features.Referals;
using TorroLor.Referals;
using TorroLor.GameCore.Features.GameServer;
using TorroLor.Clans.Model;
using TorroLor.Clans.Model.Timeline;
using System.Collections.Generic;
using TorroLor.Clans.Model.Helpers;
using TorroLor.Clans.Analytics;
using System.Linq;
using TorroLor.Clans.Controller;

namespace TorroLor.Clans {

	public class ClanCore {

		const string logTag = "ClanCore";

		/// <summary>
		/// Process-wide single instance, created on the first Init call.
		/// </summary>
		static ClanCore instance;

		//логические данные
		State state;
		//интерфейсы взаимодействующих сущностей
		ClansController controller;
		/// <summary>
		/// Built in the constructor from the configured server, secret and API version. It is given
		/// the same State instance as the controller, so server answers and UI read the same data.
		/// </summary>
		Networking.ServerConnection connection;

		ClanFullSettings settings;

		private ClanCore (ClanFullSettings settings) {
			this.state = new State();
			this.settings = settings;

			var configuration = settings.configuration;
			this.connection = new Networking.ServerConnection(configuration.Server, configuration.Secret, configuration.ServerApiVersion);
			this.controller = new ClansController(this, settings);

			// Both collaborators must share this one State object. If one of them held a separate
			// copy, UI and network would disagree about registration and clan membership.
			connection.State = state;
			controller.State = state;
		}

		public bool IsClansShowed => controller.IsShowed;
		public IObservable<bool> OnClansShowStateChanged => controller.OnShowStateChanged;
		/// <summary>
		/// Also true only after a full validation pass has finished (FullInitializeFinished), not
		/// merely after InitState.
		/// </summary>
		public bool Initialized => state != null && state.Initialized;
		internal IState State => state;
		internal ClanParams Params => settings.parameters;

		/// <summary>
		/// A second call only logs a warning and returns the existing instance. The new settings
		/// are ignored.
		/// </summary>
		public static ClanCore Init (ClanFullSettings settings) {
			if (instance == null) {
				instance = new ClanCore (settings);
			} else {
				GameCore.Logger.Warning (logTag, "'ClanCore.Init' called twice.");
			}

			return instance;
		}

		public void InitState (JSONNode save) {
			state.FromJson (save);
		}

		/// <summary>
		/// Runs the same server validation chain as a forced full initialization, with no
		/// callbacks.
		/// </summary>
		public void CheckCounters () {
			ValidatePlayer (true, null, null);
		}

		public void Show (RectTransform root) {
			controller.Open (root);
		}

		public JSONNode ToJson () {
			return state.ToJson ();
		}

		/// <summary>
		/// Must run before any request that reads state.Game, because they all use its PlayerId.
		/// The Registered check relies on InitState having already loaded the save. For a player
		/// who is not yet registered, initialization starts later from RegisterPlayer instead.
		/// </summary>
		internal void ConnectWithGame (IGameAdapter gameAdapter, IAnalyticsAdapter analyticsAdapter) {
			this.state.Game = gameAdapter;
			this.state.Analytics = analyticsAdapter;
			state.ProfileCache = new Model.PlayerProfiles.PlayerProfileCache (this, BBGC.Features.GetFeature<GameServerFeature> ());

			this.connection.PlayerKeyAcquired (gameAdapter.PlayerKey);

			//Дожидаемся загрузки состояния игрока для запука процесса регистрации в клубах / первичной инициализации данных
			if (state.Registered) {
				// Not forced, so it is a no-op if State is already marked Initialized.
				FullStateInitialize (false, null, null);
			}
		}

		/// <summary>
		/// Fails at once when already registered or when no game adapter is attached.
		/// </summary>
		internal void RegisterPlayer (string nickname, Icon inIcon, string country, Block onSuccess, FailBlock onFail) {
			if (state.Registered || state.Game == null) {
				DelegateUtils.SafeInvoke (onFail);
				return;
			}

			// The icon is sent to the game as its JSON text. Without an icon, a default one is
			// created.
			Icon icon = inIcon ?? Icon.CreateDefaultIcon ();
			state.Game.RegisterPlayer (nickname, icon.ToJson ().ToString (), country,
							() => {
								state.Registered = true;
								state.ProfileCache.LocalPlayer.ResetIcon ();

								// Forced, so registration always rebuilds State from the server.
								// If that initialization fails, the error is only logged and the
								// caller still receives onSuccess, because registration itself
								// succeeded.
								FullStateInitialize (true, onSuccess,
									(c, m) => {
										Debug.LogFormat ("RegisterPlayer: {0}; {1}", c, m);
										DelegateUtils.SafeInvoke (onSuccess);
									});
							}, onFail);
		}

		/// <summary>
		/// Only registered players can update. The cost is checked through PrepareForSpendCurrency
		/// before any server call.
		/// </summary>
		internal void UpdatePlayerRequest (string nickname, Icon icon, string country, Block onSuccess, FailBlock onFail) {
			if (!state.Registered || state.Game == null) {
				DelegateUtils.SafeInvoke (onFail);
				return;
			}

			state.Game.PrepareForSpendCurrency (Params.updatePlayerCost, () => {
				UpdatePlayer (nickname, icon, country, onSuccess, onFail);
			}, onFail);
		}

		/// <summary>
		/// Unlike registration, a missing icon here becomes a new PredefinedIcon.
		/// </summary>
		void UpdatePlayer (string nickname, Icon inIcon, string country, Block onSuccess, FailBlock onFail) {
			Icon icon = inIcon ?? new PredefinedIcon ();
			state.Game.UpdatePlayer (nickname, icon.ToJson ().ToString (), country,
			() => {
				// Currency is spent only after the server accepted the update. A failed update
				// spends nothing.
				state.Game.SpendCurrency (Params.updatePlayerCost, PlaceOfSpendResources.UpdatePlayer);
				state.ProfileCache.LocalPlayer.ResetIcon ();

				DelegateUtils.SafeInvoke (onSuccess);
			}, onFail);
		}

		internal void FullStateInitialize (bool force, Block onSuccess, FailBlock onFail) {
			// With force false, a completed initialization is kept. Registration passes force true
			// to re-validate anyway.
			if (!force && state.Initialized) { return; }
			ValidatePlayer (true, onSuccess, onFail);
		}

		internal void Validate (Block onSuccess, FailBlock onFail) {
			ValidatePlayer(false, onSuccess, onFail);
		}

		internal void GetClan (Clan clan, Block<Clan> onSuccess, FailBlock onFail) {
			if (clan == null) {
				DelegateUtils.SafeInvoke (onFail);
				return;
			}

			connection.GetClan (clan, onSuccess, onFail);
		}

		internal void GetIncomingPlayers(Block<ClanUser[]> onSuccess, FailBlock onFail) {
			if(!state.IsUserInClan || !state.User.Role.IsModerator()) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			connection.GetIncomingPlayers(state.ProfileCache.LocalPlayer.Id, state.Clan, onSuccess, onFail);
		}

		/// <summary>
		/// Wraps a bare id in a Clan object so the same fetch path serves both an id and an
		/// existing instance.
		/// </summary>
		internal void GetClanAndValidateProfiles(string clanId, Block<Clan, bool> onSuccess, FailBlock onFail) {
			GetClanAndValidateProfiles(new Clan(clanId), onSuccess, onFail);
		}

		/// <summary>
		/// Fetches the clan, then loads member profiles. Only the fetch can fail: profile loading
		/// reports through onSuccess with a false flag instead (see ValidateClanUsers).
		/// </summary>
		internal void GetClanAndValidateProfiles (Clan clan, Block<Clan, bool> onSuccess, FailBlock onFail) {
			GetClan(clan, (c) => {
				ValidateClanUsers(c, onSuccess);
			}, onFail);
		}

		/// <summary>
		/// Blocked when the server status says the player is in a clan or when a clan is already
		/// cached locally.
		/// </summary>
		internal void CreateClanRequest (ClanEdit edit, Block onSuccess, FailBlock onFail) {
			if (UserStatusUtils.InClan(state.UserStatus) || state.Clan != null) {
				DelegateUtils.SafeInvoke (onFail);
				return;
			}

			state.Game.PrepareForSpendCurrency (Params.createClanCost, () => {
				CreateClan (edit, onSuccess, onFail);
			}, onFail);
		}

		internal void UpdateClanRequest (ClanEdit edit, Block onSuccess, FailBlock onFail) {
			// Only a moderator or higher who is in a clan, with both clan and user cached, may
			// edit the clan.
			if (!UserStatusUtils.InClan (state.UserStatus) || state.Clan == null || state.User == null || !state.User.Role.IsModerator()) {
				DelegateUtils.SafeInvoke (onFail);
				return;
			}

			state.Game.PrepareForSpendCurrency (Params.updateClanCost, () => {
				UpdateClan (edit, onSuccess, onFail);
			}, onFail);
		}

		internal void JoinClan(Clan clan, Block onSuccess, FailBlock onFail) {
			if (clan == null || UserStatusUtils.InClan(state.UserStatus)) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			// The player's current game score is sent with the join request.
			connection.JoinToClan(state.Game.PlayerId, clan.Id, state.Game.Score, (joinAnswer) => {
				if(joinAnswer.success) {
					// After a successful join, the user and clan data are reloaded before the user
					// is added to the clan's member list. Analytics is reported straight away
					// without waiting for that reload.
					LoadFullUserInfo(clan, () => {
						clan.AddClanUser (state.User);
						DelegateUtils.SafeInvoke(onSuccess);
					}, onFail);

					state.Analytics.OnJoinToClan (clan.Id, clan.Title);
					return;
				} else {
					DelegateUtils.SafeInvoke(onFail);
				}
			}, onFail);
		}

		internal void LeaveClan(Block onSuccess, FailBlock onFail) {
			if (!UserStatusUtils.InClan(state.UserStatus) || state.Clan == null) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			connection.LeaveClan(state.Game.PlayerId, state.Clan.Id, (successAnswer) => {
				if (successAnswer.success) {
					// An administrator leaving is recorded as a disband, with the player as their
					// own kicker. The clan's title and icon are kept for display after the clan is
					// cleared.
					if(state.User.Role.IsAdministrator()) {
						this.state.UserStatus = UserStatus.ClanDisbanded;
						this.state.KickerId = state.Game.PlayerId;
						this.state.ClanTitle = state.Clan.Title;
						this.state.ClanIcon = state.Clan.Icon;

						state.Analytics.OnDisbandClan(state.Clan.Id, state.Clan.Title);
					} else {
						state.UserStatus = UserStatus.Left;

						state.Analytics.OnLeaveClan(state.Clan.Id, state.Clan.Title);
					}

					
					// Cleared last, because the status fields and analytics above still read
					// state.Clan.
					this.state.Clan = null;
					this.state.User = null;
					DelegateUtils.SafeInvoke (onSuccess);
				} else {
					// A refused leave marks local data as no longer validated.
					state.Validated = false;
					DelegateUtils.SafeInvoke (onFail);
				}
			}, onFail);
		}

		internal void SwitchPushes(bool enabled, Block onSuccess, FailBlock onFail) {
			if (!state.IsUserInClan) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			connection.SwitchPushes(state.Game.PlayerId, enabled, (answer) => {
				if (answer.success) {
					state.User.PushesEnabled = enabled;
					DelegateUtils.SafeInvoke(onSuccess);
				} else {
					DelegateUtils.SafeInvoke(onFail);
				}
			}, onFail);
		}

		internal void DeleteClan(Block onSuccess, FailBlock onFail) {
			if(!state.IsUserInClan || !state.User.Role.IsAdministrator()) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			// Same state transition as an administrator leaving, but triggered by an explicit
			// delete request.
			connection.DeleteClan(state.Clan.Id, state.Game.PlayerId, (answer) => {
				if (answer.success) {
					this.state.UserStatus = UserStatus.ClanDisbanded;
					this.state.KickerId = state.Game.PlayerId;
					this.state.ClanTitle = state.Clan.Title;
					this.state.ClanIcon = state.Clan.Icon;

					state.Analytics.OnDisbandClan(state.Clan.Id, state.Clan.Title);

					this.state.Clan = null;
					this.state.User = null;
					DelegateUtils.SafeInvoke(onSuccess);
				} else {
					DelegateUtils.SafeInvoke(onFail);
				}
			}, onFail);
		}

		internal void GetWorldTop(int page, Block<TopResponse> onSuccess, FailBlock onFail) {
			// The current clan id is sent when there is one, otherwise null.
			string clanId = null;
			if(state.Clan != null) {
				clanId = state.Clan.Id;
			}

			connection.GetWorldTop(clanId, page, onSuccess, onFail);
		}

		internal void GetLocalTop(int page, string country, Block<TopResponse> onSuccess, FailBlock onFail) {
			string clanId = null;
			if (state.Clan != null) {
				clanId = state.Clan.Id;
			}

			connection.GetLocalTop(clanId, country, page, onSuccess, onFail);
		}

		internal void GetNewbiesTop(int page, Block<TopResponse> onSuccess, FailBlock onFail) {
			string clanId = null;
			if (state.Clan != null) {
				clanId = state.Clan.Id;
			}

			connection.GetNewbiesTop(clanId, page, onSuccess, onFail);
		}

		internal void GetRecommendedClans(Block<TopResponse> onSuccess, FailBlock onFail) {
			var profile = state.ProfileCache.LocalPlayer;
			var clan = state.Clan;
			var clanId = clan != null ? clan.Id : null;
			// The profile country is passed through ValidateCountry before it is sent.
			var country = ValidateHelper.ValidateCountry(profile.Country);
			var playerScore = profile.Score;
			connection.GetRecommendedClans(profile.Id, clanId, country, playerScore, onSuccess, onFail);
		}

		internal void SearchClan(ClanSearch search, int page, Block<List<Clan>> onSuccess, FailBlock onFail) {
			var profile = state.ProfileCache.LocalPlayer;
			var playerScore = profile.Score;
			connection.SearchClan(search, playerScore, page, onSuccess, onFail);
		}

		internal void UpdateScore(Block onSuccess = null, FailBlock onFail = null) {
			// Needs clan-member role. The optional callbacks let internal callers fire it without
			// waiting for the result.
			if (!state.IsUserInClan || !state.User.Role.IsClanMember()) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			var playerScore = state.ProfileCache.LocalPlayer.Score;
			connection.UpdateScore(state.Game.PlayerId, state.Clan.Id, playerScore, (answer) => {
				// The server answer is applied to the cached clan, so the clan's score reflects
				// the new player score.
				state.Clan.UpdateScore(answer);
				DelegateUtils.SafeInvoke(onSuccess);
			}, onFail);
		}

		internal void GetTimeline(int page, Block<List<FeedItem>> onSuccess, FailBlock onFail) {
			// Roles are compared by order, so any role ranked below Member, such as a pending
			// request, is refused.
			if (!UserStatusUtils.InClan(state.UserStatus) || state.User.Role < ClanRole.Member) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			connection.GetTimeline(state.Game.PlayerId, state.Clan.Id, page, (items) => {
				// Tracks the highest item id seen so far. For example, item ids 5, 9 and 7 give 9,
				// but a stored value of 12 stays 12. An empty page gives 0, which never lowers the
				// stored value.
				long lastMessageId = items.Count > 0 ? items.Max((item) => item.id) : 0;
				state.LastFeedItemId = Math.Max(lastMessageId, state.LastFeedItemId);
				// The unread counter is cleared only when the first page is loaded, not when older
				// pages are fetched.
				if (page <= 1) {
					state.UnreadedMessageCount = 0;
				}

				DelegateUtils.SafeInvoke(onSuccess, items);
			}, (c, m) => {
				// Only this specific server code invalidates local state. Other failures are just
				// passed on.
				if (c == NetworkInvalidateCodes.loadFeedInvalidateCode) {
					state.Validated = false;
				}
				DelegateUtils.SafeInvoke(onFail, c, m);
			});
		}

		internal void SendMessage(string message, Block<NetworkSuccessAnswer> onSuccess, FailBlock onFail) {
			// Empty messages are rejected locally, without a server call.
			if (string.IsNullOrEmpty(message) || !UserStatusUtils.InClan(state.UserStatus) || state.User.Role < ClanRole.Member) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			connection.SendMessage(state.Game.PlayerId, message, (answer) => {
				DelegateUtils.SafeInvoke(onSuccess, answer);

				state.Analytics.AddClansMessageToUserProfile();
			}, (c, m) => {
				if(c == NetworkInvalidateCodes.sendMessageInvalidateCode) {
					state.Validated = false;
				}
				DelegateUtils.SafeInvoke(onFail, c, m);
			});
		}

		internal void PromotePlayer(string playerId, Block onSuccess, FailBlock onFail) {
			if (!state.IsUserInClan || !state.User.Role.IsModerator()) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			connection.PromoteUser(playerId, state.Game.PlayerId, state.Clan.Id, (answer) => {
				if (answer.success) {
					// The target may be missing from the cached member list. Then only the
					// join-request count is recalculated.
					var user = state.Clan.GetUser(playerId);
					if (user != null) {
						user.Promote();
					}
					state.Clan.RecalculateJoinRequests();
					DelegateUtils.SafeInvoke(onSuccess);
					// Called after the caller's success callback, on both promote and demote.
					state.UserPerformImportantAction();
				} else {
					DelegateUtils.SafeInvoke(onFail);
				}
			}, onFail);
		}

		internal void DemotePlayer(string playerId, Block onSuccess, FailBlock onFail) {
			if (!state.IsUserInClan || !state.User.Role.IsModerator()) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			connection.DemoteUser(playerId, state.Game.PlayerId, state.Clan.Id, (answer) => {
				// Uses an early return instead of the if/else form of PromotePlayer. The success
				// steps are the same.
				if (!answer.success) {
					DelegateUtils.SafeInvoke(onFail);
					return;
				}
				var user = state.Clan.GetUser(playerId);
				if (user != null) {
					user.Demote();
				}
				state.Clan.RecalculateJoinRequests();
				DelegateUtils.SafeInvoke(onSuccess);
				state.UserPerformImportantAction();
			}, onFail);
		}

		internal void KickFromClan(string playerId, Block onSuccess, FailBlock onFail) {
			if (!state.IsUserInClan || !state.User.Role.IsModerator()) {
				DelegateUtils.SafeInvoke(onFail);
				return;
			}

			connection.KickFromClan(playerId, state.Game.PlayerId, state.Clan.Id, (answer) => {
				if(answer.success) {
					state.Clan.RemoveUser(playerId);
					DelegateUtils.SafeInvoke(onSuccess);
					state.UserPerformImportantAction();
				} else {
					DelegateUtils.SafeInvoke(onFail);
				}
			}, onFail);
		}

		internal void TakeInviteReward(RewardedItem item, Block<RewardTakeAnswer> onSuccess, FailBlock onFail) {
			var feature = BBGC.Features.GetFeature<ReferalsFeature>();
			// Without the referrals feature, the caller gets failure code -1 and a message instead
			// of an exception.
			if(feature == null) {
				DelegateUtils.SafeInvoke(onFail, -1, "Referals not available");
				return;
			}

			feature.Referals.TakeReward(state.Game.PlayerId, item.InstallationId, (answer) => {
				// The server's raw reward count is converted by the referrals feature before it is
				// added as currency.
				double rewardCount = feature.Referals.CalculateReward(answer.rewardCount);
				state.Game.AddCurrency((PDouble)rewardCount);
				DelegateUtils.SafeInvoke(onSuccess, answer);
			}, onFail);
		}

		/// <summary>
		/// Three-step chain: the player's clan status, then the clan with member profiles, then the
		/// main info with unread counters. Any failed request ends the chain through onFail.
		/// </summary>
		void ValidatePlayer (bool forceCheck, Block onSuccess, FailBlock onFail) {
			string playerId = state.Game.PlayerId;
			connection.GetClanUser (playerId, playerId, (answer) => {
				bool inClan = UserStatusUtils.InClan (answer.status);
				// Checked step by step so that answer.user.ClanId is read only when a user object
				// exists. An empty clan id counts as not in a clan.
				inClan = inClan && answer.user != null;
				inClan = inClan && !string.IsNullOrEmpty (answer.user.ClanId);

				if (inClan) {
					GetClanAndValidateProfiles (answer.user.ClanId, (clan, validated) => {
						connection.GetUserMainInfo (state.Game.PlayerId, true, (info) => {
							FullInitializeFinished (answer, clan, info, onSuccess);
						}, onFail);

					}, onFail);
				} else {
					// A player outside any clan finishes with no clan and no info, which resets
					// the unread count to 0.
					FullInitializeFinished (answer, null, null, onSuccess);
				}

			}, onFail);
		}

		void CreateClan (ClanEdit edit, Block onSuccess, FailBlock onFail) {
			connection.CreateClan (edit, (clan) => {
				// Spending happens only once the server has returned the created clan.
				state.Game.SpendCurrency (Params.createClanCost, PlaceOfSpendResources.CreateClan);

				// Reloads the player's clan user and main info so State holds the new clan and the
				// creator's role. Only then is the creator added as a member.
				LoadFullUserInfo (clan, () => {
					clan.AddClanUser (state.User);

					DelegateUtils.SafeInvoke (onSuccess);
				}, onFail);

				// Not chained to the reload above, so it starts while LoadFullUserInfo is still
				// pending.
				UpdateScore(null, null);

				state.Analytics.OnClanCreated (clan.Id, clan.Title);
			}, onFail);
		}

		void UpdateClan (ClanEdit edit, Block onSuccess, FailBlock onFail) {
			connection.UpdateClan (edit, state.Clan, (_) => {
				state.Game.SpendCurrency (Params.updateClanCost, PlaceOfSpendResources.UpdateClan);
				DelegateUtils.SafeInvoke (onSuccess);
				UpdateScore(null, null);
				state.Analytics.OnClanUpdated (state.Clan.Id, state.Clan.Title);
			}, onFail);
		}

		/// <summary>
		/// Always ends in onSuccess: the bool is true when every profile loaded, and false after a
		/// logged failure. Callers therefore never see profile errors as a failed fetch.
		/// </summary>
		void ValidateClanUsers (Clan clan, Block<Clan, bool> onSuccess) {
			state.ProfileCache.LoadPlayersForClanAsync(clan, () => {
				DelegateUtils.SafeInvoke (onSuccess, clan, true);
			}, (c, m) => {
				Debug.LogFormat ("ValidateClanUsers: {0}; {1}", c, m);
				DelegateUtils.SafeInvoke(onSuccess, clan, false);
			});
		}

		/// <summary>
		/// Re-reads the server view of the player and the main info, then writes both into State.
		/// </summary>
		void LoadFullUserInfo (Clan clan, Block onSuccess, FailBlock onFail) {
			string playerId = state.Game.PlayerId;
			connection.GetClanUser (playerId, playerId, (userAnswer) => {
				connection.GetUserMainInfo (state.Game.PlayerId, true, (info) => {
					UpdateFullUserInfo (userAnswer, clan, info);
					DelegateUtils.SafeInvoke (onSuccess);
				}, onFail);
			}, onFail);
		}

		void FullInitializeFinished (ClanUserAnswer answer, Clan clan, PlayerMainInfo info, Block onSuccess) {
			// Both flags are set before the data is copied in. onSuccess runs before the score
			// upload, which is not awaited.
			state.Initialized = true;
			state.Validated = true;

			UpdateFullUserInfo (answer, clan, info);

			DelegateUtils.SafeInvoke (onSuccess);

			UpdateScore(null, null);
		}

		void UpdateFullUserInfo (ClanUserAnswer answer, Clan clan, PlayerMainInfo info) {
			this.state.UserStatus = answer.status;
			this.state.User = answer.user;
			this.state.KickerId = answer.kickerId;
			this.state.ClanTitle = answer.clanTitle;
			this.state.ClanIcon = answer.clanIcon;
			this.state.Clan = clan;

			// Without info, only the unread count is reset. LastFeedItemId keeps its earlier
			// value.
			if (info != null) {
				state.LastFeedItemId = info.lastEntry;
				state.UnreadedMessageCount = info.unread;
			} else {
				state.UnreadedMessageCount = 0;
			}
		}
	}

	internal static class ClanErrorCodes {
		internal static readonly long joinClanNoSlotsErrorCode = 10;
	}

}
