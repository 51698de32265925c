/*
 * Listener for app resume, ordered by its inherited priority.
 */
namespace TorroLor.GameCore
{
	public interface IAppResumeListener : IAppEventPriority
	{
		void OnAppResumed();
	}
}
