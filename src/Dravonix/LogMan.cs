/*
 * Central static logger: each public level method takes one shared lock and calls LogImpl. LogImpl
 * drops lines below the current level, formats the message, stamps time and thread, appends the
 * line to an in-memory buffer and then raises EventReceiveLog for subscribed sinks. The buffer
 * keeps every accepted line until CloseMemoryLog discards it, so a sink attached later can replay
 * earlier output through CopyCurrentMemoryLog.
 */
using System;
using System.Threading;

namespace Dravonix
{
	public class LogMan
	{
		[Flags]
		public enum Tag
		{
			Error = 0x0040,
			Warning = 0x0020,
			Info = 0x0010,
			Log = 0x0008,
			Protocol = 0x0004,
			Verbose = 0x0002,
			Profile = 0x0001,
			None = 0x0000,
		}

		public static event Action<LogLine> EventReceiveLog;

		private static readonly object mutex = new object();

		private static MemoryLog  memoryLog = new MemoryLog();

		/// <summary>
		/// Lowest tag that passes. Profile (1) is the lowest nonzero tag, so by default every tag
		/// except None is logged.
		/// </summary>
		private static Tag logLevel = Tag.Profile;

		public static void Profile(object msg, params object[] args)
		{
			lock(mutex)
			{
				LogImpl(Tag.Profile, msg, args);
			}
		}

		public static void Protocol(object msg, params object[] args)
		{
			lock(mutex)
			{
				LogImpl(Tag.Protocol, msg, args);
			}
		}

		public static void Verbose(object msg, params object[] args)
		{
			lock(mutex)
			{
				LogImpl(Tag.Verbose, msg, args);
			}
		}

		public static void Log(object msg, params object[] args)
		{
			lock(mutex)
			{
				LogImpl(Tag.Log, msg, args);
			}
		}

		public static void Info(object msg, params object[] args)
		{
			lock(mutex)
			{
				LogImpl(Tag.Info, msg, args);
			}
		}

		public static void Warning(object msg, params object[] args)
		{
			lock(mutex)
			{
				LogImpl(Tag.Warning, msg, args);
			}
		}

		public static void Error(object msg, params object[] args)
		{
			lock(mutex)
			{
				LogImpl(Tag.Error, msg, args);
			}
		}

		public static void LogWithLevel(Tag level, object msg, params object[] args)
		{
			lock(mutex)
			{
				LogImpl(level, msg, args);
			}
		}

		/// <summary>
		/// Returns a snapshot array, or null once CloseMemoryLog has run.
		/// </summary>
		public static LogLine[] CopyCurrentMemoryLog()
		{
			lock(mutex)
			{
				if(memoryLog != null)
					return memoryLog.logs.ToArray();
				return null;
			}
		}

		public static void SetLogLevel(Tag level)
		{
			lock(mutex)
			{
				logLevel = level;
			}
		}

		public static Tag GetLogLevel()
		{
			return logLevel;
		}

		public static void CloseMemoryLog()
		{
			lock(mutex)
			{
				memoryLog = null;
			}
		}

		private static void LogImpl(Tag tag, object msg, params object[] args)
		{
			// Tags are compared as numbers: with level Info (0x10), Log (0x08) returns here while
			// Warning (0x20) continues.
			if(tag < logLevel)
				return;
			DateTime now = DateTime.Now;
			string msgText = msg != null? msg.ToString(): "null";
			// With params, a call with no extra arguments still passes an empty array, so msg
			// always goes through string.Format.
			if(args != null)
			{
				for(int i = 0; i < args.Length; ++i)
				{
					// Null arguments are replaced in the args array itself so they print as
					// "null".
					if(args[i] == null)
						args[i] = "null";
				}
				msgText = string.Format(msgText, args);
			}

			int threadId = Thread.CurrentThread.ManagedThreadId;
			LogLine logLine = new LogLine()
			{
				time = now,
				thread = threadId,
				msg = msgText,
				tag = tag
			};

			AddMemoryLog(ref logLine);
			SendLogEvent(ref logLine);
		}

		private static void AddMemoryLog(ref LogLine logLine)
		{
			if(memoryLog != null)
				memoryLog.Add(logLine);
		}

		private static void SendLogEvent(ref LogLine logLine)
		{
			// Exceptions from a handler are swallowed so a failing sink cannot break the logging
			// call. A throwing handler still stops the handlers after it in the same invocation.
			if(LogMan.EventReceiveLog != null)
			{
				try{
					LogMan.EventReceiveLog(logLine);
				}
				catch(Exception)
				{ }
			}
		}
	}
}
