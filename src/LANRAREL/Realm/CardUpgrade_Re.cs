/*
 * Reply of type 28 with a return code, a GCard, and two ints, money and success, in that wire
 * order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardUpgrade_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 28;
		
		public Int32 retcode;
		public GCard main_card;
		public Int32 money;
		public Int32 success;
		public CardUpgrade_Re() : base(28, 1280, 1)
		{
			retcode = 0;
			main_card = new GCard();
			money = 0;
			success = 0;
		}
		
		public override Object Clone()
		{
			var protocol = new CardUpgrade_Re();
			protocol.retcode = retcode;
			// The clone receives main_card.Clone() rather than a shared reference.
			protocol.main_card = (GCard)main_card.Clone();
			protocol.money = money;
			protocol.success = success;
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.retcode);
			__os__.marshal(this.main_card);
			__os__.marshal(this.money);
			__os__.marshal(this.success);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			// retcode is read first to match marshal, which writes it first.
			this.retcode = __os__.unmarshal_int();
			// main_card is read into the existing GCard before the two trailing ints.
			__os__.unmarshal(this.main_card);
			this.money = __os__.unmarshal_int();
			this.success = __os__.unmarshal_int();
			return __os__;
		}
	}
}
