/*
 * Single client-side link manager over the LANRAREL IO layer. IO callbacks buffer received
 * protocols and a one-shot disconnect flag under separate locks. NetworkCore drains both each
 * frame through FetchNewProtocols and FetchDisconnectedEvent. Open starts the client, but the
 * session and Connected status are set only when OnAddSession arrives, and Send drops protocols
 * until then. Logout closes the session and marks the link NotConnected. The session field is
 * cleared only by OnDelSession or OnAbortSession, and Open refuses to run while it is still set.
 */
using System;
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.IO;

namespace Dravonix
{
	public class GameLinker : Manager
	{
		public static readonly GameLinker Instance = new GameLinker();
		
		private Session session;
		private LinkState status;
		private CloseCode closeCode;
		
		private readonly object statusLock = new object();
		private readonly object linkCloseCodeLock = new object();
		
		private readonly object receivedProtocolsLock = new object();
		private readonly object receivedDisconnectLock = new object();
		private readonly List<Protocol> receivedProtocols = new List<Protocol>();
		private bool disconnectedEvent = false;
		
		static GameLinker()
		{
			// Runs once when the type is first used, so protocol types are registered before
			// Instance is handed out.
			LANRAREL.ProtocolList.RegisterProtocols();
		}

		public GameLinker() : base()
		{}

		public bool Open(string hostName, int port)
		{
			try
			{
				if(!CheckCanOpen(hostName, port))
				{
					return false;
				}

				// Clears a leftover disconnect flag, so the single-event assert in
				// SetDisconnectEvent holds for the new connection.
				this.disconnectedEvent = false;
				HostName = hostName;
				Port = port;
				// A null return from RunClient counts as a failed open, like an exception does.
				if (Protocol.RunClient(this) == null)
				{
					return false;
				}
				PollIO.Init();
			}
			catch (Exception e)
			{
				LogMan.Warning("GameSession.Open {0}", e.Message);
				return false;
			}
			return true;
		}

		public bool SetOSecurity(Security.Type type, Octets key)
		{
			return SetOSecurity(this.session, type, key);
		}

		public bool SetISecurity(Security.Type type, Octets key)
		{
			return SetISecurity(this.session, type, key);
		}
		
		public void Send(Protocol protocol)
		{
			// Sends silently do nothing when there is no session, the link is not Connected, or
			// the protocol is null.
			if(this.session != null && this.Status == LinkState.Connected && protocol != null)
			{	
				LogMan.Protocol("Send {0}", StringUtil.Format(protocol));
				Send(this.session, protocol);
			}
		}
		
		public void FetchNewProtocols(List<Protocol> newProtocols)
		{
			lock (this.receivedProtocolsLock)
			{
				if (this.receivedProtocols.Count > 0)
				{
					// Copies and clears under the lock, so each received protocol is handed out
					// once. Logging happens outside the lock.
					newProtocols.AddRange(this.receivedProtocols);
					this.receivedProtocols.Clear();
				}
			}
			
			for (int i = 0; i < newProtocols.Count; ++i)
			{
				LogMan.Protocol("Recv {0}", StringUtil.Format(newProtocols[i]));
			}
		}
		
		public bool FetchDisconnectedEvent()
		{
			bool result;
			lock (this.receivedDisconnectLock)
			{
				// Read and reset together, so a disconnect is reported to exactly one caller.
				result = this.disconnectedEvent;
				this.disconnectedEvent = false;
			}
			
			if (result)
			{
				LogMan.Log("GameLinker: Took disconnect event");
			}
			
			return result;
		}

		public void Logout()
		{
			LogMan.Log("GameLinker:Logout");
			if (this.session != null)
			{
				Close(this.session);
			}
			// Status and close code are set here directly. The session field stays until the IO
			// layer reports the session deleted.
			this.Status = LinkState.NotConnected;
			this.LinkCloseCode = LANRAREL.IO.CloseCode.CLOSE_ACTIVE;
		}

		public override string Identification()
		{
			return "GameLinker";
		}

		public override string ToString()
		{
			LinkState state = this.Status;
			CloseCode closeCode = this.LinkCloseCode;
			// The close code is printed both as hex and by name.
			return string.Format("Status={0}:{1}, LinkCloseCode={2:X}:{3}", (int)state, state, (int)closeCode, closeCode);
		}

		public LinkState Status
		{
			get
			{
				lock (this.statusLock)
				{
					return this.status;
				}
			}
			set
			{
				lock (this.statusLock)
				{
					this.status = value;
					LogMan.Verbose("GameLinker:Status ={0}:{1}", (int)value, value);
				}
			}
		}

		public CloseCode LinkCloseCode
		{
			get
			{
				lock (this.linkCloseCodeLock)
				{
					return this.closeCode;
				}
			}
			set
			{
				lock(this.linkCloseCodeLock)
				{
					this.closeCode = value;
					LogMan.Verbose("GLinkClient:CloseCode={0:X}", (int)value);
				}
			}
		}

		public override void OnRecvProtocol(Session session, Protocol protocol)
		{
			if(protocol != null)
			{
				lock (this.receivedProtocolsLock)
				{
					// Only buffers the protocol. Handling happens later, when the update loop
					// fetches it.
					this.receivedProtocols.Add(protocol);
				}
			}
		}

		protected internal override void OnConnectOpenFail()
		{
			// A failed open is reported the same way as a dropped session, so NetworkCore fails
			// the pending connect task.
			this.SetDisconnectEvent();
			LogMan.Log("GameLinker OnConnectOpenFail");
		}

		protected internal override void OnAddSession(Session session)
		{
			if(CheckCanAdd(session))
			{
				SetSession(session);
			}
		}
		
		protected internal override void OnDelSession(Session income)
		{
			this.ClearSession(income);
			this.SetDisconnectEvent();
		}
		
		protected internal override void OnAbortSession(Session income)
		{
			this.ClearSession(income);
			this.SetDisconnectEvent();
		}
		
		private void SetDisconnectEvent()
		{
			lock (this.receivedDisconnectLock)
			{
				// Only one pending disconnect is expected. Open clears the flag before each new
				// connection.
				Global.Assert(!this.disconnectedEvent, "SetDisconnectEvent() must be no disconnect event");
				this.disconnectedEvent = true;
			}
		}
		
		private bool CheckCanOpen(string hostName, int port)
		{
			if (this.session != null)
			{
				LogMan.Error("GameLinker.Open(), last session not close!!!");					
				return false;
			}
			return true;
		}
		
		private bool CheckCanAdd(Session income)
		{
			if (income == null)
			{
				LogMan.Error("GLinkClient:OnAddSession, income session is null");
				return false;
			}
			else if (this.session != null)
			{
				LogMan.Error("GLinkClient:OnAddSession, already has a session");
				return false;
			}
			
			LogMan.Verbose("GameLinker:OnAddSession, session={0}, Status={1}", income, this.Status);
			return true;
		}

		private void SetSession(Session income)
		{
			// Security is installed on the session before it is published in this.session and the
			// status becomes Connected.
			SetOSecurity(income, Security.Type.CompressArc4, null);
			SetISecurity(income, Security.Type.DecompressArc4, null);

			this.session = income;
			this.Status = LinkState.Connected;
		}

		private void ClearSession(Session income)
		{
			if(income != null)
			{
				// The session's close code moves into LinkCloseCode, and the session's own code is
				// reset to None.
				this.LinkCloseCode = income.errcode;
				income.errcode = LANRAREL.IO.CloseCode.None;
			}
			
			this.session = null;
			this.Status = LinkState.NotConnected;
		}
	}
}
