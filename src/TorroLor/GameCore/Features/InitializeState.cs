/*
 * Initialization progress states, ordered from not started to done.
 */
namespace TorroLor.GameCore.Features
{
	public enum InitializeState
	{
		NotInitialized,
        Initializing,
        Initialized
	}
}
