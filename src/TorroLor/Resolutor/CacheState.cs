/*
 * Cache lifecycle states; failure is -1, and the other values increase in order of progress.
 */
namespace TorroLor.Resolutor
{
	public enum CacheState
	{
		InitializeFailed = -1,
        NotInitiated = 0,
		Initialising = 1,
		Initialized = 2,
    }
}
