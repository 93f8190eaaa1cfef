using System;
using System.Collections.Generic;
using LANRAREL.Common;

namespace LANRAREL.IO
{
	/// <summary>
	/// Base of every message. A frame on the wire is the type as a compact uint32, then the body
	/// marshalled on its own and written as one Octets value (its size as a compact uint32, then
	/// its bytes), as Command documents it.
	/// </summary>
	public abstract class Protocol : Marshal, ICloneable
	{
		public int type;
		private readonly int maxSize;
		private readonly int priorPolicy;

		protected Protocol(int type, int maxSize, int priorPolicy)
		{
			this.type = type;
			this.maxSize = maxSize;
			this.priorPolicy = priorPolicy;
		}

		/// <summary>
		/// Prototypes by type. Registering a type again replaces its prototype, so a client and a
		/// server in one process can both register the list.
		/// </summary>
		private static readonly Dictionary<int, Protocol> map = new Dictionary<int, Protocol>();

		public static void Register(int type, Protocol p)
		{
			lock (map)
			{
				map[type] = p;
			}
		}

		public static Protocol GetStub(int type)
		{
			Protocol p;
			lock (map)
			{
				return map.TryGetValue(type, out p) ? p : null;
			}
		}

		/// <summary>
		/// A fresh clone of the registered prototype, or null for an unknown type.
		/// </summary>
		public static Protocol Create(int type)
		{
			Protocol p = GetStub(type);
			return p != null ? (Protocol)p.Clone() : null;
		}

		/// <summary>
		/// Opens the manager's client connection to its HostName and Port. The connect runs on the
		/// thread pool; the manager hears of it through OnAddSession, or OnDelSession on failure.
		/// </summary>
		public static ActiveIO RunClient(Manager manager)
		{
			return ActiveIO.Open(new Session(manager), manager);
		}

		public void Encode(OctetsStream os)
		{
			os.compact_uint32((uint)type).marshal((Octets)new OctetsStream().marshal(this));
		}

		/// <summary>
		/// Takes the first whole frame off the front of the stream and returns it decoded; returns
		/// null, consuming nothing, while the frame is still incomplete. Throws ProtocolException
		/// for a type that is not registered or not allowed, a frame larger than its protocol's size
		/// policy (both seen as soon as the header is in), or a body that does not unmarshal.
		/// </summary>
		public static Protocol Decode(Stream os)
		{
			if (os.size() == 0)
				return null;
			os.pos = 0;
			int type, size;
			os.Begin();
			try
			{
				type = (int)os.uncompact_uint32();
				size = (int)os.uncompact_uint32();
			}
			catch (MarshalException)
			{
				os.Rollback();
				return null;
			}
			if (os.check_policy && os.checked_size == 0)
			{
				Protocol stub = GetStub(type);
				if (stub == null || (os.session != null && !(os.session.StatePolicy(type) && os.session.manager.InputPolicy(type, size))))
					throw new ProtocolException("Protocol type " + type + " is not allowed");
				if (size < 0 || !stub.SizePolicy(os.pos + size))
					throw new ProtocolException("Protocol(" + type + ") size " + size + " is overflow");
				os.checked_size = os.pos + size;
			}
			if (size < 0 || os.size() - os.pos < size)
			{
				os.Rollback();
				return null;
			}
			Protocol protocol = Create(type);
			if (protocol == null)
				throw new ProtocolException("Protocol type " + type + " not found");
			OctetsStream body = new OctetsStream(size);
			body.insert(0, os.array(), os.pos, size);
			os.erase(0, os.pos + size);
			os.pos = 0;
			os.Commit();
			os.checked_size = 0;
			try
			{
				protocol.unmarshal(body);
			}
			catch (MarshalException e)
			{
				throw new ProtocolException("Protocol(" + type + ") decode error", e);
			}
			return protocol;
		}

		/// <summary>
		/// Hands the protocol to the manager.
		/// </summary>
		public virtual void Process(Manager manager, Session session)
		{
			manager.OnRecvProtocol(session, this);
		}

		/// <summary>
		/// Whether a whole frame of this many bytes is within the protocol's maximum size.
		/// </summary>
		public bool SizePolicy(int size)
		{
			return size <= maxSize;
		}

		public int PriorPolicy()
		{
			return priorPolicy;
		}

		public abstract object Clone();
		public abstract OctetsStream marshal(OctetsStream os);
		public abstract OctetsStream unmarshal(OctetsStream os);
	}
}
