/*
 * Watches the global log stream and, on the first line tagged Error, copies the current log file
 * into a folder under a time-stamped name, then appends the stack at that moment. Init must run
 * before the error for it to be caught. Init subscribes OnLog and stores the file and folder in
 * static fields that OnFirstError reads. After the first error hasError stays set, so later errors
 * are ignored.
 */
using System;
using System.IO;
using UnityEngine;
using Dravonix.UI;
using Dravonix;

namespace Dravonix
{
    public class LogFirstErrorToFile
    {
        /// <summary>
        /// The hour is unpadded, so a time of 9:05:03 ends the name in .9_05_03.log.
        /// </summary>
        private const string SaveToFile = "{0}/error_{1:yyyy.MM.dd.H_mm_ss}.log";

        public LogFirstErrorToFile()
        {
        }

        public static void Init(string currentLogFile, string folder)
        {
            LogMan.EventReceiveLog += OnLog;
            LogFirstErrorToFile.currentLogFile = currentLogFile;
            LogFirstErrorToFile.folder = folder;
        }

        private static void OnLog(LogLine log)
        {
            if (hasError)
            {
                return;
            }
            switch (log.tag)
            {
                case LogMan.Tag.Error:
                    OnFirstError();
                    // The flag is set after the copy, so if OnFirstError throws, the next error
                    // tries again.
                    hasError = true;
                    break;
            }
        }

        private static void OnFirstError()
        {
            // When no log file exists nothing is saved, yet hasError is still set by the caller.
            if (File.Exists(currentLogFile))
            {
                FileUtils.CreateDirectoryIfNeed(folder);

                string errorFileName = GetErrorFileName();
                File.Copy(currentLogFile, errorFileName);
                using (StreamWriter sw = File.AppendText(errorFileName))
                {
                    sw.Write("Error stack: \r\n");
                    // The stack is taken inside the log callback, so it shows the call path that
                    // raised the error; newlines become CRLF to match the header.
                    sw.Write(StackTraceUtility.ExtractStackTrace().Replace("\n", "\r\n"));
                }
            }
        }

        private static string GetErrorFileName()
        {
            return string.Format(SaveToFile, folder, DateTime.Now);
        }

        private static bool hasError;
        private static string currentLogFile;
        private static string folder;
    }
}
