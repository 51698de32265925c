using SimpleJSON;

namespace TorroLor.Referals
{
	/// <summary>
	/// How many invite rewards the server granted; ReferalsProgram.CalculateReward turns it into currency.
	/// </summary>
	internal class RewardTakeAnswer
	{
		internal readonly long rewardCount;

		internal RewardTakeAnswer(JSONNode json)
		{
			rewardCount = json["reward_count"].AsLong;
		}
	}
}
