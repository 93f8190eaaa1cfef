/*
 * Mirrors log output into a text file. Attach rotates older copies, opens the file, replays the
 * lines LogMan has kept in memory, then subscribes to new lines and flushes after each one.
 * ReadLogFile parses such a file back into LogLine values using the layout that logFormat writes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Dravonix
{
	public class LogToFile
	{
		/// <summary>
		/// Tag name, time as H:mm:ss with seven fractional digits, thread id in brackets, then the
		/// message. The date is not written.
		/// </summary>
		private const string logFormat = "{0} {1:H:mm:ss.fffffff}[{2}] {3}\r\n";

		private static StreamWriter stream;

		/// <summary>
		/// Matches the logFormat layout. Its group numbers equal the REG_ constants below.
		/// </summary>
		private static readonly Regex regLog = new Regex(@"(\w+) (\d+):(\d+):(\d+).(\d+)\[(\d+)\] (.*)");

		private const int MaxBackupGeneration = 5;

		private const int REG_TAG = 1;
		private const int REG_H = 2;
		private const int REG_MM = 3;
		private const int REG_SS = 4;
		private const int REG_FFFFFFF = 5;
		private const int REG_THREAD = 6;
		private const int REG_MSG = 7;

		public static bool IsAttched()
		{
			return stream != null;
		}

		/// <summary>
		/// Returns false if already attached or if opening fails. In either case LogMan keeps
		/// running with its other sinks.
		/// </summary>
		public static bool Attach(string file)
		{
			if (IsAttched())
			{
				LogMan.Warning("LogToFile.Attach can be invoked only once");
				return false;
			}
			try
			{
				FileUtils.CreateParentDirectoryIfNeed(file);
				BackupPrevLogs(file, MaxBackupGeneration);

				// rotating logs may changes the permission to readonly, even if the file has been written to by another program.
				FileUtils.RemoveReadonlyAttribute(file);

				// FileShare.ReadWrite lets other readers, such as ReadLogFile, open the file while
				// it is being written.
				FileStream fs = File.Open(file, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
				stream = new StreamWriter(fs);
			}
			catch(Exception e)
			{
				// 如果LogToFile失败，我们就关了logs，让游戏继续运行。
				LogMan.Warning("Can not open file {0} for log, {1}", file, e);
				return false;
			}

			// write memory logs
			var memoryLookUp = LogMan.CopyCurrentMemoryLog();
			if(memoryLookUp != null)
			foreach(var line in memoryLookUp)
			{
				// Applies the current level again, because the buffer may hold lines accepted
				// under a lower level set earlier.
				if(line.tag >= LogMan.GetLogLevel())
					stream.Write(logFormat, line.tag, line.time, line.thread, line.msg);
			}
			stream.Flush();

			LogMan.EventReceiveLog += OnLog;
			return true;
		}

		public static List<LogLine> ReadLogFile(string file)
		{
			if(file == null)
				return null;
			List<LogLine> lines = new List<LogLine>();
			using(FileStream fs = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				using(StreamReader sr = new StreamReader(fs))
				{
					string fileLine;
					while((fileLine = sr.ReadLine()) != null)
					{
						LogLine line = new LogLine();
						ParseLogLine(fileLine, ref line);
						lines.Add(line);
					}
				}
			}
				
			return lines;
		}

		/// <summary>
		/// Writes each line without a level check, since LogImpl filters before raising the event.
		/// </summary>
		static void OnLog(LogLine log)
		{
			if(stream != null)
			{
				stream.Write(logFormat, log.tag, log.time, log.thread, log.msg);
				stream.Flush();
			}
		}

		private static void ParseLogLine(string fileline, ref LogLine line)
		{
			Match m = regLog.Match(fileline);
			try
			{
				if(m.Success)
				{
					line.msg = m.Groups[7].Value;
					line.tag = (LogMan.Tag)Enum.Parse(typeof(LogMan.Tag), m.Groups[1].Value);
					line.thread = int.Parse(m.Groups[6].Value);
					// Uses only the time of day, so the result falls on the first day of
					// DateTime's range. For example, 13:05:07.5 gives 13×36e9 + 5×6e8 + 7×1e7 +
					// 0.5×1e7 ticks.
					long ticks = int.Parse(m.Groups[2].Value) * (10000l * 1000l * 60 * 60)
						+ int.Parse(m.Groups[3].Value) * (10000l * 1000l * 60l)
						+ int.Parse(m.Groups[4].Value) * (10000l * 1000l)
						+ (long)((float.Parse("0." + m.Groups[5].Value, CultureInfo.InvariantCulture)) * 1e7f);
					line.time = new DateTime(ticks);
					return;
				}
			}
			catch(Exception) { }

			// Lines that don't match, or whose fields fail to parse, are kept as Warning lines
			// holding the raw text, with time left at its default.
			line.msg = "Unparsed: " + fileline;
			line.tag = LogMan.Tag.Warning;
			line.thread = 0;
		}

		/// <summary>
		/// Opening the file first throws if another process holds it exclusively, so Attach fails
		/// in its catch before any rotation takes place.
		/// </summary>
		private static void BackupPrevLogs(string file, int max)
		{
			// before rotating file, try to open file to test whether the file is occupied by an other process.
			FileStream fileTest = null;
			try
			{
				if(File.Exists(file))
					fileTest = File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
			}
			finally
			{
				if(fileTest != null)
					fileTest.Dispose();
			}

			// With max 5, bak5 is deleted, then bak4→bak5 down to bak1→bak2, and finally the live
			// file (generation 0) becomes bak1.
			string maxGeneration = FormatPathOfGeneration(file, max);
			if(File.Exists(maxGeneration))
				File.Delete(maxGeneration);

			for(int i = max - 1; i >= 0; --i)
			{
				string from = FormatPathOfGeneration(file, i);
				if(File.Exists(from))
					File.Move(from, FormatPathOfGeneration(file, i+1));
			}
		}

		/// <summary>
		/// Generation 0 is the live file. Higher generations pass ".bakN.txt" to
		/// FileUtils.ReplaceExtension.
		/// </summary>
		private static string FormatPathOfGeneration(string file, int generation)
		{
			if(generation > 0)
				return FileUtils.ReplaceExtension(file, string.Format(".bak{0}.txt", generation));
			return file;
		}

	}

}
