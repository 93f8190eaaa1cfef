/*
 * Drives one socket for a NetSession. PollIn reads into the session's input buffer and PollOut
 * writes its output buffer. UpdateEvent, under the session's ilock, processes received data, pulls
 * queued output and chooses the next poll events. A read or write failure clears pending output
 * and sets closing, so the next UpdateEvent closes the socket and reports POLLCLOSE.
 */
using System;
using System.Net.Sockets;
using LANRAREL.Common;

namespace LANRAREL.IO {
	class StreamIO : NetIO {
		public StreamIO(Socket sc, NetSession s) : base(sc, s) {
			s.assoc_io = this;
			s.OnOpen();
		}

		internal override void PollIn() {
			try 
			{
				// Reads at most the free space left in ibuffer: with capacity 8192 and 1000 bytes
				// held, up to 7192 bytes are read.
				int size = session.ibuffer.capacity() - session.ibuffer.size();
				byte[] bytes = new byte[size];
				var recvcount = channel.Receive(bytes, size, SocketFlags.None);
				// A return of zero means the peer shut down, and control falls through to the
				// closing steps below.
				if (recvcount > 0) {
					session.ibuffer.insert(session.ibuffer.size(), bytes, 0, recvcount);
					return;
				}
				Dravonix.LogMan.Log("--------PollIn: recvcount={0}", recvcount);
				session.errcode = CloseCode.CLOSE_ONRECV;
			} catch (SocketException se) {
				Dravonix.LogMan.Log(se.StackTrace);
				Dravonix.LogMan.Log(se.Message);
				if ((se.ErrorCode == 10054) || (se.ErrorCode == 10052))//10054表示连接已被远端强制关闭
				{
					session.errcode = CloseCode.CLOSE_ONRESET;
				}
				else
				{
					session.errcode = CloseCode.CLOSE_ONRECV;
				}
			} catch (Exception cse) {
				Dravonix.LogMan.Log(cse.StackTrace);
				Dravonix.LogMan.Log(cse.Message); 
				session.errcode = CloseCode.CLOSE_ONRECV;
			}
			session.obuffer.clear();
			session.closing = true;
		}

		internal override void PollOut() {
			try {
				// OnSend first moves queued protocols into obuffer so this send includes them.
				session.OnSend();
				var sentcount = channel.Send(session.obuffer.array(), session.obuffer.size(), SocketFlags.None);
				if (sentcount > 0) {
					// Only the sent prefix is erased, and a partial send leaves the rest for the
					// next PollOut.
					session.obuffer.erase(0, sentcount);
					return;
				}
				Dravonix.LogMan.Log("--------PollOut: sentcount={0}", sentcount);
				session.errcode = CloseCode.CLOSE_ONRESET;
			} catch (SocketException se) {
				Dravonix.LogMan.Log(se.StackTrace);
				Dravonix.LogMan.Log(se.Message);
				if ((se.ErrorCode == 10054) || (se.ErrorCode == 10052))//10054表示连接已被远端强制关闭
				{
					session.errcode = CloseCode.CLOSE_ONRESET;
				}
				else
				{
					session.errcode = CloseCode.CLOSE_ONSEND;
				}
			} catch (Exception cse) {
				Dravonix.LogMan.Log(cse.StackTrace);
				Dravonix.LogMan.Log(cse.Message);
				session.errcode = CloseCode.CLOSE_ONSEND;
			}
			session.obuffer.clear();
			session.closing = true;
		}

		protected override PollIO.EventType UpdateEvent() {
			PollIO.EventType events = new PollIO.EventType();
			lock (session.ilock) {
				if (session.ibuffer.size() > 0)
					session.OnRecv();
				
				if(!session.closing)
					session.OnSend();
				
				if(session.obuffer.size() > 0)
					events.POLLOUT = true;
				
				if(session.closing) {
					try {
						channel.Close();
					} catch(Exception ) {
					}
					events.POLLCLOSE = true;
				}
				
				// POLLIN is requested only while ibuffer has room.
				if (session.ibuffer.size() < session.ibuffer.capacity())
					events.POLLIN = true;

			}
			return events;
		}
	}
}
