/*
 * Uploads files to a URL as one multipart form and reports the outcome through a callback. SendLog
 * starts the WWW request and records it, with its callback, in a pending list; it also returns the
 * WWW so a coroutine can yield on it. Update must run regularly, because only RemoveFinishedLogs,
 * called from Update, notices finished requests. It then calls the callback with true or false and
 * drops them.
 */
using System;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

namespace Dravonix.Unity
{
    public class LogSender : Bean<LogSender>
    {
        public LogSender()
        {
        }

        public void Update()
        {
            RemoveFinishedLogs();
        }

        public WWW SendLog(LogFiles[] files, string url, Action<bool> onFinish)
        {
            WWWForm wwwForm = new WWWForm();
            foreach (LogFiles file in files)
            {
                // All files share the form field name fileUpload, each with its own file name.
                wwwForm.AddBinaryData("fileUpload", file.content, file.filename);
            }
            WWW www = new WWW(url, wwwForm);
            AddPending(www, onFinish);
            return www;
        }

        private void RemoveFinishedLogs()
        {
            if (pendingWWWs.Count > 0)
            {
                // Entries are only flagged inside this loop and removed afterwards, since removing
                // from a List while iterating it with foreach throws.
                foreach (LogState state in pendingWWWs)
                {
                    if (state.www.isDone)
                    {
                        state.reported = true;
                        // A non-null error string marks failure; a null callback is allowed and
                        // skipped.
                        if (state.www.error != null)
                        {
                            LogMan.Warning("Send log failed: {0}", state.www.error);
                            if (state.onFinish != null)
                            {
                                state.onFinish(false);
                            }
                        }
                        else
                        {
                            LogMan.Log("Send log successed");
                            if (state.onFinish != null)
                            {
                                state.onFinish(true);
                            }
                        }
                    }
                }
                pendingWWWs.RemoveAll(o => o.reported);
            }
        }

        private void AddPending(WWW www, Action<bool> onFinish)
        {
            pendingWWWs.Add(new LogState { www = www, onFinish = onFinish });
        }

        readonly List<LogState> pendingWWWs = new List<LogState>();

        class LogState
        {
            public WWW www;
            public Action<bool> onFinish;
            /// <summary>
            /// Set once the outcome is reported, so RemoveAll drops the entry in the same Update.
            /// </summary>
            public bool reported;
        }

        public class LogFiles
        {
            public LogFiles(string filename, byte[] content)
            {
                this.filename = filename;
                this.content = content;
            }
            public string filename;
            public byte[] content;
        }
    }
}
