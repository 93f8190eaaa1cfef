/*
 * Request of type 39 carrying two ints, key and count, written and read in that order. Clone
 * copies both.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardLottery : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 39;
		
		public Int32 key;
		public Int32 count;
		public CardLottery() : base(39, 1280, 1)
		{
			key = 0;
			count = 0;
		}
		
		public override Object Clone()
		{
			var protocol = new CardLottery();
			protocol.key = key;
			protocol.count = count;
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.key);
			__os__.marshal(this.count);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			// Both fields are ints, so swapping their order on one side would still decode but
			// would exchange the values.
			this.key = __os__.unmarshal_int();
			this.count = __os__.unmarshal_int();
			return __os__;
		}
	}
}
