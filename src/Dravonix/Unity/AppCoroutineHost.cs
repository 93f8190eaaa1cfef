using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
    /// <summary>
    /// The coroutine host that outlives scene loads: it lives on its own GameObject, kept by
    /// DontDestroyOnLoad and made on first use, while Co's host is replaced with every scene.
    /// Run performs nested IEnumerators inline and returns the Coroutine, which callers may yield.
    /// </summary>
    public class AppCoroutineHost : MonoBehaviour
    {
        private static AppCoroutineHost instance;

        private int taskCount;

        public static AppCoroutineHost Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("AppCoroutineHost");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<AppCoroutineHost>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Tasks started by Run that have not ended yet.
        /// </summary>
        public int TaskCount { get { return taskCount; } }

        public Coroutine Run(IEnumerator task, string name)
        {
            return StartCoroutine(Perform(task, name));
        }

        /// <summary>
        /// A failing step is logged with the task's name and rethrown, so the task ends there.
        /// </summary>
        private IEnumerator Perform(IEnumerator task, string name)
        {
            taskCount++;
            var steps = new Stack<IEnumerator>();
            steps.Push(task);
            try
            {
                while (steps.Count > 0)
                {
                    IEnumerator top = steps.Peek();
                    if (!MoveNext(top, name))
                    {
                        steps.Pop();
                    }
                    else if (top.Current is IEnumerator)
                    {
                        steps.Push((IEnumerator)top.Current);
                    }
                    else
                    {
                        yield return top.Current;
                    }
                }
            }
            finally
            {
                taskCount--;
            }
        }

        private static bool MoveNext(IEnumerator step, string name)
        {
            try
            {
                return step.MoveNext();
            }
            catch (Exception e)
            {
                LogMan.Error("App task {0} failed: {1}", name, e.Message);
                throw;
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
