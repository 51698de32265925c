/*
 * Holds savable objects and Save objects as settable lists, plus a Clean method.
 */
using System.Collections.Generic;

namespace TorroLor.SQBA.Saving
{
	internal interface ISaveState
	{
		#region Основные свойства
		List<ISavable> Savables { get; set; }
		List<Save> Saves { get; set; }
		#endregion

		#region Основные методы
		void Clean();
		#endregion
	}
}
