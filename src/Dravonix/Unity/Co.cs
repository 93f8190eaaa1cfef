/*
 * Static coroutine helpers that run every task through one registered host, so SetCoroutineHost
 * must be called before Start; without a host Start only logs a warning and returns null. Start
 * wraps a task in RecersivePerformTask, which steps through it and runs nested IEnumerator,
 * NamedEnumerator and IYieldable steps inline on the same host coroutine. A shared Breaker stops
 * the whole tree between steps. An exception from any level is passed up through InnerContext and
 * rethrown by the outermost runner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Dravonix.Unity
{
	public static class Co
	{
		public interface ICoroutineHost
		{
	        Coroutine StartCoroutine(IEnumerator routine);
			void AddOnDestroyCallback(Action a);
			void RemoveOnDestroyCallback(Action a);
		}

	    /// <summary>
	    /// Set by SetCoroutineHost; while null, Start does nothing and IsDestroyState reports true.
	    /// </summary>
	    private static ICoroutineHost host;

		/// <summary>
		/// Cancellation flag shared by a task and all its nested steps; it is only checked between
		/// steps.
		/// </summary>
		public sealed class Breaker
		{
			public bool isBroken;

			public void Break()
			{
				isBroken = true;
			}
		}

		public static void SetCoroutineHost(ICoroutineHost h)
		{
			host = h;
		}

		/// <summary>
		/// Only the host that is still registered can clear itself, so a stale host's teardown does
		/// not remove a newer host.
		/// </summary>
		public static void ClearCoroutineHost(ICoroutineHost h)
		{
			if(ReferenceEquals(host, h))
			{
				host = null;
			}
		}

		public static IEnumerator Invoke(Action a)
		{
			a();
			yield break;
		}

		public static IEnumerator InvokeNextFrame(Action act)
		{
			yield return null;
			act();
		}
        
        public static Coroutine Start(IEnumerator task, out Breaker breaker)
        {
            return Start(task, breaker = new Breaker());
        }

		public static Coroutine Start(IEnumerator task, Breaker breaker = null)
		{
			if (host == null) {
				LogMan.Warning("Cannot find coroutine host");
				return null;
			}
			return host.StartCoroutine(RecersivePerformTask(task, breaker, context: null));
		}

        public static bool IsDestroyState() {
            return host == null || App.Instance.IsExiting;
        }

		public static IEnumerator WaitFor(Coroutine co)
		{
			yield return co;
		}
		
		/// <summary>
		/// Polls once per step against real time, so time scale is ignored; e.g. time 2 started at
		/// realtime 10 keeps yielding until realtime reaches 12. Zero or negative time finishes at
		/// once.
		/// </summary>
		public static IEnumerator WaitForSecondsIgnoreTimeScale(float time) {
            if (time <= 0) {
				yield break;
			}
			float t = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < time + t) {
				yield return null;
			}
        }

		public static IEnumerator WaitForSeconds(float time) {
			if (time <= 0) {
				yield break;
			}
			float t = Time.time;
            while (Time.time < time + t) {
                yield return null;
            }
        }
        
        public interface IYieldable
        {
            IEnumerator GetCoroutine(Breaker breaker);
        }

		public class NamedEnumerator
		{
			public readonly string name;
			public readonly IEnumerator enumerator;
			
			public NamedEnumerator(string name, IEnumerator enumerator)
			{
				this.name = name;
				this.enumerator = enumerator;
			}
			
			public override string ToString()
			{
				return name ?? string.Empty;
			}
		}

		private class InnerContext
		{
			public Exception exception;
		}

		sealed class ParallelObject : IYieldable
		{
			public object[] tasks;

			/// <summary>
			/// Each task is started at once as its own host coroutine sharing the breaker. The
			/// returned enumerator yields those coroutines in order, so the runner waits on each in
			/// turn, and since all are already running the total wait is about that of the slowest.
			/// Unsupported entries, and tasks started with no host, become null and cost one step.
			/// </summary>
			public IEnumerator GetCoroutine(Breaker breaker) 
			{
				Coroutine[] cs = new Coroutine[tasks.Length];
				for (int i = 0; i < tasks.Length; i++)
				{
					if (tasks[i] is Coroutine)
					{
						cs[i] = (Coroutine)tasks[i];
					}
					else if (tasks[i] is IEnumerator)
					{					
						cs[i] = Start((IEnumerator)tasks[i], breaker);
					}
					else if (tasks[i] is IYieldable)
					{
						cs[i] = Start((tasks[i] as IYieldable).GetCoroutine(breaker), breaker);
					}
					else
					{					
						LogMan.Warning("Coroutine parallel cannot perform " + tasks[i] + ", only IEnumerator, IYieldable or Coroutine is allowed");
						cs[i] = null;
					}
				}
				return cs.GetEnumerator();
			}
		}

        /// <summary>
        /// Unsupported tasks only cause a warning; they are still kept and later run as null steps.
        /// </summary>
        public static object Parallel(params object[] tasks) 
		{
			foreach(object task in tasks)
			{				
				if (!(task is IEnumerator) && !(task is Coroutine) && !(task is IYieldable))
				{
					LogMan.Warning(string.Format("Coroutine parallel cannot perform {0}, only IEnumerator, IYieldable or Coroutine is allowed", task));
				}
			}
			return new ParallelObject { tasks = tasks };
		}

		public static object Parallel(IEnumerable tasks) {
			// OfType<object> drops null entries before the array is built.
			return Parallel(tasks.OfType<object>().ToArray());
		}

        /// <summary>
        /// Lets a running Coroutine be waited on as an IYieldable: the constructor starts a watcher
        /// that sets finished when the coroutine ends, and GetCoroutine polls that flag each step.
        /// </summary>
        public sealed class Waitable : IYieldable
		{
            bool finished;

            public Waitable(Coroutine co) {
                Start(Wait(co));
			}

            IEnumerator Wait(Coroutine co) {
                this.finished = false;
                try {
                    yield return co;
                }
                finally {
                    this.finished = true;
                }
            }

            public IEnumerator GetCoroutine(Breaker breaker) {
                while (!this.finished) {
                    yield return null;
                }
            }
        }

		public static void DeferredCall(Action callback, float delayInSeconds) {
			Start(DeferredCallRoutine(callback, delayInSeconds));
		}

        static IEnumerator DeferredCallRoutine(Action callback, float delayInSeconds) {
            yield return new WaitForSeconds(delayInSeconds);
			callback();
		}

		/// <summary>
		/// Written by every RecersivePerformTask level as it ends, so it holds the exception, or
		/// null, of the most recently finished level.
		/// </summary>
		static Exception lastException;

        public static Exception TakeSubCoroutineException() {
			Exception r = lastException;
			lastException = null;
            return r;
		}

		public static readonly WaitForEndOfFrame StaticWaitForEndOfFrame = new WaitForEndOfFrame();

		static IEnumerator RecersivePerformTask(IEnumerator steps, Breaker breaker, InnerContext context)
        {
            Exception ex = null;
			Action invokeDispose = null;			
			try
			{
				// Dispose is added to the host's on-destroy callbacks and removed again in the
				// finally block once this level ends.
				if(steps is IDisposable)
				{
					var d = steps as IDisposable;
					invokeDispose = d.Dispose;
					host.AddOnDestroyCallback(invokeDispose);
				}
				while ((breaker == null || !breaker.isBroken) && MoveNext(steps, out ex))
				{
					var stepResult = steps.Current;
					if(stepResult is IYieldable)
					{
						stepResult = (stepResult as IYieldable).GetCoroutine(breaker);
					}
					if(stepResult is NamedEnumerator)
					{
						stepResult = (stepResult as NamedEnumerator).enumerator;
					}
					// The nested runner is driven by hand and its yields are re-yielded, so the
					// child runs inside this coroutine. E.g. if A yields B and B throws, B's
					// runner stores the exception in its context, A copies it to ex and breaks,
					// and A's finally, which has no context, rethrows it.
					if (stepResult is IEnumerator) 
					{
						var child = new InnerContext();
						var e = RecersivePerformTask(stepResult as IEnumerator, breaker, child);
						while(e.MoveNext())
						{
							yield return e.Current;
						}
						if(child.exception != null)
						{
							ex = child.exception;
							break;
						}
					}
					else if (stepResult == null)
					{
                        // A bare null step waits for the next frame and then for the end of that
                        // frame.
                        yield return null;
                        yield return StaticWaitForEndOfFrame;
					}
					else if (stepResult is WWW || stepResult is WaitForSeconds || stepResult is Coroutine)
					{
                        yield return stepResult;
                        yield return StaticWaitForEndOfFrame;
					}
					else 
					{
						LogMan.Warning("Unknown yield instruction (" + stepResult.GetType() + "): " + stepResult);
						yield return stepResult;
					}
				}
			} 
            finally 
			{
				lastException = ex;
				if(invokeDispose != null)
				{
					host.RemoveOnDestroyCallback(invokeDispose);
				}
				if(steps is IDisposable)
				{
					(steps as IDisposable).Dispose();
				}
				// Nested levels hand the exception to their parent; only the outermost level
				// throws it out of the host's coroutine.
				if(lastException != null)
				{
					if(context != null)
					{
						context.exception = ex;
					}
					else
					{
						throw lastException;
					}
				}
			}			
		}
		
		/// <summary>
		/// The catch has to live here because C# forbids yield return inside a try block that has a
		/// catch clause; a throwing step reads as the end of the sequence plus the exception.
		/// </summary>
		static bool MoveNext(IEnumerator steps, out Exception exception) {
			exception = null;
			try
			{
				return steps.MoveNext();
			}
			catch(Exception ex)
			{
				exception = ex;
				return false;
			}
		}

	}
}
