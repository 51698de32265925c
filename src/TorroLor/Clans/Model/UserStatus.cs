namespace TorroLor.Clans.Model
{
    /// <summary>
    /// InClan is 0, so an unset UserStatus reads as being in a clan, not as NoClan or Left.
    /// </summary>
    internal enum UserStatus
    {
        /// <summary>
        /// В клане
        /// </summary>
        InClan,
        /// <summary>
        /// Кикнули из клана (фиксируется ТОЛЬКО при последней синхронизации перед исключением)
        /// </summary>
        Kicked,
        /// <summary>
        /// Вышел из клана (или отсутствует в клане)
        /// </summary>
        Left,
        /// <summary>
        /// При вступлении в клан (появление в клане фиксируется, после последней синхронизации перед вступлением)
        /// и созданиия своего клана
        /// </summary>
        NoClan,

        /// <summary>
        /// Клан расформирован
        /// </summary>
        ClanDisbanded,
    }
}
