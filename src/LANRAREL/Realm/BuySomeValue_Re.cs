/*
 * Reply of type 42 made of four ints: retcode, key, cash and value.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class BuySomeValue_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 42;		
		
		public Int32 retcode;
		public Int32 key;
		public Int32 cash;
		public Int32 value;
		public BuySomeValue_Re() : base(42, 128, 1)
		{
			retcode = 0;
			key = 0;
			cash = 0;
			value = 0;
		}
		
		public override Object Clone()
		{
			// Plain assignment copies each field, since all of them are value types.
			var protocol = new BuySomeValue_Re();
			protocol.retcode = retcode;
			protocol.key = key;
			protocol.cash = cash;
			protocol.value = value;
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			// marshal and unmarshal must keep the order retcode, key, cash, value. All four are
			// ints, so swapping two would still decode but would mix up the values.
			__os__.marshal(this.retcode);
			__os__.marshal(this.key);
			__os__.marshal(this.cash);
			__os__.marshal(this.value);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.retcode = __os__.unmarshal_int();
			this.key = __os__.unmarshal_int();
			this.cash = __os__.unmarshal_int();
			this.value = __os__.unmarshal_int();
			return __os__;
		}
	}
}
