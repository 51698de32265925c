/*
 * Analytics parameter key strings for the clan identifier and clan name.
 */
namespace TorroLor.Clans.Analytics
{
    internal static class ParametersKeys
    {
        #region Общие
        internal const string clanId = "clan_id";
        internal const string clanName = "clan_name";
        #endregion
    }
}
