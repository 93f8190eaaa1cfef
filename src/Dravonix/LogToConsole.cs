/*
 * Prints log lines to the console once Init subscribes OnLog to LogMan's event, labelling each
 * line LOG, WARNING or ERROR followed by time, thread id and message.
 */
using System;

namespace Dravonix
{
	public class LogToConsole
	{
		private const string logFormat = "{0} {1:H:mm:ss.fffffff}[{2}] {3}";

		public static void Init()
		{
			LogMan.EventReceiveLog += OnLog;
		}

		static void OnLog(LogLine log)
		{
			// Verbose, None and combined flag values match no case, so those lines are not printed
			// here.
			switch(log.tag)
			{
			case LogMan.Tag.Profile:
			case LogMan.Tag.Protocol:
			case LogMan.Tag.Log:
			case LogMan.Tag.Info:
				Console.WriteLine(logFormat, "LOG", log.time, log.thread, log.msg);
				break;
			case LogMan.Tag.Warning:
				Console.WriteLine(logFormat, "WARNING", log.time, log.thread, log.msg);
				break;
			case LogMan.Tag.Error:
				Console.WriteLine(logFormat, "ERROR", log.time, log.thread, log.msg);
				break;
			}
		}
	}

}
