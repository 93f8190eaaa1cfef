/*
 * Routes received protocols to the running network tasks and reports each task's outcome. RunOnce
 * gets the task's handler methods from NetworkTaskParser and maps each protocol type to that task.
 * It then starts the task with the given serial. After every protocol it removes each task that
 * reports IsFinished and calls the task's runOnceResult with Accpet, Reject, SilentReject or
 * RejectNeedSyncData. An exception while handling fails only that task with FailedInternalError.
 * OnDisconnect fails every running task with ConnectionLost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRAREL.Common;
using LANRAREL.IO;

namespace Dravonix
{
	public class ProtocolCallback
	{
		public Type protocol;
		public Action<Protocol> onRecv;
		public ProtocolCallback(Type protocol, Action<Protocol> onRecv)
		{
			this.protocol = protocol;
			this.onRecv = onRecv;
		}
	}

	public class NetworkTaskMan : Bean<NetworkTaskMan>
	{
		private class TaskContext
		{
			public readonly NetworkTask task;
			public readonly List<ProtocolCallback> handlers;
			public readonly Action<RunOnceResult> runOnceResult;

			public TaskContext(NetworkTask task, Action<RunOnceResult> runOnceResult)
			{
				this.task = task;
				this.handlers = NetworkTaskParser.ListHandlers(task);
				this.runOnceResult = runOnceResult;
			}
		}

		private class Handler
		{
			public TaskContext context;
			public Action<Protocol> callback;
		}

		/// <summary>
		/// At most one running task can handle a given protocol type. Dictionary.Add throws if
		/// another running task already registered the same type.
		/// </summary>
		private readonly Dictionary<Type, Handler> handlers = new Dictionary<Type, Handler>();
		private  readonly HashSet<TaskContext> taskSet = new HashSet<TaskContext>();

		public NetworkTaskMan()
		{
		}

		// *** 功能1：接收协议，将其转交给task处理；
		// *** 功能2：监听处理使用过程中出现的异常错误（协议处理流程异常）。注意，连接异常不属于协议处理流程异常。
		public void ProcessProtocol(Protocol protocol)
		{
			if (protocol == null)
			{
				return;
			}

			Type type = protocol.GetType();
			Handler handler;
			// A protocol that no running task handles is logged and dropped.
			if (!this.handlers.TryGetValue(type, out handler))
			{
				LogMan.Error("Received invalid protocol type ={0}", type.ToString());
				return;
			}

			// 协议处理
			try
			{
				NetworkTask task = handler.context.task;
				task.BeforeProcess(protocol);
				// BeforeProcess may finish the task by itself, and then the handler is skipped.
				if (!task.IsFinished)
				{
					handler.callback(protocol);
				}
				
				// Sweeps all tasks, not just this one, so any task that finished meanwhile is also
				// reported.
				CallbackAndRemoveFinishedTasks();
			}
			catch (Exception exception)
			{
				LogMan.Error("Exception occured: {0}", exception);

				// The task is removed and its types unregistered before the callback, so the
				// callback can start the same task again.
				this.RemoveTask(handler.context);
				this.UnregisterListeners(handler.context);
				this.InvokeErrorResult(RunOnceResult.Type.FailedInternalError, handler.context);
			}
		}
		
		public void RunOnce(NetworkTask task, Action<RunOnceResult> runOnceResult, int serial)
		{
			if (!this.CheckCanStart(task))
			{
				return;
			}
			
			TaskContext context = new TaskContext(task, runOnceResult);
			this.RegisterListeners(context);
			this.AddAndStart(context, serial);
		}
		
		public void OnDisconnect()
		{
			if(this.taskSet.Count == 0)
			{
				return;
			}

			// Copied and cleared first, so callbacks that start new tasks register them in empty
			// tables and do not change the set being looped over.
			List<TaskContext> temp = this.taskSet.ToList();
			this.taskSet.Clear();
			this.handlers.Clear();
			
			foreach(TaskContext context in temp)
			{
				this.InvokeErrorResult(RunOnceResult.Type.ConnectionLost, context);
			}
		}
		
		private bool CheckCanStart(NetworkTask task)
		{
			if(task == null)
			{
				LogMan.Error("NetworkTaskMan:CheckCanStart( task ), task is null");
				return false;
			}
			if(Contains(task))
			{
				LogMan.Error("NetworkTaskMan:CheckCanStart( task ), task {0} already in set", task);
				return false;
			}
			return true;
		}

		private bool Contains(NetworkTask task)
		{
			// A linear scan by reference, so the same task instance cannot run twice at once.
			// Separate instances of one task class can.
			return this.taskSet.Any(o => (o.task == task));
		}
		
		// 如果某个task的所有协议都已经处理完毕，则移除
		private void CallbackAndRemoveFinishedTasks()
		{
			bool finded;
			do
			{
				finded = false;
				// Stops the foreach after each removal, because changing the set invalidates the
				// enumerator. The do-while then scans again until no finished task is found.
				foreach(TaskContext context in this.taskSet)
				{
					if(context.task.IsFinished)
					{
						this.RemoveTask(context);
						this.UnregisterListeners(context);
						this.InvokeFinishResult(context);
						finded = true;
						break;
					}
				}
			}
			while(finded);
		}

		#region 协议handler管理

		private void RegisterListeners(TaskContext context)
		{
			LogMan.Verbose("Register task {0} [{1}]", context.task, string.Join(",", context.handlers.Select(o => o.protocol.Name).ToArray()));

			foreach (ProtocolCallback pair in context.handlers)
			{
				Handler handler = new Handler { context = context, callback = pair.onRecv };
				this.handlers.Add(pair.protocol, handler);
			}
		}
		
		private void UnregisterListeners(TaskContext context)
		{
			LogMan.Verbose("Remove task {0} [{1}]", context, string.Join(",", context.handlers.Select(o => o.protocol.Name).ToArray()));

			foreach (ProtocolCallback pair in context.handlers)
			{
				this.handlers.Remove(pair.protocol);
			}
		}

		#endregion

		#region Task 基础管理

		private void AddAndStart(TaskContext context, int commitserial)
		{
			this.taskSet.Add(context);
			// Added before Start. A task that finishes inside Start is still reported by the next
			// sweep, which ProcessProtocol runs after each protocol.
			context.task.Start(commitserial);
		}
		
		private void RemoveTask(TaskContext context)
		{
			this.taskSet.Remove(context);
		}
				
		#endregion

		#region Callback helper
		
		private void InvokeFinishResult(TaskContext context)
		{
			if (context.runOnceResult != null)
			{							
				NetworkTask task = context.task;
				if (task.IsSuccessed)
				{
					// Success always reports return code 0, along with the task's fail info and
					// result.
					context.runOnceResult(new RunOnceResult(RunOnceResult.Type.Accpet, 0, task.GetFailInfo(), task.GetResult()));
				}
				else
				{
					RunOnceResult.Type type;
					// Resync takes precedence over silent. A task marked both is reported as
					// RejectNeedSyncData.
					if (task.IsResync)
					{
						type = RunOnceResult.Type.RejectNeedSyncData;
					}
					else if (task.IsSilent)
					{
						type = RunOnceResult.Type.SilentReject;
					}
					else
					{
						type = RunOnceResult.Type.Reject;
					}
					
					context.runOnceResult(new RunOnceResult(type, task.GetRetCode(), task.GetFailInfo()));
				}
			}
		}

		private void InvokeErrorResult(RunOnceResult.Type errorType, TaskContext context)
		{
			if (context.runOnceResult != null)
			{
				// Error results always carry code 0 and Result.Failed.
				context.runOnceResult(new RunOnceResult(errorType, 0, Result.Failed));
			}
		}

		#endregion
	}
}
