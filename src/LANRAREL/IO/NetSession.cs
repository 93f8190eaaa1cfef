/*
 * Holds the per-connection state used by the IO classes: input, output and decoded-input buffers,
 * the input and output Security transforms, the peer address, and a closing flag with its error
 * code. Outgoing data passes through osec before it is appended to obuffer. Incoming bytes
 * collected in ibuffer pass through isec into isecbuf. Subclasses supply the event hooks and
 * Clone, which the IO classes use to derive one session per connection from a prototype.
 */
using System;
using System.IO;
using System.Net;
using LANRAREL.Common;
using LANRAREL.Common.Security;

namespace LANRAREL.IO
{
	public abstract class NetSession : System.ICloneable
	{

		private static readonly int DEFAULTIOBUF = 32 * 1024;
		private static readonly int INPUT_BUFFER_MAX = 131070;
		private static readonly int OUTPUT_BUFFER_MAX = 131070;

		// interface proc
		internal abstract void OnRecv();
		internal abstract void OnSend();
		internal abstract void OnOpen();
		internal abstract void OnClose();
		public virtual void OnAbort()
		{
		}
		public virtual IPEndPoint OnCheckAddress(IPEndPoint sa)
		{
			return sa;
		}

		public abstract string Identification();
		internal abstract bool NoMoreData();
		public abstract object Clone();
		internal Octets ibuffer;
		internal Octets obuffer;
		internal Octets isecbuf;
  		internal Security isec;
  		internal Security osec;
  		internal bool closing = false;
		internal CloseCode errcode;
		internal IPEndPoint peeraddress;
		public void setPeerAddress(IPEndPoint peer) {
		  lock(ilock) {
            peeraddress = peer;
          } 
		}
		public IPEndPoint getPeerAddress() {
		    lock(ilock) {
              return peeraddress;
            } 
		}
		internal PollIO assoc_io;
		internal object ilock = new object();
	  
		public NetSession()
		{
			ibuffer = new Octets(DEFAULTIOBUF);
			obuffer = new Octets(DEFAULTIOBUF);
			isecbuf = new Octets(DEFAULTIOBUF);
			isec = Security.Create(Security.Type.Null);
			osec = Security.Create(Security.Type.Null);
		}
	  
		protected NetSession(int isize, int osize, int ssize, Security ise, Security ose)
		{
			ibuffer = new Octets(isize);
			obuffer = new Octets(osize);
			isecbuf = new Octets(ssize);

			isec = (Security)ise.Clone();
			osec = (Security)ose.Clone();
		}

		internal bool Output(Octets data)
		{
			// All or nothing: data that would push obuffer past its capacity is rejected whole and
			// never reaches osec. For example, with capacity 100 and 90 bytes pending, 20 bytes
			// are refused.
			if (data.size()+obuffer.size() > obuffer.capacity())
				return false;

			osec.Update(data);
			obuffer.insert(obuffer.size(),data);
			return true;
		}

		internal Octets Input()
		{	
			isec.Update(ibuffer);
			isecbuf.insert(isecbuf.size(),ibuffer);
			// Only ibuffer is emptied; isecbuf keeps the decoded bytes from earlier calls.
			ibuffer.clear();

			return isecbuf;
		}

		internal void SetISecurity(Security.Type type, Octets key)
		{
			lock(ilock)
			{
			  isec = Security.Create(type);
			  // A null or empty key leaves the new transform with no parameter set.
			  if(key!=null && key.size()!=0) isec.SetParameter(key);
		    }
		}

		internal void SetOSecurity(Security.Type type, Octets key)
		{
			lock(ilock)
			{
			   osec = Security.Create(type);
			   if(key!=null && key.size()!=0) osec.SetParameter(key);
			}
		}

		public void InitSession()
		{
			ibuffer.reserve(INPUT_BUFFER_MAX);
			obuffer.reserve(OUTPUT_BUFFER_MAX);

			SetISecurity(Security.Type.Null, new Octets());
			SetOSecurity(Security.Type.Null, new Octets());
		}

		internal void Close(CloseCode code)
		{
			// Only the first close is recorded; later calls keep the original code.
			if(closing==false)
			{
			  closing = true;
			  this.errcode = code;
			}
		}
	}
} //namespace LANRAREL
