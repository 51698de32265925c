/*
 * Produces a Save object from the implementer's state.
 */
namespace TorroLor.SQBA.Saving
{
	internal interface ISavable
	{
		#region Основные методы
		Save ToSave();
		#endregion
	}
}
