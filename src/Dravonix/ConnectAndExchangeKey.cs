/*
 * Connects to a server and reports the outcome through the setup's onFinish callback. It picks a
 * random server and port, opens the link, then runs TaskConnectOnline through the task manager.
 * The state moves from NotConnected to ConnectAndCheckIndentity and then to Online or back to
 * NotConnected. Disconnect only logs out the link; the state returns to NotConnected when
 * NetworkCore calls OnDisconnect after the link reports the disconnect.
 */
using System;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.IO;

namespace Dravonix
{
	class ConnectAndExchangeKey
	{
		/// <summary>
		/// NetworkCore.State reads this value, and Commitor uses it to decide whether to connect or
		/// to run the task directly.
		/// </summary>
		private NetworkState state = NetworkState.NotConnected;
		private ConnectSetup setup;
		private int port;
		private readonly NetworkTaskMan taskMan = Bean<NetworkTaskMan>.Instance;
		private readonly GameLinker link = GameLinker.Instance;

		public ConnectAndExchangeKey()
		{
		}

		public void Disconnect()
		{
			link.Logout();
		}
		public NetworkState State
		{
			get { return this.state; }
		}
		public void ConnectOnline(ConnectSetup setup)
		{
			if (!this.CheckCanConnect(setup))
			{
				if (setup != null && setup.onFinish != null)
				{
					// Bad state or bad input is reported as FailedInternalError, which Commitor
					// turns into a sync reject.
					setup.onFinish(new RunOnceResult(RunOnceResult.Type.FailedInternalError, 0, Result.Failed));
				}
				return;
			}

			ConfRandomServer target = setup.target.server.GetRandomServer();
			Global.Assert(target != null, "Random server is null");

			this.port = target.GetRandomPort();
			LogMan.Log("connect {0}:{1}", target.address, this.port);
			if (!this.link.Open(target.address, this.port))
			{
				// A failed open reports Reject and leaves the state at NotConnected, so a later
				// connect is allowed.
				setup.onFinish(new RunOnceResult(RunOnceResult.Type.Reject, 0, Result.Failed));
				return;
			}
			// Stored before the task starts, so OnConnectFinish can find the caller's callback.
			this.setup = setup;
			this.state = NetworkState.ConnectAndCheckIndentity;
			// Serial 0 is used here. A commit's own serial is passed only to the task it runs.
			this.taskMan.RunOnce(new TaskConnectOnline(setup.target), this.OnConnectFinish, 0);
		}

		public void OnDisconnect()
		{
			this.state = NetworkState.NotConnected;
		}

		private void OnConnectFinish(RunOnceResult result)
		{
			if (result.type == RunOnceResult.Type.Accpet)
			{
				this.state = NetworkState.Online;

				// OnConnect fires only when the payload has the expected result type; otherwise
				// the state still becomes Online.
				TaskConnectOnline.Result resultObj = result.result as TaskConnectOnline.Result;
				if (this.setup != null && this.setup.target.OnConnect != null &&
					resultObj != null)
				{
					this.setup.target.OnConnect(new DataServer
					{
						userid = resultObj.userid,
						zoneid = resultObj.zoneid,
						mode = resultObj.mode,
						serverid = resultObj.serverid,
					});
				}
			}
			else
			{
				this.state = NetworkState.NotConnected;
			}

			ConnectSetup setup = this.setup;
			// Cleared before the callback, so the callback can start another connect without
			// failing the setup assert in CheckCanConnect.
			this.setup = null;
			if (setup != null)
			{
				setup.onFinish(result);
			}
		}

		private bool CheckCanConnect(ConnectSetup setup)
		{
			if (this.state != NetworkState.NotConnected)
			{
				LogMan.Warning("ConnectAndExchangeKey.Login: bad state {0}", this.state);
				return false;
			}

			// Requires at least one server address, because ConnectOnline then picks a random
			// server from that list.
			if (setup == null || setup.onFinish == null ||
				setup.target.server == null || setup.target.server.address_list == null
				|| setup.target.server.address_list.Length == 0)
			{
				LogMan.Warning("ConnectAndExchangeKey.Login: param setup is null, or has some null component");
				return false;
			}

			Global.Assert(this.setup == null, "CheckCanLogin, already have setup");

			return true;
		}
	}
}
