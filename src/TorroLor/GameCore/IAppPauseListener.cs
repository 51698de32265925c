/*
 * Listener for app pause, ordered by its inherited priority.
 */
namespace TorroLor.GameCore
{
    public interface IAppPauseListener : IAppEventPriority
    {
		void OnAppPaused();
    }
}
