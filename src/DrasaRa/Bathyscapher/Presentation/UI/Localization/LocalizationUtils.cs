using System.Globalization;
using I2.Loc;

namespace DrasaRa.Bathyscapher.Presentation.UI.Localization
{
    /// <summary>
    /// Looks up the game's strings by term; an unknown term gives the term itself.
    /// </summary>
    public class LocalizationUtils
    {
        private static LocalizationUtils instance;

        public static LocalizationUtils Instance => instance ?? (instance = new LocalizationUtils());

        public string GetString(string key)
        {
            return LocalizationManager.GetTranslation(key) ?? key;
        }

        /// <summary>
        /// The string of the key with value put in place of placeholder.
        /// </summary>
        public string GetStringWithValue(string key, string value, string placeholder)
        {
            return GetString(key).Replace(placeholder, value);
        }

        /// <summary>
        /// "EFFECT_DESC_{id}" with the power in place of VALUE and the duration (m:ss, or the
        /// EFFECT_CONSTANT string for a constant effect) in place of TIME.
        /// </summary>
        public string GetEffectDesc(int effectId, float power, float time)
        {
            string duration = time > 0
                ? string.Format("{0}:{1:00}", (int)time / 60, (int)time % 60)
                : GetString("EFFECT_CONSTANT");
            return GetStringWithValue(string.Format("EFFECT_DESC_{0}", effectId), power.ToString(CultureInfo.InvariantCulture), "VALUE")
                .Replace("TIME", duration);
        }
    }
}
