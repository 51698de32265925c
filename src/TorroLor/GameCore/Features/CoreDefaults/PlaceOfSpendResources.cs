/*
 * Place where a resource spend happens; Default is value 0.
 */
namespace TorroLor.GameCore.Features.CoreDefaults
{
    public enum PlaceOfSpendResources
    {
        Default,
        UpdatePlayer,
        CreateClan,
        UpdateClan
    }
}
