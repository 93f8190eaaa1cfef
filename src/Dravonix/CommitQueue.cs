/*
 * Runs queued commit steps strictly one after another and reports a single combined result for the
 * whole batch. Each step is a function returning a pending result. Steps are added before
 * CommitAll, which starts the chain once and always returns the same waitAll object. That object
 * finishes on the first non-accept result, on a null result or a thrown exception (as Reject with
 * code -1), or, once the queue empties, with the last accepted result.
 */
using System;
using System.Collections.Generic;
using LANRAREL.Common;

namespace Dravonix
{
	public class SerialCounter : Bean<SerialCounter>
	{
		private int serial = 1;

		public SerialCounter()
		{
		}

		public int TakeSerial()
		{
			// Pre-increments from 1, so the first call returns 2 and each later call returns one
			// more.
			return ++this.serial;
		}
	}

	public class CommitQueue
	{
		/// <summary>
		/// Set once by CommitAll. From then on Add fails its assert and later CommitAll calls only
		/// return waitAll again.
		/// </summary>
		private bool stared;
		private readonly Queue<Func<WaitResult<CommitResult>>> queue = new Queue<Func<WaitResult<CommitResult>>>();
		private readonly WaitResult<CommitResult> waitAll = new WaitResult<CommitResult>();

		public CommitQueue()
		{
		}

		public void Add(Func<WaitResult<CommitResult>> task)
		{
			Global.Assert(task != null && !this.stared);

			this.queue.Enqueue(task);
		}

		public WaitResult<CommitResult> CommitAll()
		{
			if(!this.stared)
			{
				this.stared = true;
				// Passing null means an empty queue finishes at once with a new Accpet result with
				// code 0.
				this.NextTaskOrAccpet(null);
			}

			return this.waitAll;
		}

		private void NextTaskOrAccpet(CommitResult result)
		{
			if (!this.HaveTask())
			{
				this.FinishAccept(result);
			}
			else
			{
				this.RunNextTask();
			}
		}

		private void RunNextTask()
		{
			WaitResult<CommitResult> waitResult = null;
			Func<WaitResult<CommitResult>> task = this.queue.Dequeue();
			try
			{
				waitResult = task();
				// A non-null result continues the chain in OnTaskResult when it finishes. That may
				// be later, or at once if it is already finished.
				if(waitResult != null)
				{
					waitResult.OnFinish(this.OnTaskResult);
				}
			}
			catch (Exception ) // 如果不生成state，在rebuildall里面产生这个问题。进入游戏结界面就不再刷新，只能强制退出游戏
			{
				// Returning here stops the chain: no further task is dequeued after an exception.
				this.FinishInternalError();
				return;
			}
			// A task that returns null counts as done, and the next task runs synchronously in
			// this call.
			if(waitResult == null)
			{
				this.NextTaskOrAccpet(null);
			}
		}

		private void OnTaskResult(CommitResult result)
		{
			if(result == null)
			{
				this.FinishInternalError();
			}
			else if(result.type != CommitResult.Type.Accpet)
			{
				this.FinishReject(result);
			}
			else
			{
				// The accepted result is carried forward, so a batch whose tasks all accept
				// finishes with the last task's result.
				this.NextTaskOrAccpet(result);
			}
		}

		private bool HaveTask()
		{
			return this.queue.Count != 0;
		}

		private void FinishInternalError()
		{
			this.waitAll.SetFinish(new CommitResult(CommitResult.Type.Reject, -1));
		}

		private void FinishAccept(CommitResult result)
		{
			if(result != null)
			{
				Global.Assert(result.type == CommitResult.Type.Accpet);
				this.waitAll.SetFinish(result);
			}
			else
			{
				this.waitAll.SetFinish(new CommitResult(CommitResult.Type.Accpet, 0));
			}
		}

		private void FinishReject(CommitResult result)
		{
			Global.Assert(result.type != CommitResult.Type.Accpet);
			this.waitAll.SetFinish(result);
		}
	}
}
