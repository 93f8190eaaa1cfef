/*
 * Schedules Runnables by one-second ticks. The single instance observes the shared TimerObserver,
 * and each notification advances a tick counter and passes every task whose target tick has been
 * reached to the ThreadPool. Tasks due on the same tick share one list.
 */
using System;
using System.Collections.Generic;
using LANRAREL.Common;

namespace LANRAREL.Common {

    public class TimerTask : Observer { // singleton

        private readonly SortedDictionary<long, LinkedList<Runnable> > tasks = new SortedDictionary<long, LinkedList<Runnable> >();
        private long elapse;
        private object ilock = new object();

        private TimerTask() {
            TimerObserver.GetInstance().addObserver(this);
        }
        private static TimerTask instance = new TimerTask();

        public void update(Observable o, object arg) {
            lock(ilock) {
                ++elapse;
                int num = tasks.Count;
                long[] keys = new long[num];
                tasks.Keys.CopyTo(keys, 0);
                // Keys are copied because entries are removed during the scan; they come in
                // ascending order, so the first key past elapse ends it.
                foreach(var key in keys) {
                    if(key > elapse) break;
                    var ltask = tasks[key];
                    foreach (var task in ltask) {
                        ThreadPool.AddTask(task);
                    }
                    ltask.Clear();
                    tasks.Remove(key);
                }
            }
        }
        public void AddTask(Runnable task, long waitsecds) {
            lock(ilock) {
                // At elapse 10 a wait of 3 gives key 13, dispatched on the third tick after; a
                // wait of 0 or less fires on the next tick.
                long exectime = waitsecds + elapse;
                LinkedList<Runnable> ltask;
                if(tasks.TryGetValue(exectime, out ltask)) {
                    ltask.AddLast(task);
                    return;
                }
                ltask = new LinkedList<Runnable>();
                ltask.AddLast(task);
                tasks.Add(exectime, ltask);
            }
        }
        public static void AddTimerTask(Runnable task, long waitsecds) {
            instance.AddTask(task, waitsecds);
        }
    }
}
