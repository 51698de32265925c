// Stand-in for Unity IAP's namespace (UnityEngine.Purchasing): nothing from it is used, the placeholder only lets its using compile.
namespace UnityEngine.Purchasing
{
    internal static class PurchasingPlaceholder { }
}
