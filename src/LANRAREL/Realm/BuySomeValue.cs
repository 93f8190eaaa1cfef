/*
 * Request of type 41 carrying a single int key, which marshal writes and unmarshal reads back.
 * Clone copies the key.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class BuySomeValue : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 41;

		public Int32 key;
		/// <summary>
		/// The base constructor receives the same number that PROTOCOL_TYPE holds.
		/// </summary>
		public BuySomeValue() : base(41, 128, 1)
		{
			key = 0;
		}
		
		public override Object Clone()
		{
			var protocol = new BuySomeValue();
			protocol.key = key;
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.key);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.key = __os__.unmarshal_int();
			return __os__;
		}
	}
}
