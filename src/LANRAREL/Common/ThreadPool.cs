using System;
using System.Collections.Generic;
using System.Threading;

namespace LANRAREL.Common
{
	/// <summary>
	/// One FIFO queue of jobs run by background worker threads: they never keep the process
	/// alive. One worker starts with the pool, AddThread starts one more. A job that throws is
	/// logged and the worker goes on. The same job may be queued again, even while it runs.
	/// ShutDown empties the queue and ends the workers running at that time.
	/// </summary>
	public static class ThreadPool
	{
		private static readonly LinkedList<Runnable> tasks = new LinkedList<Runnable>();
		private static readonly object locker = new object();
		private static int generation;

		static ThreadPool()
		{
			AddThread();
		}

		public static void AddTask(Runnable task)
		{
			lock (locker)
			{
				tasks.AddLast(task);
				Monitor.Pulse(locker);
			}
		}

		public static void AddThread()
		{
			int g;
			lock (locker)
			{
				g = generation;
			}
			Thread t = new Thread(() => Work(g));
			t.IsBackground = true;
			t.Name = "LANRAREL.ThreadPool";
			t.Start();
		}

		public static void ShutDown()
		{
			lock (locker)
			{
				++generation;
				tasks.Clear();
				Monitor.PulseAll(locker);
			}
		}

		private static void Work(int g)
		{
			while (true)
			{
				Runnable task;
				lock (locker)
				{
					while (g == generation && tasks.Count == 0)
						Monitor.Wait(locker);
					if (g != generation)
						return;
					task = tasks.First.Value;
					tasks.RemoveFirst();
				}
				try
				{
					task.run();
				}
				catch (Exception e)
				{
					Dravonix.LogMan.Log(e, new object[] {});
				}
			}
		}
	}
}
