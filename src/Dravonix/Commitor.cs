/*
 * Drives one network commit at a time, from request to final result. Commit stores a Context and
 * tries the task once. If the core is not connected, it connects first and runs the task from the
 * connect callback. Failures are sorted in OnRecvFailed: rejects may wait for the UI to
 * acknowledge, a sync reject disconnects, and a lost connection retries until maxTry. After that,
 * Update later shows a retry prompt or a server status message taken from shared state under
 * mutex. The pending WaitResult finishes in FinishCommit, which also clears context so the next
 * Commit is accepted.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;

namespace Dravonix
{
	public class Commitor
	{
		private ICommitorUI ui;
		private INetworkAdapterInfo adapterInfo;
		private Context context;
		/// <summary>
		/// The shared core instance that owns the connection and runs tasks.
		/// </summary>
		private readonly NetworkCore core = Bean<NetworkCore>.Instance;
		/// <summary>
		/// Guards needShowFailUI and lastFailedServerStatus, which SetFailStatusForUI may write
		/// from a server-status request callback while Update reads them.
		/// </summary>
		private readonly object mutex = new object();

		public Commitor()
		{
		}

		public WaitResult<CommitResult> Commit(NetworkTask task, ConnectInfo connInfo, int serial)
		{
			Context income = new Context(task, connInfo, serial);
			if (CheckCanCommit(income))
			{
				return StartCommit(income);
			}
			else
			{
				// A refused commit returns an already-finished Reject with code 0 and does not
				// touch the current context.
				CommitResult reject = new CommitResult(CommitResult.Type.Reject, 0);
				WaitResult<CommitResult> result = WaitResult<CommitResult>.CreateFinished(reject);
				return result;
			}
		}

		// 仅供测试用，线上不采用
		public WaitResult<CommitResult> DebugGetLocalResultImmediate(NetworkTask task)
		{
			try
			{
				task.LocalDebugRun();
				Global.Assert(task.IsFinished, Result.NetworkTaskLocalRunNotFinished);
				if (task.IsSuccessed)
				{
					// Builds the result from the task's local run without any connection: Accpet
					// carries the task result, Reject carries its return code.
					return WaitResult<CommitResult>.CreateFinished(new CommitResult(CommitResult.Type.Accpet, 0, task.GetResult()));
				}
				else
				{
					return WaitResult<CommitResult>.CreateFinished(new CommitResult(CommitResult.Type.Reject, task.GetRetCode()));
				}
			}
			catch (System.Exception e)
			{
				LogMan.Warning("DebugGetLocalResultImmediate {0}", e);
				// Any exception becomes a finished Reject with code -1, matching the
				// internal-error code used elsewhere.
				return WaitResult<CommitResult>.CreateFinished(new CommitResult(CommitResult.Type.Reject, -1));
			}
		}

		public void SetUI(ICommitorUI ui)
		{
			this.ui = ui;

			// A UI attached in the middle of a commit gets OnCommitBegin now, so it matches the
			// running commit.
			if (IsInCommit && ui != null)
			{
				ui.OnCommitBegin();
			}
		}

		public void SetAdapterInfo(INetworkAdapterInfo adapterInfo)
		{
			this.adapterInfo = adapterInfo;
		}

		// 对外提供状态信息
		public bool IsInCommit
		{
			get { return context != null; }
		}

		public int Tried
		{
			// Counts attempts in the current commit. It reads 0 when idle.
			get { return context != null ? context.tried : 0; }
		}

		/// <summary>
		/// Must be called regularly: the fail UI that OnConnectionLost arranges is only shown from
		/// here.
		/// </summary>
		public void Update()
		{
			CheckShowFailUI();
		}

		public void OnDisconnect()
		{
			// Drops the commit context so IsInCommit reads false. Connect and run callbacks that
			// arrive afterwards find context null, log an error and return.
			context = null;
		}

		private bool CheckCanCommit(Context income)
		{
			// 注意：context为null 不必然ui为null，如CommitQueue提交多罐，此时context终将为null
			
			if (context != null)
			{
				LogMan.Warning("Commitor.Commit(): still in commit {0}", context.task);
				return false;
			}
			if (income.task == null)
			{
				LogMan.Warning("Commitor.Commit(): task is null");
				return false;
			}
			if (income.connInfo == null)
			{
				LogMan.Warning("CheckCanCommit(): connInfo is null");
				return false;
			}

			LogMan.Verbose("Commitor.Commit(): task {0}", income.task);

			return true;
		}

		private WaitResult<CommitResult> StartCommit(Context income)
		{
			// Context is set before any network call, because the callbacks below read it.
			context = income;
			
			LogMan.Verbose("Commit begin {0}", context.task);
			
			NotifyUICommitBegin();
			RunCommitOnce();
			
			return income.waitResult;
		}

		private void FinishCommit(CommitResult.Type type, int retcode, Result failInfo, object result)
		{
			NotifyUICommitEnd();

			WaitResult<CommitResult> waitResult = context.waitResult;
			LogMan.Verbose("Commit end {0}", context.task);
			// Context is cleared before the result is published, so a continuation of waitResult
			// can start a new Commit.
			context = null;
			
			// With a UI attached, a sync reject shows the reboot prompt and leaves waitResult
			// unfinished. Without a UI, the result is published as usual.
			if (type == CommitResult.Type.RejectNeedSyncData && ui != null)
			{
				ui.WaitShowNeedReboot(retcode, failInfo);
			}
			else
			{
				waitResult.SetFinish(new CommitResult(type, retcode, result));
			}
		}

		private void RunCommitOnce()
		{
			// Each attempt counts, including the connect step. For example, when maxTry is 3, a
			// third lost connection stops retrying.
			++context.tried;
			LogMan.Verbose("commit try: {0}", context.tried);

			if (core.State == NetworkState.NotConnected)
			{
				if (IsNetworkReachable())
				{
					core.ConnectOnline(
						new ConnectSetup(context.connInfo, OnConnectFinish));
				}
				else
				{
					// An unreachable network skips the connect and asks the user whether to retry.
					ShowInputNeedRetry();
				}
			}
			else if (core.State == NetworkState.Online)
			{
				core.RunTaskOnce(context.task, context.serial, OnRunOnceFinish);
			}
			else
			{
				// Covers states such as ConnectAndCheckIndentity, where a connect is already in
				// progress.
				LogMan.Warning("Commitor.RunCommitOnce() in bad state {0}", core.State);
				FinishCommit(CommitResult.Type.Reject, 0, Result.None, null);
			}
		}

		private void OnConnectFinish(RunOnceResult result)
		{
			if (result == null || context == null)
			{
				LogMan.Error("Commitor.OnConnectFinish(): bad result or context");
				return;
			}

			// A successful connect goes straight on to run the task with the same serial.
			if (result.type == RunOnceResult.Type.Accpet)
			{
				core.RunTaskOnce(context.task, context.serial, OnRunOnceFinish);
			}
			else
			{
				OnRecvFailed(result);
			}
		}

		private void OnRunOnceFinish(RunOnceResult result)
		{
			if (result == null || context == null)
			{
				LogMan.Error("Commitor.OnRunOnceFinish(): bad result or context");
				return;
			}

			if (result.type == RunOnceResult.Type.Accpet)
			{
				FinishCommit(CommitResult.Type.Accpet, 0, result.failInfo, result.result);
			}
			else
			{
				OnRecvFailed(result);
			}
		}

		private void OnRecvFailed(RunOnceResult result)
		{
			switch (result.type)
			{
				case RunOnceResult.Type.Reject:
					// A plain reject finishes only after the UI acknowledges it, or at once when
					// there is no UI.
					ShowError(result.retcode, delegate() {
						FinishCommit(CommitResult.Type.Reject, result.retcode, result.failInfo, null);
					});
					break;
				case RunOnceResult.Type.RejectNeedSyncData:
					// 强制重启
					core.Disconnect();
					// Disconnects and makes the core stop handling the rest of this frame's
					// protocols before the sync reject is reported.
					core.DropProcessingProtocols();
					FinishCommit(CommitResult.Type.RejectNeedSyncData, result.retcode, result.failInfo, null);
					break;
				case RunOnceResult.Type.FailedInternalError:
					// An internal error is reported as a sync reject but keeps the connection
					// open.
					FinishCommit(CommitResult.Type.RejectNeedSyncData, result.retcode, result.failInfo, null);
					break;
				case RunOnceResult.Type.SilentReject:
					FinishCommit(CommitResult.Type.Reject, result.retcode, result.failInfo, null);
					break;
				case RunOnceResult.Type.ConnectionLost:
					OnConnectionLost();
					break;
				default:
					Global.Assert(false, "not implemented type {0}", result.type);
					break;
			}
		}

		private void OnConnectionLost()
		{
			// Retries at once while tries remain. Otherwise it only records fail status, and
			// Update shows it later.
			if (CanRetry())
			{
				RunCommitOnce();
			}
			else
			{
				string serverStatusUrl = context != null ? context.connInfo.statusServerUrl : null;

				// 网络是否可连到服务器
				if (IsNetworkReachable())
				{ 
					// 从服务器查询连接失败的详细信息
					ThreadPool.AddTask(new RequestServerStatusTask(serverStatusUrl, SetFailStatusForUI));
				}
				else
				{
					SetFailStatusForUI(null);
				}
			}
		}

		private void SetFailStatusForUI(string serverStatus)
		{
			lock (mutex)
			{
				if(context != null)
				{
					// Only recorded while a commit is still active, so a status that arrives after
					// the commit ended is dropped.
					context.lastFailedServerStatus = serverStatus;
					context.needShowFailUI = true;
				}
			}
		}

		private bool FetchShowFailStatus(out string status)
		{
			bool needShow = false;
			status = null;

			lock (mutex)
			{
				// Reads the flag and clears it in one locked step, so each failure is shown at
				// most once.
				if(context != null && context.needShowFailUI)
				{
					needShow = true;
					status = context.lastFailedServerStatus;
					context.lastFailedServerStatus = null;
					context.needShowFailUI = false;
				}
			}

			return needShow;
		}

		private void CheckShowFailUI()
		{
			string serverStatus;
			if (FetchShowFailStatus(out serverStatus))
			{
				// An empty status, or one that starts with "OK", means the server reports no
				// problem, so the user is offered a retry instead of a message.
				if ( string.IsNullOrEmpty(serverStatus) || serverStatus.StartsWith("OK") )
				{
					ShowInputNeedRetry();
				}
				else
				{
					ShowServerStatus(serverStatus);
				}
			}
		}

		private bool CanRetry()
		{
			// For example, when commit_retry_max is 2, maxTry is 3, so attempts 1 and 2 retry and
			// attempt 3 does not.
			return context != null && context.tried < context.maxTry;
		}

		#region Operator of UI

		private void OnInputNeedRetryResult(bool needRetry)
		{
			if (needRetry)
			{
				// Resetting tried gives a full new round of attempts. OnConnectionLost then sees
				// CanRetry true and runs a new attempt.
				context.tried = 0;
				OnConnectionLost();
			}
			else
			{
				// Declining a retry, or closing a server message, ends the commit as Reject with
				// Result.Failed.
				FinishCommit(CommitResult.Type.Reject, 0, Result.Failed, null);
			}
		}

		private void ShowError(int retcode, Action finish)
		{
			// Without a continuation there is nothing to finish, so nothing is shown.
			if (finish == null)
			{
				return;
			}

			if (ui != null)
			{
				ui.WaitShowReject(retcode, finish);
			}
			else
			{
				finish();
			}
		}

		private void ShowInputNeedRetry()
		{
			if (ui != null)
			{
				ui.WaitInputNeedRetry(OnInputNeedRetryResult);
			}
			else
			{
				LogMan.Warning("Commitor.ShowInputNeedRetry(), No ui");
				OnInputNeedRetryResult(false);
			}
		}

		private void ShowServerStatus(string status)
		{
			if (ui != null)
			{
				// Closing the message always counts as declining a retry.
				ui.WaitShowMessage(status, delegate() { OnInputNeedRetryResult(false); });
			}
			else
			{
				LogMan.Warning("Commitor.WaitShowMessage(), No ui");
				OnInputNeedRetryResult(false);
			}
		}

		private void NotifyUICommitBegin()
		{
			if (ui != null)
			{
				ui.OnCommitBegin();
			}
		}

		private void NotifyUICommitEnd()
		{
			if (ui != null)
			{
				ui.OnCommitEnd();
			}
		}

		#endregion

		private bool IsNetworkReachable()
		{
			if (adapterInfo == null)
			{
				// With no adapter info set, the network is assumed reachable and a connect is
				// attempted.
				return true;
			}
			return adapterInfo.IsReachable();
		}

		private class Context
		{
			public readonly NetworkTask task;
			public readonly ConnectInfo connInfo;
			public readonly int maxTry;
			public readonly int serial;
			public readonly WaitResult<CommitResult> waitResult;
			public int tried;
			public bool needShowFailUI;
			public string lastFailedServerStatus;

			public Context(NetworkTask task, ConnectInfo connInfo, int serial)
			{
				this.task = task;
				this.connInfo = connInfo;
				this.tried = 0;
				this.serial = serial;
				// At least one attempt is made: a negative configured retry count is clamped to 0,
				// giving maxTry 1.
				this.maxTry = 1 + Math.Max(Config.clientconst.commit_retry_max, 0);
				this.waitResult = new WaitResult<CommitResult>();
				this.needShowFailUI = false;
				this.lastFailedServerStatus = null;
			}
		}
	}
}
