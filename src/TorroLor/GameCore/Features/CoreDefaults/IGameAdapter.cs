namespace TorroLor.GameCore.Features.CoreDefaults
{
	/// <summary>
	/// What the SDK needs from the game: the player, the player's profile on the game server and
	/// the game's wallet.
	/// </summary>
	public interface IGameAdapter
	{
		/// <summary>
		/// The key the servers know the player by.
		/// </summary>
		string PlayerKey { get; }
		string PlayerId { get; }
		long Score { get; }

		void RegisterPlayer(string nickname, string iconJson, string country, Block onSuccess, FailBlock onFail);
		void UpdatePlayer(string nickname, string iconJson, string country, Block onSuccess, FailBlock onFail);

		/// <summary>
		/// Only checks that the cost can be paid (else fails with GameErrorCodes.NotEnoughMoney); takes nothing.
		/// </summary>
		void PrepareForSpendCurrency(PDouble cost, Block onSuccess, FailBlock onFail);
		void SpendCurrency(PDouble cost, PlaceOfSpendResources place);
		void AddCurrency(PDouble amount);
	}
}
