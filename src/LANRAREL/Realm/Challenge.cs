/*
 * Message of type 11 carrying an int version and a nonce as raw Octets, written and read in that
 * order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class Challenge : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 11;
		
		public Int32 version;
		public Octets nonce;
		public Challenge() : base(11, 128, 1)
		{
			version = 0;
			nonce = new Octets();
		}
		
		public override Object Clone()
		{
			var protocol = new Challenge();
			protocol.version = version;
			// Clone gives the copy nonce.Clone() instead of the same Octets.
			protocol.nonce = (Octets)nonce.Clone();
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.version);
			__os__.marshal(this.nonce);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.version = __os__.unmarshal_int();
			// nonce is replaced by a freshly read Octets rather than filled in place.
			this.nonce = __os__.unmarshal_Octets();
			return __os__;
		}
	}
}
