using System;
using System.Text;

namespace Dravonix.Unity
{
    /// <summary>
    /// Reports the steps of a player's way into the game (start, extraction, updates, login, the
    /// intro film) as small log files sent by LogSender to the log server of the config, each
    /// tagged with the SDK's channel, os, client version and account. Before the config is loaded
    /// there is no server, and the event is only written to the log.
    /// </summary>
    public static class AnalyzeLogMan
    {
        public const string START_GAME = "start_game";
        public const string LOGIN = "login";
        public const string START_EXTRACT = "start_extract";
        public const string FINISH_EXTRACT = "finish_extract";
        public const string START_UPDATE_RES = "start_update_res";
        public const string FINISH_UPDATE_RES = "finish_update_res";
        public const string START_UPDATE_CLIENT = "start_update_client";
        public const string START_FILM = "start_film";
        public const string FINISH_FILM = "finish_film";

        public static void SendLog(string evt)
        {
            LogMan.Log("Analyze event {0}", evt);
            string url = Config.serverconst != null ? Config.serverconst.log_server_url : null;
            if (string.IsNullOrEmpty(url))
                return;
            SDKMan sdk = Bean<SDKMan>.Instance;
            string content = string.Format("event={0}\ntime={1:yyyy-MM-dd HH:mm:ss}\nchannel={2}\nos={3}\nversion={4}\nuid={5}\n",
                evt, DateTime.Now, sdk.Channel, sdk.OS, sdk.ClientVersion, sdk.Uid);
            Bean<LogSender>.Instance.SendLog(new[] { new LogSender.LogFiles("analyze_" + evt + ".txt", Encoding.UTF8.GetBytes(content)) }, url, null);
        }
    }
}
