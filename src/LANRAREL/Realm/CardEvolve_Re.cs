/*
 * Reply of type 30 with a return code, a GCard, a GItem and an int money, kept in that order by
 * marshal and unmarshal.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardEvolve_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 30;
		
		public Int32 retcode;
		public GCard card;
		public GItem soul_stone_item;
		public Int32 money;
		public CardEvolve_Re() : base(30, 1280, 1)
		{
			retcode = 0;
			card = new GCard();
			soul_stone_item = new GItem();
			money = 0;
		}
		
		public override Object Clone()
		{
			var protocol = new CardEvolve_Re();
			protocol.retcode = retcode;
			// The nested records get their own Clone() results rather than shared references.
			protocol.card = (GCard)card.Clone();
			protocol.soul_stone_item = (GItem)soul_stone_item.Clone();
			protocol.money = money;
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.retcode);
			__os__.marshal(this.card);
			__os__.marshal(this.soul_stone_item);
			__os__.marshal(this.money);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.retcode = __os__.unmarshal_int();
			// card and soul_stone_item are read into the existing objects, between the two ints.
			__os__.unmarshal(this.card);
			__os__.unmarshal(this.soul_stone_item);
			this.money = __os__.unmarshal_int();
			return __os__;
		}
	}
}
