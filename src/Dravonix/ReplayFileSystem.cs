/*
 * Saves fight replays as text files. There is a single, overwritable last-replay file, and there
 * are permanent files in the replay folder named by date plus a running index. The last replay can
 * be promoted to a permanent file by moving it, and the current fight's replay can be saved
 * directly through FightServer.
 */
using System;
using System.IO;

namespace Dravonix
{
	public class ReplayFileSystem
	{
		#region Replay File System Interface

		public static void SaveAsLastReplay(DataFightReplay replay)
		{
			SaveReplay(AppConfig.path.LastReplayFile, replay);
		}

		public static bool HasLastReplay()
		{
			return File.Exists(AppConfig.path.LastReplayFile);
		}

		public static void MoveLastReplayToPermenent()
		{
			string filepath = AppConfig.path.LastReplayFile;

			if (File.Exists(filepath))
			{
				FileUtils.RemoveReadonlyAttribute(filepath);
				// The read-only attribute is cleared before the move, and the destination gets a
				// fresh permanent name from GetPermentFile.
				Directory.Move(filepath, GetPermentFile());
			}
		}

		public static void SaveAsPermenentReplay(DataFightReplay replay)
		{
			SaveReplay(GetPermentFile(), replay);
		}

		public static string[] GetReplays()
		{
			if (Directory.Exists(AppConfig.path.ReplayFolder))
			{
				return Directory.GetFiles(AppConfig.path.ReplayFolder);
			}
			return null;
		}
		#endregion

		#region Utility functions

		private static string GetPermentFile()
		{
			// The prefix holds the year, the full month name and the day, followed by a dot. The
			// largest index already used for that prefix, plus one, is appended after it.
			string filepath = string.Format("replay.{0:yyyy.MMMM.dd}.", DateTime.Now);
			// 找最大的index，然后加1。这里是基于上条路径返回的目录中，文件名含`path`的文件。
			var index = FileUtils.GetMaxFileNameIndex(AppConfig.path.ReplayFolder, filepath);
			return AppConfig.path.GetReplayFile(filepath + (index + 1));
		}

		public static bool SaveCurrentFightToPermentReplay()
		{
			// Returns false when no fight is running, because SaveReplay then gives null.
			DataFightReplay replay = Bean<FightServer>.Instance.SaveReplay();

			if (replay != null)
			{
				SaveAsPermenentReplay(replay);
				return true;
			}
			return false;
		}

		private static void SaveReplay(string file, DataFightReplay replay)
		{
			string replayStr = FightReplay.Serialize(replay);
			FileUtils.CreateParentDirectoryIfNeed(file);
			// WriteAllText overwrites any existing file, which is how the last-replay file is
			// replaced on each save.
			File.WriteAllText(file, replayStr);
			LogMan.Log("replay saved: \n{0}", file);
		}
		#endregion
	}
}
