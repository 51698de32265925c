using System;

namespace TorroLor.Utils.View.SafeArea
{
	/// <summary>
	/// Each side takes one bit: Left|Right is 3 and all four sides are 15. There is no named 0,
	/// which would mean no side.
	/// </summary>
	[Flags]
	public enum SafeAreaSide
	{
		/// <summary>
		/// Сторона макета, что отвечает за левую часть
		/// </summary>
		Left = 1 << 0,
		/// <summary>
		/// Сторона макета, что отвечает за правую часть
		/// </summary>
		Right = 1 << 1,
		/// <summary>
		/// Сторона макета, что отвечает за верхнюю часть
		/// </summary>
		Top = 1 << 2,
		/// <summary>
		/// Сторона макета, что отвечает за нижнюю часть
		/// </summary>
		Bottom = 1 << 3
    }
}
