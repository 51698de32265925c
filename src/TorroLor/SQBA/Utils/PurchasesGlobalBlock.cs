/*
 * Purchase callback taking an IAP name, a FailCode that defaults to Common, and an optional error
 * message.
 */
namespace TorroLor.SQBA.Utils
{
	public delegate void PurchasesGlobalBlock(string iapName, FailCode errorCode = FailCode.Common, string errorMessage = null);
}
