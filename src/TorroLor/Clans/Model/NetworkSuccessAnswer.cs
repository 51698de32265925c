using SimpleJSON;

namespace TorroLor.Clans.Model
{
	/// <summary>
	/// An answer that only tells whether the server carried the request out.
	/// </summary>
	internal class NetworkSuccessAnswer
	{
		internal readonly bool success;

		internal NetworkSuccessAnswer(JSONNode json)
		{
			success = json["success"].AsBool;
		}
	}
}
