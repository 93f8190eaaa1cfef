/*
 * Runs UI coroutines one at a time. Schedule and PlayNow queue a task and try to start it; RunTask
 * holds it in currentTask until it finishes, then clears it and starts the next one. PlayNow tasks
 * go ahead of all Schedule tasks but never interrupt the running one, and PlayUnqueued bypasses
 * both queues.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dravonix.UI
{
    using Dravonix.Unity;
    internal class AnimationSchedule
    {
        private Task currentTask;
        private readonly Queue<Task> quickQueue = new Queue<Task>();
        private readonly Queue<Task> queue = new Queue<Task>();
        private int nextTaskId = 1;

        public void Schedule(IEnumerator task, string info)
        {
            queue.Enqueue(new Task { id = nextTaskId++, task = task, info = info });
            CheckQueue();
        }

        public void PlayNow(IEnumerator task, string info)
        {
            quickQueue.Enqueue(new Task { id = nextTaskId++, task = task, info = info });
            CheckQueue();
        }

        public void PlayUnqueued(IEnumerator task)
        {
            Co.Start(task);
        }

        private void CheckQueue()
        {
            // A null task marks the idle state, which is also the struct's default before the
            // first run.
            if (currentTask.task != null)
            {
                return;
            }

            if (quickQueue.Count > 0)
            {
                Co.Start(RunTask(quickQueue.Dequeue()));
            }
            else if (queue.Count > 0)
            {
                Co.Start(RunTask(queue.Dequeue()));
            }
        }

        private IEnumerator RunTask(Task task)
        {
            // Co.Start runs the coroutine up to its first yield at once, so currentTask is set
            // before CheckQueue returns.
            currentTask = task;
            yield return task.task;
            // Clearing the slot before calling CheckQueue is what lets the next task start.
            currentTask.id = 0;
            currentTask.info = null;
            currentTask.task = null;
            CheckQueue();
        }

        private struct Task
        {
            public int id;
            public string info;
            public IEnumerator task;
        }
    }
}
