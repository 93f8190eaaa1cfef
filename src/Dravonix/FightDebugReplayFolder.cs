/*
 * Handles debug replay files on disk. It builds error replay names from the current time, an error
 * reason and the fight id, lists replay files, and trims the error cache folder. All paths come
 * from AppConfig.path. Both list methods return null rather than an empty array when their folder
 * does not exist.
 */
using System;
using System.IO;

namespace Dravonix
{
	public class FightDebugReplayFolder
	{
		#region IO

        private const int MaxErrorReplayInFolder = 5;

		public static void RemoveOldestFileIfFull()
		{
			string[] errorFiles = ListErrorCacheFiles();
			// With the limit of 5, a folder holding 6 files loses its oldest one. Each call
			// removes at most one file, so a folder holding 8 files still holds 7 afterwards.
			if (errorFiles != null && errorFiles.Length > MaxErrorReplayInFolder)
			{
				RemoveOldestFile(errorFiles);
			}
		}

		private static void RemoveOldestFile(string[] files)
		{
            if (files.Length == 0)
            {
                return;
            }
			string oldestFile = null;
			DateTime oldestTime = new DateTime();
			for (int i = 0; i < files.Length; ++i)
			{
				string file = files[i];
				FileInfo fileInfo = new FileInfo(file);
                // The null check on oldestFile seeds the search with the first file. The default
                // DateTime start value is the earliest possible time, so no creation time could
                // ever beat it.
                if (oldestFile == null || oldestTime > fileInfo.CreationTime)
                {
                    oldestFile = file;
                    oldestTime = fileInfo.CreationTime;
                }
			}
			if (oldestFile != null)
            {
                FileUtils.RemoveReadonlyAttribute(oldestFile);
				File.Delete(oldestFile);	
			}
		}

        #endregion Manipulation

        #region Query

		public static string GetErrroReplayFile(DataFightDebugReplay.Header header)
		{
			return AppConfig.path.GetErrorDebugReplayFileName(Bean<TimeMan>.Instance.CurTimeDate(), GetReason(header), header.fightId);
		}

		public static string GetLastReplayFile()
        {
			return AppConfig.path.LastDebugReplayFile;
        }

		public static string[] ListReplayFiles()
		{
			if (Directory.Exists(AppConfig.path.DebugReplayFolder))
			{
				// The search includes subfolders and matches only names ending in the configured
				// debug replay extension.
				return Directory.GetFiles(AppConfig.path.DebugReplayFolder, "*" + AppConfig.path.debug_replay_extension, SearchOption.AllDirectories);
			}
			return null;
		}

		private static string GetReason(DataFightDebugReplay.Header header)
		{
			// Reasons are tested in a fixed priority, so a header flagged as both crash and client
			// desync is named crash. When none of the four flags is set, the method throws instead
			// of returning a name.
			if ((header.error & DataFightDebugReplay.Error.ClientCrash) != 0)
			{
				return "crash";
			}
			if ((header.error & DataFightDebugReplay.Error.ClientDesync) != 0)
			{
				return "client_validation_fail";
			}
			if ((header.error & DataFightDebugReplay.Error.ServerDesync) != 0)
			{
				return "server_validation_fail";
			}
			if ((header.error & DataFightDebugReplay.Error.ReplayBroken) != 0)
			{
				return "data_broken";
			}
			throw new ArgumentException("Unknown replay error reason", "header");
		}

		private static string[] ListErrorCacheFiles()
		{
			if (Directory.Exists(AppConfig.path.DebugReplayErrorCacheFolder))
			{
				return Directory.GetFiles(AppConfig.path.DebugReplayErrorCacheFolder);
			}
			return null;
		}
        #endregion
	}
}
