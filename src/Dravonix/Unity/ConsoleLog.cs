/*
 * Draws the console's log panel with immediate-mode GUI: six tag toggles, a send button and a
 * scrolling list of log lines. The in-memory log is created on the first draw and seeded from the
 * log file. The LogMan event then keeps it current until OnHide unsubscribes and drops it. Filter
 * and scroll position are static, so they persist across hide and show.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
	public class ConsoleLog
	{
		/// <summary>
		/// Time with unpadded hours and seven fractional second digits, followed by the message.
		/// </summary>
		private const string logFormat = "{0:H:mm:ss.fffffff} {1}";
		/// <summary>
		/// Caps the labels drawn per frame; lines past the first 200 yielded by the filter are not
		/// drawn.
		/// </summary>
		private const int MAX_LINE = 200;
		private static MemoryLog memoryLog;
		
		private static Vector2 scrollLog = Vector2.zero;
		private static LogMan.Tag filter = LogMan.Tag.Error | LogMan.Tag.Warning;
		private static readonly GUIStyle contentStyle = new GUIStyle
		{
			fontSize = 12,
			normal = new GUIStyleState{textColor = Color.white},
			wordWrap = true
		};
		
		public static void OnGUI()
		{
			ShowLog();

			GUILayout.BeginHorizontal("box");
			LogMan.Tag profileFilter = GUILayout.Toggle((filter & LogMan.Tag.Profile) != 0, "profile") ? LogMan.Tag.Profile : 0;
			LogMan.Tag protocolFilter = GUILayout.Toggle((filter & LogMan.Tag.Protocol) != 0, "protocol") ? LogMan.Tag.Protocol : 0;
			LogMan.Tag logFilter = GUILayout.Toggle((filter & LogMan.Tag.Log) != 0, "log") ? LogMan.Tag.Log : 0;
			LogMan.Tag infoFilter = GUILayout.Toggle((filter & LogMan.Tag.Info) != 0, "info") ? LogMan.Tag.Info : 0;
			LogMan.Tag warningFilter = GUILayout.Toggle((filter & LogMan.Tag.Warning) != 0, "warning") ? LogMan.Tag.Warning : 0;
			LogMan.Tag errorFilter = GUILayout.Toggle((filter & LogMan.Tag.Error) != 0, "error") ? LogMan.Tag.Error : 0; 
			GUILayout.EndHorizontal();
			// Rebuilt each frame from the six toggles, so unchecking a box clears its bit; the
			// initial filter shows only errors and warnings.
			filter = profileFilter | infoFilter | logFilter | protocolFilter | warningFilter | errorFilter;
			
			GUILayout.BeginHorizontal("box");
			if (GUILayout.Button("send"))
			{
				GameLogSender.SendLogAsBugReport ();
			}
			GUILayout.EndHorizontal();

			scrollLog = GUILayout.BeginScrollView(scrollLog, "box");
			int i = 0;
			foreach (LogLine log in memoryLog.ReverseFilterLogs(filter))
			{
				GUILayout.Label(string.Format(logFormat, log.time, log.msg), contentStyle, GUILayout.MaxWidth(420));
				
				if (++i >= MAX_LINE) break;
			}
			GUILayout.EndScrollView();
		}

		private static void ShowLog()
		{
			if (memoryLog == null)
			{
				memoryLog = new MemoryLog();
				// Earlier lines from the log file are copied in before subscribing to new ones; a
				// null read leaves the log empty.
				List<LogLine> oldLogLists = LogToFile.ReadLogFile(Singleton<GameLogMan>.Instance.GetLogFile ());
				if (oldLogLists != null) 
				{
					foreach (LogLine line in oldLogLists) 
					{
						memoryLog.Add(line);
					}
				}
				LogMan.EventReceiveLog += LogManOnEventReceiveLog;
			}
		}

		public static void OnHide()
		{
			HideLog();
		}

		private static void HideLog()
		{
			if (memoryLog != null)
			{
				LogMan.EventReceiveLog -= LogManOnEventReceiveLog;
				memoryLog = null;
			}
		}

		private static void LogManOnEventReceiveLog(LogLine log)
		{
			if (memoryLog != null) memoryLog.Add(log);
		}
	}
}
