namespace TorroLor.Clans.Model.Helpers
{
	/// <summary>
	/// Codes the server gives when the player is no longer a member of the clan the request names.
	/// </summary>
	internal static class NetworkInvalidateCodes
	{
		internal static readonly long loadFeedInvalidateCode = 21;
		internal static readonly long sendMessageInvalidateCode = 22;
	}
}
