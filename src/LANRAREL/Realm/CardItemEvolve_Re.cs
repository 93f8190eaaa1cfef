/*
 * Reply of type 32 with a return code, a GCard and an int money, and marshal and unmarshal keep
 * that order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardItemEvolve_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 32;
		
		public Int32 retcode;
		public GCard card;
		public Int32 money;
		public CardItemEvolve_Re() : base(32, 1280, 1)
		{
			retcode = 0;
			card = new GCard();
			money = 0;
		}
		
		public override Object Clone()
		{
			var protocol = new CardItemEvolve_Re();
			protocol.retcode = retcode;
			// Clone assigns card.Clone(), so the copy has its own card reference.
			protocol.card = (GCard)card.Clone();
			protocol.money = money;
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.retcode);
			__os__.marshal(this.card);
			__os__.marshal(this.money);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.retcode = __os__.unmarshal_int();
			// The card is read into the GCard created by the constructor, between the two ints.
			__os__.unmarshal(this.card);
			this.money = __os__.unmarshal_int();
			return __os__;
		}
	}
}
