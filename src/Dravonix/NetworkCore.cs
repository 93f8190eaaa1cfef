/*
 * Network pump and entry point for connecting and running tasks. OnInit must run first, because
 * State, ConnectOnline and the task calls use the connector and task manager it creates. Each
 * Update drains the link's received protocols into the task manager, then checks for a disconnect.
 * A disconnect fails all running tasks with ConnectionLost and resets the connector to
 * NotConnected. DropProcessingProtocols lets a handler stop the rest of the current frame's batch.
 */
using System;
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Common.Security;

namespace Dravonix
{
	public class ConnectSetup
	{
		public ConnectInfo target;
		public Action<RunOnceResult> onFinish;
		public ConnectSetup(ConnectInfo target, Action<RunOnceResult> onFinish)
		{
			this.target = target;
			this.onFinish = onFinish;
		}
	}

	public class RunOnceResult
	{
		public enum Type
		{
			Accpet,
			Reject,
			RejectNeedSyncData,
			FailedInternalError,
			ConnectionLost,
			SilentReject,
		}
		/// <summary>
		/// Commitor maps each kind to a commit outcome, retry or UI prompt.
		/// </summary>
		public RunOnceResult.Type type;
		public int retcode;
		public Result failInfo;
		public object result;

		public RunOnceResult(RunOnceResult.Type type, int retcode, Result failInfo, object result = null)
		{
			this.type = type;
			this.retcode = retcode;
			this.failInfo = failInfo;
			this.result = result;
		}
	}

	public class NetworkCore : Bean<NetworkCore>
	{
		private NetworkTaskMan taskMan;
		private ConnectAndExchangeKey connector;
		private readonly GameLinker link = GameLinker.Instance;
		private readonly List<Protocol> protocols = new List<Protocol>();
		private bool dropCurrentProcessingProtocols = false;

		public NetworkCore()
		{}

		public NetworkState State
		{
			get { return this.connector.State; }
		}

		public override void OnInit()
		{
			this.taskMan = Bean<NetworkTaskMan>.Instance;
			this.connector = new ConnectAndExchangeKey();
		}

		public void ConnectOnline(ConnectSetup setup)
		{
			// Logs out any current link before connecting. CheckCanConnect still requires the
			// connector state to be NotConnected.
			this.connector.Disconnect();
			this.connector.ConnectOnline(setup);
		}

		public void Disconnect()
		{
			this.connector.Disconnect();
		}

		public void RunTaskOnce(NetworkTask task, int serial, Action<RunOnceResult> onFinish)
		{
			this.taskMan.RunOnce(task, onFinish, serial);
		}

		public void Update()
		{
			FetchAndProcessProtocols();
			FetchAndProcessDisconnect();
		}

		// 放弃当前 本帧对尚未处理的协议的处理
		// 原因：从server收到的 【强制重启协议】，应该是这一帧中接收到协议中的最后一个（只处理第1个），处理完args_sync_needreset后，应终止处理，并且关闭连接
		public void DropProcessingProtocols()
		{
			this.dropCurrentProcessingProtocols = true;  // 标志量，告诉协议处理函数，终止处理尚未执行的协议
		}

		private void FetchAndProcessProtocols()
		{
			// Reset at the start of every frame, so a drop request affects only the batch it was
			// raised in.
			this.dropCurrentProcessingProtocols = false; // 每次处理协议剔除此标记

			// The list is reused between frames to avoid allocation, so it is cleared before each
			// fetch.
			this.protocols.Clear();

			// 放到内部变量
			this.link.FetchNewProtocols(this.protocols);

			for (int i = 0; i < this.protocols.Count; ++i)
			{
				// 每次从队列里面取1个，只要有强制重启的协议，就中止所有后续协议的处理。
				this.taskMan.ProcessProtocol(this.protocols[i]);
				// The protocol that set the flag is still fully processed. Only the ones after it
				// in this batch are discarded.
				if (this.dropCurrentProcessingProtocols)
				{
					break;
				}
			}
		}

		private void FetchAndProcessDisconnect()
		{
			// Checked after protocols, so protocols that arrived before the disconnect are handled
			// first.
			if (this.link.FetchDisconnectedEvent())
			{
				// Tasks get their ConnectionLost callbacks before the connector state is set back
				// to NotConnected.
				this.taskMan.OnDisconnect();
				this.connector.OnDisconnect();
			}
		}
	}
}
