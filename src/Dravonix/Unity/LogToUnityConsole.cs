/*
 * Bridges LogMan and the Unity console in both directions. LogToUnityConsole forwards LogMan lines
 * at or above the editor setting to Debug.Log, LogWarning or LogError, chosen by tag.
 * UnityConsoleToLog feeds Unity's own log messages, with their stack traces, into LogMan by type.
 */
using System;
using Dravonix;
using UnityEngine;
using Dravonix.UI;

namespace Dravonix.Unity
{
    public class LogToUnityConsole
    {
        public LogToUnityConsole() { }

        public static void Init()
        {
            LogMan.EventReceiveLog += OnLog;
        }

        /// <summary>
        /// Index 2 (thread) comes before index 1 (message), e.g. "9:05:03.1234567[1] text".
        /// </summary>
        const string logFormat = "{0:H:mm:ss.fffffff}[{2}] {1}";

        private static void OnLog(LogLine log)
        {
            // A setting of None turns forwarding off; otherwise only lines whose tag value is at
            // least the setting pass.
            if ((LogMan.Tag)AppConfig.editor_debug.unityConsoleLog != LogMan.Tag.None
                && log.tag >= (LogMan.Tag)AppConfig.editor_debug.unityConsoleLog)
            {
                // A null message falls back to the tag name.
                string msg = string.Format(logFormat, log.time, log.msg ?? log.tag.ToString(), log.thread);
                if (log.tag == LogMan.Tag.Error)
                {
                    UnityEngine.Debug.LogError(msg);
                }
                else if (log.tag == LogMan.Tag.Warning)
                {
                    UnityEngine.Debug.LogWarning(msg);
                }
                else
                {
                    UnityEngine.Debug.Log(msg);
                }
            }
        }
    }

    public static class UnityConsoleToLog
    {
        public static void RedirectUnityLogs()
        {
            // The legacy RegisterLogCallback holds a single handler, so this replaces any callback
            // set earlier.
            Application.RegisterLogCallback(OnApplicationLog);
        }

        private const string FormatString = "{0}\r\n{1}";

        private static void OnApplicationLog(string condition, string trace, LogType type)
        {
            string msg = trace.Replace("\n", "\r\n");
            switch (type)
            {
                case LogType.Log:
                    LogMan.Log(FormatString, condition, msg);
                    break;
                case LogType.Warning:
                    LogMan.Warning(FormatString, condition, msg);
                    break;
                // Error, Assert and Exception all go to LogMan.Error.
                default:
                    LogMan.Error(FormatString, condition, msg);
                    break;
            }
        }
    }
}
