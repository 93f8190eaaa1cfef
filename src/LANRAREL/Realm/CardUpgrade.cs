/*
 * Request of type 27 with a GCardID named main_id and an int money, written and read in that
 * order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardUpgrade : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 27;
		
		public GCardID main_id;
		public Int32 money;
		public CardUpgrade() : base(27, 1280, 1)
		{
			main_id = new GCardID();
			money = 0;
		}
		
		public override Object Clone()
		{
			var protocol = new CardUpgrade();
			// The clone gets main_id.Clone() instead of the same reference.
			protocol.main_id = (GCardID)main_id.Clone();
			protocol.money = money;
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.main_id);
			__os__.marshal(this.money);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			// main_id is filled in place, and then money is assigned from the next int.
			__os__.unmarshal(this.main_id);
			this.money = __os__.unmarshal_int();
			return __os__;
		}
	}
}
