/*
 * Sets up file logging once per process. Init applies the configured log level and attaches
 * LogToFile to the first of up to ten candidate log paths that accepts it. On debug or editor
 * builds it also hooks LogFirstErrorToFile onto that file. The state field records whether a file
 * was attached and guards later calls: Init does nothing after its first run, and
 * ReadCurrentLogFile returns null unless attaching succeeded. The in-memory log is closed at the
 * end of Init whether or not a file was found.
 */
using System;
using System.IO;
using UnityEngine;
using Dravonix;

namespace Dravonix.Unity
{
    /// <summary>
    /// Game log within unity. e.g support log to file even in iphone
    /// </summary>
    public class GameLogMan : Singleton<GameLogMan>
    {

        enum State
        {
            NOT_INIT,
            SUCCESS,
            FAIL
        }

        const int MaxLogFailIndex = 10;

        public string GetLogFile()
        {
            return currentLogFile;
        }

        public GameLogMan() { }

        public void Init()
        {
            if (state == State.NOT_INIT)
            {
                LogMan.SetLogLevel((LogMan.Tag)AppConfig.boot.log_level);

                if (AttachLogFile())
                {
                    state = State.SUCCESS;
                }
                else
                {
                    state = State.FAIL;
                }

                if (state == State.SUCCESS)
                {
                    if (IsSaveCrashToPermenentFolder())
                    {
                        LogFirstErrorToFile.Init(currentLogFile, AppConfig.path.ExternalCrashLogFolder);
                    }
                }

                CloseMemoryLog();
            }
        }

        public byte[] ReadCurrentLogFile()
        {
            if (state == State.SUCCESS)
            {
                try
                {
                    // FileShare.ReadWrite lets the file be read while the logger still holds it
                    // open for writing.
                    using (FileStream fs = File.Open(currentLogFile, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The buffer is sized to the length at open time; lines written after that
                        // point are not included.
                        long length = fs.Length;
                        Byte[] buffer = new byte[length];
                        fs.Read(buffer, 0, (int)length);
                        return buffer;
                    }
                }
                catch (Exception e)
                {
                    LogMan.Error("GameLogMan ReadLog Fail: {0}", e);
                }
                return null;
            }
            else
            {
                return null;
            }
        }
        private static bool IsSaveCrashToPermenentFolder()
        {
            return PlatformInfo.IsDebugBuild || PlatformInfo.IsEditor;
        }

		bool AttachLogFile()
		{
			// Tries indices 0 to 9 in order and keeps the first path LogToFile accepts; if none
			// accepts, state becomes FAIL.
			for(int i = 0; i < MaxLogFailIndex; ++i)
			{
				string logFile = AppConfig.path.GetExternalLogFile(i);
				if(LogToFile.Attach(logFile))
				{
					currentLogFile = logFile;
					return true;
				}
			}
			return false;
		}

		void CloseMemoryLog()
		{
			LogMan.CloseMemoryLog();
		}
        
        State state;

        string currentLogFile;
    }
}
