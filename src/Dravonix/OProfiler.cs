/*
 * Times nested code blocks. Start pushes an entry onto a shared static list and logs at Profile
 * level, indented by nesting depth. Complete removes the newest matching entry and logs the
 * elapsed seconds. A struct instance, used in a using block, gets its own id so Dispose completes
 * exactly its own entry.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
	// 函数耗时分析块
	public struct OProfiler : IDisposable
	{
		struct StartTime
		{
			public int id;
			public string name;
			public DateTime date;
			public int indentLevel;
		}

		private const int InitCapacity = 100;

		private string name;
		private int id;

		public OProfiler(string name)
		{
			// Static counter, so instances get distinct ids. The static Start and Complete
			// overloads default to id 0.
			id = nextId++;
			this.name = name;
			Start(name, id);
		}

		private static int nextId = 1;

		private static List<StartTime> list = new List<StartTime>(InitCapacity);

		public static void Start(string name, int id = 0)
		{
			StartTime time = new StartTime()
			{
				name = name,
				date = DateTime.Now,
				id = id,
				indentLevel = list.Count,
			};
			list.Add(time);
			// Pads an empty string to width 2×depth, so depth 3 gives six leading spaces.
			LogMan.Profile("{0," + 2 * time.indentLevel + "}{1} start", string.Empty, time.name);
		}

		public static void Complete(string name, int id = 0)
		{
			int index = LastIndexOf(name, id);
			StartTime time = list[index];
			list.RemoveAt(index);
			// Dividing ticks by 1e7 gives seconds as a double.
			LogMan.Profile("{0," + 2 * time.indentLevel + "}{1} complete: {2}", string.Empty, name, (DateTime.Now - time.date).Ticks/1e7d);
		}

		/// <summary>
		/// Searches newest first so that repeated name and id pairs match the innermost start. No
		/// match throws DravonixException.
		/// </summary>
		private static int LastIndexOf(string name, int id)
		{
			Global.Assert(list.Count > 0);
			for(int i = list.Count - 1; i >= 0; --i)
			{
				StartTime time = list[i];
				if(time.name == name && time.id == id)
					return i;
			}
			throw new DravonixException(Result.Failed);
		}

		public void Dispose()
		{
			Complete(name, id);
		}

	}

}
