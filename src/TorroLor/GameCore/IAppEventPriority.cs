/*
 * Integer priority that orders the app pause, resume and quit listeners.
 */
namespace TorroLor.GameCore
{
	public interface IAppEventPriority
	{
		int Priority { get; }
	}
}
