namespace TorroLor.Referals
{
	/// <summary>
	/// An invited friend's installation whose reward the inviting player may take.
	/// </summary>
	internal class RewardedItem
	{
		internal RewardedItem(string installationId)
		{
			InstallationId = installationId;
		}

		internal string InstallationId { get; private set; }
	}
}
