/*
 * Module state that exposes only whether the module is active.
 */
namespace TorroLor.SQBA.Modules
{
	internal interface IModuleState
	{
        #region main properties
		bool IsActive { get; }
		#endregion
	}
}
