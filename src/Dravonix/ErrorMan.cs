/*
 * Turns Result values and server return codes into localized text by building Locale keys:
 * "result.error.N" from the enum's int, and "retcode.N". DravonixException carries a Result with
 * format arguments and builds its Message from the same key. When a key is missing, Locale.L
 * returns the key text itself.
 */
using System;


namespace Dravonix {
    public static class ErrorMan {
        private const int FORMAL_ERROR = 10000;

        /// <summary>
        /// msg becomes the single format argument of the localized string.
        /// </summary>
        public static string FormatResult(Result result, string msg) {
			return Locale.L(string.Format("result.error.{0}", (int)result), msg);
        }

		public static string FormatResult(Result result, object[] param) {
			return Locale.L(string.Format("result.error.{0}", (int)result), param);
		}

		public static string FormatResult(Result result) {
			return Locale.L(string.Format("result.error.{0}", (int)result));
		}


		public static string FormatRetCode(int retcode) {
			return Locale.L(string.Format("retcode.{0}", retcode));
		}

		/// <summary>
		/// Codes below 10000 count as internal: 9999 is internal and 10000 is not.
		/// </summary>
		public static bool IsRetCodeInternalError(int retcode)
		{
			return retcode < FORMAL_ERROR;
		}
	}

	public class DravonixException : Exception
	{
		public Result result;
		public object[] args;

		public DravonixException(Result result, params object[] args)
		{
			this.result = result;
			this.args = args;
		}

		private string LocaleKey { get { return "result.error." + (int)result;} }

		/// <summary>
		/// Checks Locale.locales directly; when the key is absent, it formats the Result name and
		/// its arguments instead of returning the raw key.
		/// </summary>
		public override string Message
		{get {
			string key = LocaleKey;
            if(Locale.locales.ContainsKey(key)) {
                if (args != null)
                    return Locale.L(key, args);
                else
                    return Locale.L(key);
            }
			else {
				if(args != null)
					return string.Format("Dravonix Exception {0} {1}", result, StringUtil.Format(args));
				else
					return string.Format("Dravonix Exception {0}", result);
			}
		}}
	}
}
