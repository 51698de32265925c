using TorroLor.GameCore.Features;

namespace TorroLor.GameCore.Features.BackPress
{
	/// <summary>
	/// Интерфейс объекта, который получает событие нажатия кнопки "Назад" в Android.
	/// </summary>
	public interface IBackPressListener
	{
        /// <summary>
        ///     Method calls when back was pressed.
        /// </summary>
        /// <returns>Returns <c>true</c> if current listener cancels further event processing.
        /// Otherwise, returns <c>false</c>).
        /// <para>
        /// Note: Don't forget to disconnect from <see cref="BackPressManager"/> in your own way.
        /// If you use MonoBehaviour, you can use help wrapper <see cref="BackPressScope"/>
        /// or call <see cref="BackPressManager.UnregisterListener(IBackPressListener)"/> manually.
        /// </para>
	    /// </returns>
		bool OnBackPress();
	}
}
