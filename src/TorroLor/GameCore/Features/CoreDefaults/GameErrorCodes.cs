/*
 * Game error codes backed by long; NotEnoughMoney is -200.
 */
namespace TorroLor.GameCore.Features.CoreDefaults
{
	public enum GameErrorCodes : long
	{
		NotEnoughMoney = -200,
	}
}
