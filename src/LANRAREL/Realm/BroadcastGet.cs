/*
 * Request of type 100 that sends only a version string. marshal writes the string and unmarshal
 * reads it back with unmarshal_String.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class BroadcastGet : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 100;
		
		public String broadcast_version;
		public BroadcastGet() : base(100, 1280, 1)
		{
			broadcast_version = String.Empty;
		}
		
		public override Object Clone()
		{
			var protocol = new BroadcastGet();
			// String.Copy gives the clone a separate string instance.
			protocol.broadcast_version = String.Copy(broadcast_version);
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.broadcast_version);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			// The field is replaced by the string read from the stream.
			this.broadcast_version = __os__.unmarshal_String();
			return __os__;
		}
	}
}
