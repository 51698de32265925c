/*
 * Application pause and resume callbacks for the SQBA manager.
 */
namespace TorroLor.SQBA.General
{
	internal interface IApplicationManager
	{
		#region Основные методы
		void OnPauseApplication();
		void OnResumeApplication();
		#endregion
	}
}
