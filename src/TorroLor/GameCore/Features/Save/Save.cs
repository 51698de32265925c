namespace TorroLor.GameCore.Features.Save
{
    /// <summary>
    /// NotFinded is 0, so an unset SaveState reads as no save found.
    /// </summary>
    public enum SaveState
    {
        /// <summary>
        /// Сейв не найден.
        /// </summary>
        NotFinded,

        /// <summary>
        /// Сейв существует, но что-то пошло не так.
        /// </summary>
        Corrupted,

        /// <summary>
        /// Сейв найден и все хорошо!
        /// </summary>
        Valid
    }

    /// <summary>
    /// NotConnected is 0. InvalidAccount still counts as bound, not as unbound.
    /// </summary>
    public enum SaveConnectionStatus
    {
        /// <summary>
        /// Не привязан.
        /// </summary>
        NotConnected,

        /// <summary>
        /// Привязан, но аккаунт не валиден. Нужно либо разрешить коннект, либо отвязаться.
        /// </summary>
        InvalidAccount,

        /// <summary>
        /// Привязан и аккаунт валиден.
        /// </summary>
        Connected
    }
}
