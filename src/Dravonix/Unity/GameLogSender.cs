/*
 * Uploads log data to the configured log server as coroutines. SendLogAsBugReport reads the whole
 * current log file from GameLogMan and sends it as report_log.txt; SendFightValidationFail sends a
 * byte array the caller supplies. Each shows a shared loading indicator during the upload and
 * hides it in a finally block, so the indicator is removed even when the coroutine is stopped
 * early. Each then waits on a localized success or failure message, choosing it from a flag that
 * the LogSender callback sets.
 */
using System.Collections.Generic;
using System.Collections;
using Dravonix;
using Dravonix.UI;

namespace Dravonix.Unity
{
    public class GameLogSender
    {
        public GameLogSender() { }

        public static void SendLogAsBugReport()
        {
            Co.Start(SendCurrentLog("report_log.txt"));
        }

        public static IEnumerator SendFightValidationFail(string filename, byte[] replay)
        {
            Bean<UiDialogMan>.Instance.BeginLoading(loading, false);
            bool success = false;
            try
            {
				yield return Bean<LogSender>.Instance.SendLog(new [] { new LogSender.LogFiles(filename, replay) }, Config.serverconst.log_server_url, o => success = o);
                Bean<UiDialogMan>.Instance.EndLoading(loading);
            }
            finally
            {
                Bean<UiDialogMan>.Instance.EndLoading(loading);
            }
            yield return Bean<UiDialogMan>.Instance.ShowMessage(success ? Locale.L("mainmenu.sendlog.success") : Locale.L("mainmenu.sendlog.fail")).Wait();
        }

		private static IEnumerator SendCurrentLog(string filename)
		{
			byte[] log = GameLogMan.Instance.ReadCurrentLogFile();
			// Nothing is sent and no message is shown when the log can't be read, e.g. when no log
			// file was attached.
			if (log != null)
			{
				bool success = false;
				try
				{
					Bean<UiDialogMan>.Instance.BeginLoading(loading, false);
					yield return Bean<LogSender>.Instance.SendLog(new [] { new LogSender.LogFiles(filename, log) }, Config.serverconst.log_server_url, o => success = o);
				}
                finally
                {
                    Bean<UiDialogMan>.Instance.EndLoading(loading);
                }
                yield return Bean<UiDialogMan>.Instance.ShowMessage(success ? Locale.L("mainmenu.sendlog.success") : Locale.L("mainmenu.sendlog.fail")).Wait();
            }
        }

		/// <summary>
		/// One item is shared by both senders, so concurrent sends drive the same loading
		/// indicator.
		/// </summary>
		static readonly IUIStaticMessageItem loading = new IUIStaticMessageItem(IUIStaticMessageItem.Reason.Commit);
    }
}
