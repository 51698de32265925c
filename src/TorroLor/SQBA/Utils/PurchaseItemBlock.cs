/*
 * Callback that receives an array of purchase items.
 */
using TorroLor.SQBA.Modules.Purchasing;

namespace TorroLor.SQBA.Utils
{
	public delegate void PurchaseItemBlock(PurchaseSQBAItem[] inApps);
}
