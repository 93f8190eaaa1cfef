/*
 * Reply of type 101 bundling a GMail record, a version string and a 64-bit mail timestamp, written
 * and read in that order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class BroadcastGet_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 101;
		public GMail broadcast;
		public String broadcast_version;
		public Int64 mail_timestamp;
		public BroadcastGet_Re() : base(101, 4096, 1)
		{
			broadcast = new GMail();
			broadcast_version = String.Empty;
			mail_timestamp = 0;
		}

		public override Object Clone()
		{
			var protocol = new BroadcastGet_Re();
			// The clone receives broadcast.Clone() instead of sharing the same GMail reference.
			protocol.broadcast = (GMail)broadcast.Clone();
			protocol.broadcast_version = String.Copy(broadcast_version);
			protocol.mail_timestamp = mail_timestamp;
			return protocol;
		}

		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.broadcast);
			__os__.marshal(this.broadcast_version);
			__os__.marshal(this.mail_timestamp);
			return __os__;
		}

		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			// broadcast is filled in place from the stream, while the string and the long are
			// assigned from newly read values.
			__os__.unmarshal(this.broadcast);
			this.broadcast_version = __os__.unmarshal_String();
			this.mail_timestamp = __os__.unmarshal_long();
			return __os__;
		}
	}
}
