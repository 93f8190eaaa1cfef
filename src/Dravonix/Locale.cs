/*
 * Holds localized strings in a static dictionary keyed by path and resolves them. A miss falls
 * back to the path itself, and every lookup returns null while disabled is set.
 */
using System.Collections.Generic;


namespace Dravonix {
    public class Locale {
		public static Dictionary<string, string> locales = new Dictionary<string, string>(Singleton<stringEqualityComparer>.Instance);

		public static bool disabled;

        public static string L(string path) {
			if (disabled || path == null)
				return null;
			string localeContent = GetContent(path);
			return localeContent==null? path : localeContent;
		}

        public static string L(string path, params object[] args) {
			if (disabled || path == null)
				return null;
			string value = GetContent(path);
			// A found value is used as a format string for args; a missing one comes back as the
			// path, unformatted.
			return value == null ? path : string.Format(value, args);
		}

		/// <summary>
		/// Checks without logging, unlike L, which logs a warning on each miss.
		/// </summary>
		public static bool Has(string path) {
			return !disabled && path != null && locales.ContainsKey(path);
		}

		private static string GetContent(string path) {
			string value;
			if (path != null && locales.TryGetValue(path, out value)) {
				return value;
			}
			LogMan.Warning("locale path [{0}] not found", path);
			return null;
		}
    }
}
