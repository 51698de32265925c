/*
 * Read-only clan session state: registration flags, the current user, the clan and counters, plus
 * events raised when the clan, message count or join request count changes.
 */
namespace TorroLor.Clans
{
	using Model;
    using Model.PlayerProfiles;
    using TorroLor.GameCore.Features.CoreDefaults;

    internal interface IState
    {
        bool Registered { get; }
        bool Initialized { get; }
        bool Validated { get; }

        UserStatus UserStatus { get; }
        ClanUser User { get; }
        string KickerId { get; }
        string ClanTitle { get; }
        Icon ClanIcon { get; }
        Clan Clan { get; }
        long LastFeedItemId { get; }
        bool IsUserInClan { get; }
        IGameAdapter Game { get; }

        /// <summary>
        /// Кеш игроков, которые попадались пользователю за сессию
        /// </summary>
        /// <value>The profile cache.</value>
        PlayerProfileCache ProfileCache { get; }

        int JoinRequestsCount { get; }
        long UnreadedMessageCount { get; }


        bool IsUserClan(Clan clan);
        bool IsCurrentUser(ClanUser user);

        /// <summary>
        /// OnClanChanged passes the new Clan, while the other events carry no arguments, so
        /// listeners re-read the counts from the properties.
        /// </summary>
        event Block<Clan> OnClanChanged;
        event Block OnNewMessagesCountChanged;
        event Block OnJoinRequestsCountChanged;

        event Block OnUserPerformImportantAction;
    }
}
