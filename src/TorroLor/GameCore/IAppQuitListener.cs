/*
 * Listener for app quit, ordered by its inherited priority.
 */
namespace TorroLor.GameCore
{
	public interface IAppQuitListener : IAppEventPriority
	{
		void OnAppQuit();
	}
}
