/*
 * Posts a player's claim for one invited installation to the referral server, and turns an invite
 * count into a reward at a fixed rate per invite.
 */
using SimpleJSON;
using TorroLor.GameCore.Networking;

namespace TorroLor.Referals
{
	/// <summary>
	/// Invite rewards: the server grants each invited installation's reward once.
	/// </summary>
	public class ReferalsProgram
	{
		#region Fields

		readonly string server;
		readonly string secret;
		readonly double rewardPerInvite;

		#endregion

		#region Constructors

		public ReferalsProgram(string server, string secret, double rewardPerInvite)
		{
			// Trailing slashes are trimmed so the appended "/referals/take" never yields a double
			// slash; a null server throws here.
			this.server = server.TrimEnd('/');
			this.secret = secret;
			this.rewardPerInvite = rewardPerInvite;
		}

		#endregion

		#region Methods

		internal void TakeReward(string playerId, string installationId, Block<RewardTakeAnswer> onSuccess, FailBlock onFail)
		{
			var body = new JSONObject();
			body["player_id"] = playerId;
			body["installation_id"] = installationId;
			JsonRequest.Post(server + "/referals/take", secret, playerId, body, (json) => {
				onSuccess.SafeInvoke(new RewardTakeAnswer(json));
			}, onFail);
		}

		internal double CalculateReward(long rewardCount)
		{
			// The reward grows linearly with the count: 3 invites at 0.5 per invite give 1.5.
			return rewardCount * rewardPerInvite;
		}

		#endregion
	}
}
