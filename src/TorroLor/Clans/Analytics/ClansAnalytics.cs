/*
 * Extension methods on the analytics adapter that post clan lifecycle events, each with the clan's
 * id and name under the shared parameter keys. A separate method increments a user-profile counter
 * for clan messages.
 */
using System.Collections.Generic;
using TorroLor.GameCore.Features.CoreDefaults.Analytics;

namespace TorroLor.Clans.Analytics
{
	/// <summary>
	/// The clan events, posted with the clan's id and name.
	/// </summary>
	internal static class ClansAnalytics
	{
		#region Methods

		internal static void OnJoinToClan(this IAnalyticsAdapter analytics, string clanId, string clanTitle)
		{
			Post(analytics, "clan_join", clanId, clanTitle);
		}

		internal static void OnLeaveClan(this IAnalyticsAdapter analytics, string clanId, string clanTitle)
		{
			Post(analytics, "clan_leave", clanId, clanTitle);
		}

		internal static void OnDisbandClan(this IAnalyticsAdapter analytics, string clanId, string clanTitle)
		{
			Post(analytics, "clan_disband", clanId, clanTitle);
		}

		internal static void OnClanCreated(this IAnalyticsAdapter analytics, string clanId, string clanTitle)
		{
			Post(analytics, "clan_created", clanId, clanTitle);
		}

		internal static void OnClanUpdated(this IAnalyticsAdapter analytics, string clanId, string clanTitle)
		{
			Post(analytics, "clan_updated", clanId, clanTitle);
		}

		internal static void AddClansMessageToUserProfile(this IAnalyticsAdapter analytics)
		{
			// Adds 1 to the counter on each call, so it should be called once per message.
			analytics.AddUserProfileCounter("clans_messages", 1);
		}

		/// <summary>
		/// Every clan event uses the same payload, and the clan title is sent under the clanName
		/// key.
		/// </summary>
		static void Post(IAnalyticsAdapter analytics, string eventName, string clanId, string clanTitle)
		{
			analytics.PostEvent(eventName, new Dictionary<string, object> {
				{ ParametersKeys.clanId, clanId },
				{ ParametersKeys.clanName, clanTitle }
			});
		}

		#endregion
	}
}
