/*
 * One-shot completion signals for coroutine code. A WaitResult is finished once by SetFinish;
 * callbacks added with OnFinish run at that moment, or at once if it is already finished, and Wait
 * yields until the flag is set. The generic form also stores a result, which later SetFinish calls
 * cannot replace.
 */
using System;
using System.Collections;

namespace Dravonix
{
    public class WaitResult<TResult>
    {
        private bool finished;
        private TResult result;
		private Action<TResult> onFinish;

		public WaitResult() { }

        public bool IsFinished
        {
            get { return finished; }
        }

        public TResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Callbacks accumulate in one multicast delegate and run in order of registration;
        /// returning this lets calls be chained.
        /// </summary>
        public WaitResult<TResult> OnFinish(Action<TResult> onFinish)
        {
            if (finished)
                onFinish(result);
            else
                this.onFinish += onFinish;
            return this;
        }

        /// <summary>
        /// The cast runs before any state changes, so a failed cast logs a warning, rethrows the
        /// exception and leaves the object unfinished.
        /// </summary>
        public void SetFinish(object result)
        {
            if (!finished)
            {
				this.result = CastWithWarning(result);
                finished = true;
                if (onFinish != null)
                {
                    onFinish(this.result);
                    // Cleared after running, so each callback runs once.
                    onFinish = null;
                }
            }
        }

        public void SetFinish(TResult result)
        {
            if (!finished)
            {
                this.result = result;
                finished = true;
                if (onFinish != null)
                {
                    onFinish(this.result);
                    onFinish = null;
                }
            }
        }

        /// <summary>
        /// Yields null while unfinished; in a Unity coroutine that rechecks once per frame.
        /// </summary>
        public virtual IEnumerator Wait()
        {
            while (!IsFinished)
            {
                yield return null;
            }
        }

        /// <summary>
        /// OnFinish on the returned object runs its callback at once, and Wait ends immediately.
        /// </summary>
        public static WaitResult<TResult> CreateFinished(TResult result)
        {
			var w = new WaitResult<TResult>();
            w.SetFinish(result);
            return w;
        }

		private static TResult CastWithWarning(object result)
		{
			try 
			{
				return (TResult)result;
			}
			catch(Exception)
			{
				LogMan.Warning("WaitResult: Cannot cast from {0} to {1}", result==null?"null":result.GetType().ToString(), typeof(TResult));
				throw;
			}
		}
    }

	public class WaitResult
	{
		private bool finished;
		private Action onFinish;

		public WaitResult() { }

		public bool IsFinished
		{
			get { return finished; }
		}

		/// <summary>
		/// Follows the same rules as the generic form but returns nothing, so calls cannot be
		/// chained.
		/// </summary>
		public virtual void OnFinish(Action onFinish)
		{
			if (finished)
				onFinish();
			else
				this.onFinish += onFinish;
		}

		public virtual void SetFinish()
		{
			if (!finished)
			{
				finished = true;
				if (onFinish != null)
				{
					onFinish();
					onFinish = null;
				}
			}
		}

		public virtual IEnumerator Wait()
		{
			while (!IsFinished)
			{
				yield return null;
			}
		}

		public static WaitResult CreateFinished()
		{
			var w = new WaitResult();
			w.SetFinish();
			return w;
		}
	}
}
