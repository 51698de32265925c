/*
 * Outcome of game initialization; Undefined is the default value 0.
 */
namespace DrasaRa.Bathyscapher.Initialization
{
    public enum InitGameState
    {
        Undefined,
        Success,
        BundlerCacheError
    }
}
