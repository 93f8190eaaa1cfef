/*
 * Keeps log lines in an unbounded list in arrival order.
 */
using System.Collections.Generic;

namespace Dravonix
{
	public class MemoryLog
	{
		public readonly List<LogLine> logs = new List<LogLine>();

		/// <summary>
		/// Yields newest first the lines whose tag shares any bit with filter, so Warning|Error
		/// selects both kinds.
		/// </summary>
		public System.Collections.Generic.IEnumerable<LogLine> ReverseFilterLogs(LogMan.Tag filter)
		{
			for(int i = logs.Count-1; i >= 0; --i)
			{
				LogLine log = logs[i];
				if((log.tag & filter) != 0)
					yield return log;
			}
		}

		public void Add(LogLine line)
		{
			logs.Add(line);
		}
	}

}
