/*
 * Translates clan texts through the game's localization feature. When the feature is unavailable,
 * the key text itself is returned.
 */
using TorroLor.GameCore;
using TorroLor.GameCore.Features.Localization;

namespace TorroLor.Clans {

	internal class ClansLocalization {

		static LocalizationFeature localization;

		public ClansLocalization () { }

		/// <summary>
		/// Only a found feature is cached. While the lookup returns null, each call tries the
		/// lookup again.
		/// </summary>
		static LocalizationFeature Localization {
			get {
				if (localization != null) {
					return localization;
				}

				localization = BBGC.Features.GetFeature<LocalizationFeature> ();
				return localization;
			}
		}

		internal static string Get (string text) {
			var local = Localization;
			return local != null ? local.Get (text) : text;
		}

		internal static string Get (string text, long count) {
			var local = Localization;
			return local != null ? local.Get (text, count) : text;
		}
	}
}
