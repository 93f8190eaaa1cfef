/*
 * Bridges one connection and a shared Manager. Clone builds sessions that each get their own input
 * stream, output queue and watchdog while sharing the manager. OnRecv appends input to the stream
 * and dispatches each decoded protocol to the manager. Send encodes protocols into the queue,
 * which OnSend drains into the output buffer under ilock.
 */
using System;
using System.Net;
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Common.Security;

namespace LANRAREL.IO {

	public sealed class Session : NetSession {
		internal Manager manager;
		private Stream ism;
		private LinkedList<OctetsStream> os;
		private WatchDog timer;
		public Session(Manager m) {
			manager = m;
			timer = new WatchDog();
		}
		private Session(int isize, int osize, int ssize, Security ise, Security ose)
		: base(isize, osize, ssize, ise, ose){}
		/// <summary>
		/// On any exception the message is logged and null is returned instead of a session.
		/// </summary>
		public override object Clone() {
			try {
				Session _s = new Session(ibuffer.capacity(), obuffer.capacity(), isecbuf.capacity(), isec, osec);
				_s.ism = new Stream(_s);
				_s.os = new LinkedList<OctetsStream>();
				_s.timer = new WatchDog();
				_s.manager = this.manager;

				return _s;
			} catch (Exception e) {
				Dravonix.LogMan.Log(e.Message);
			}
			return null;
		}
		public override string Identification() {
			return manager.Identification();
		}
		public override IPEndPoint OnCheckAddress(IPEndPoint sa) {
			return manager.OnCheckAddress(sa);
		}
		internal override void OnOpen() {
			timer.Reset();
			manager.AddSession(this);
		}
		internal override void OnClose() {
			manager.DelSession(this);
		}
		public override void OnAbort() {
			manager.AbortSession(this);
		}
		private long timestamp;
		public long getTimestamp() { return timestamp; }
		internal override void OnRecv() {
			timestamp = WatchDog.GetTime ();
			timer.Reset();
			try {
			// New bytes go after whatever is already in ism, so input left over from earlier reads
			// comes first.
			Octets temp = Input();
			ism.insert(ism.size(), temp);
			temp.clear();
				Protocol proto;
				// Decode runs until it returns null, so several protocols from one read are
				// dispatched in arrival order.
				while ((proto = Protocol.Decode(ism)) != null) {
					DispatchToManager(manager, proto);
				}
			} catch (ProtocolException) {
				Close(CloseCode.CLOSE_ONERROR);
			}
		}

		private void DispatchToManager(Manager manager, Protocol protocol) {
			try {
				protocol.Process(manager, this);
			} catch (ProtocolException pe) {
				Dravonix.LogMan.Error ("ProtocolException {0} {1}", pe.Message, pe.StackTrace);
				manager.Close(this);
			}
		}
		internal override void OnSend() {
			lock (ilock) {
				if (os.Count != 0) {
					do {
						var _os = os.First.Value;
						// Streams leave in queue order, and one that Output refuses stays at the
						// head for the next call.
						if (!Output(_os))
							break;
						os.RemoveFirst();
					} while (os.Count != 0);
					timer.Reset();	
				}
			}
		}
		internal override bool NoMoreData() {
			return obuffer.size() == 0 && os.Count == 0;
		}
		internal bool Send(Protocol protocol) {
			bool before = os.Count == 0;
			lock (ilock) {
				OctetsStream _os = new OctetsStream();
				protocol.Encode(_os);
				// When SizePolicy rejects the encoded size, nothing is queued and false is
				// returned.
				if (protocol.SizePolicy(_os.size())) {
					os.AddLast(_os);
					if (before) {
						before = false;
					}
					return true;
				} else {
					Dravonix.LogMan.Error ("Protocol(" + protocol.type + ") size is overflow!");
					return false;
				}
			}
		}

		internal bool StatePolicy(int type) { return true; }

		internal void ChangeState(String name) { }

		public string GetHostName()
		{
			return manager.HostName;
		}

		public int GetPort()
		{
			return manager.Port;
		}
	}
}
