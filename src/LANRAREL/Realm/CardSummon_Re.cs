/*
 * Reply of type 107 with four ints (retcode, itemid, itemnum and money) followed by a GCard.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardSummon_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 107;		
		
		public Int32 retcode;
		public Int32 itemid;
		public Int32 itemnum;
		public Int32 money;
		public GCard card;
		public CardSummon_Re() : base(107, 4096, 1)
		{
			retcode = 0;
			itemid = 0;
			itemnum = 0;
			money = 0;
			card = new GCard();
		}
		
		public override Object Clone()
		{
			var protocol = new CardSummon_Re();
			protocol.retcode = retcode;
			protocol.itemid = itemid;
			protocol.itemnum = itemnum;
			protocol.money = money;
			// Clone gives the copy card.Clone() rather than the same GCard.
			protocol.card = (GCard)card.Clone();
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.retcode);
			__os__.marshal(this.itemid);
			__os__.marshal(this.itemnum);
			__os__.marshal(this.money);
			__os__.marshal(this.card);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.retcode = __os__.unmarshal_int();
			this.itemid = __os__.unmarshal_int();
			this.itemnum = __os__.unmarshal_int();
			this.money = __os__.unmarshal_int();
			// The GCard comes last on the wire, so unmarshal reads the four ints before filling
			// card in place.
			__os__.unmarshal(this.card);
			return __os__;
		}
	}
}
