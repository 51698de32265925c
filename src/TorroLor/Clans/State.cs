/*
 * Holds the player's clan status, user record, current clan, feed position and unread count, and
 * saves and loads them as JSON. The Clan setter moves the join-request handler from the old clan
 * to the new one and raises OnClanChanged, plus OnJoinRequestsCountChanged when the visible count
 * differs. UnreadedMessageCount raises its event only when the value changes. JoinRequestsCount is
 * computed and is nonzero only for a moderator who is in a clan.
 */
using SimpleJSON;
using TorroLor.Clans.Model;
using TorroLor.Clans.Model.Helpers;
using TorroLor.Clans.Model.PlayerProfiles;
using TorroLor.GameCore.Features.CoreDefaults;

namespace TorroLor.Clans
{
	/// <summary>
	/// The clan state shared by ClanCore, the connection and the controller; the setters raise
	/// the IState events when a value changes.
	/// </summary>
	internal class State : IState
	{
		#region Fields

		Clan clan;
		long unreadedMessageCount;

		#endregion

		#region Constructors

		internal State()
		{
			// A new state starts with the user outside any clan.
			UserStatus = UserStatus.NoClan;
		}

		#endregion

		#region Properties

		public bool Registered { get; internal set; }
		public bool Initialized { get; internal set; }
		public bool Validated { get; internal set; }
		public UserStatus UserStatus { get; internal set; }
		public ClanUser User { get; internal set; }
		public string KickerId { get; internal set; }
		public string ClanTitle { get; internal set; }
		public Icon ClanIcon { get; internal set; }
		public long LastFeedItemId { get; internal set; }
		public IGameAdapter Game { get; internal set; }
		public PlayerProfileCache ProfileCache { get; internal set; }
		internal GameCore.Features.CoreDefaults.Analytics.IAnalyticsAdapter Analytics { get; set; }

		public Clan Clan {
			get { return clan; }
			internal set {
				// Assigning the same clan again, including null over null, raises no event.
				if (clan == value) {
					return;
				}
				// Read before the swap so the visible count can be compared afterwards.
				int requests = JoinRequestsCount;
				// Removing the handler stops the old clan's later count changes from reaching this
				// state.
				if (clan != null) {
					clan.OnJoinRequestsCountChanged -= JoinRequestsCountChanged;
				}
				clan = value;
				if (clan != null) {
					clan.OnJoinRequestsCountChanged += JoinRequestsCountChanged;
				}
				OnClanChanged?.Invoke(clan);
				// Example: a moderator moving from a clan with 2 pending users to one with none
				// gets the count event; a non-moderator sees 0 both times and gets no event.
				if (requests != JoinRequestsCount) {
					JoinRequestsCountChanged();
				}
			}
		}

		/// <summary>
		/// All three are required: an in-clan status, a user record and a clan object.
		/// </summary>
		public bool IsUserInClan => UserStatusUtils.InClan(UserStatus) && User != null && Clan != null;

		/// <summary>
		/// Join requests concern only the moderators of the clan.
		/// </summary>
		public int JoinRequestsCount => IsUserInClan && User.Role.IsModerator() ? Clan.JoinRequestsCount : 0;

		public long UnreadedMessageCount {
			get { return unreadedMessageCount; }
			internal set {
				if (unreadedMessageCount == value) {
					return;
				}
				unreadedMessageCount = value;
				OnNewMessagesCountChanged?.Invoke();
			}
		}

		#endregion

		#region Events

		public event Block<Clan> OnClanChanged;
		public event Block OnNewMessagesCountChanged;
		public event Block OnJoinRequestsCountChanged;
		public event Block OnUserPerformImportantAction;

		#endregion

		#region Methods

		public bool IsUserClan(Clan clan)
		{
			// Compares by id, so a newly parsed copy of the player's clan still counts as the
			// player's own clan.
			return clan != null && Clan != null && clan.Id == Clan.Id;
		}

		public bool IsCurrentUser(ClanUser user)
		{
			return user != null && User != null && user.Id == User.Id;
		}

		internal void UserPerformImportantAction()
		{
			OnUserPerformImportantAction?.Invoke();
		}

		internal JSONNode ToJson()
		{
			var json = new JSONObject();
			json["registered"] = Registered;
			json["initialized"] = Initialized;
			json["validated"] = Validated;
			// The status is stored as its integer value, and FromJson casts it back.
			json["status"] = (int)UserStatus;
			json["user"] = User?.ToJson();
			json["kicker_id"] = KickerId;
			json["clan_title"] = ClanTitle;
			json["clan_icon"] = ClanIcon?.ToJson();
			json["clan"] = Clan?.ToJson();
			json["last_feed"] = LastFeedItemId;
			json["unread"] = UnreadedMessageCount;
			return json;
		}

		/// <summary>
		/// A missing save leaves the state as it is.
		/// </summary>
		internal void FromJson(JSONNode json)
		{
			if (json == null) {
				return;
			}
			// Every field is overwritten from the node, so a key missing from the save does not
			// keep the earlier value.
			Registered = json["registered"].AsBool;
			Initialized = json["initialized"].AsBool;
			Validated = json["validated"].AsBool;
			UserStatus = (UserStatus)json["status"].AsInt;
			User = ClanUser.FromJson(json["user"]);
			KickerId = json["kicker_id"];
			ClanTitle = json["clan_title"];
			ClanIcon = Icon.FromJson(json["clan_icon"]);
			// Goes through the Clan setter, so loading moves the event handler and can raise
			// OnClanChanged and OnJoinRequestsCountChanged.
			Clan = Clan.FromJson(json["clan"]);
			LastFeedItemId = json["last_feed"].AsLong;
			// Goes through the setter, so OnNewMessagesCountChanged fires if the loaded count
			// differs.
			UnreadedMessageCount = json["unread"].AsLong;
		}

		/// <summary>
		/// Passes on a count change from the current clan, the only clan this handler is attached
		/// to.
		/// </summary>
		void JoinRequestsCountChanged()
		{
			OnJoinRequestsCountChanged?.Invoke();
		}

		#endregion
	}
}
