/*
 * Reply of type 75 with a return code, three vectors of nested records and six int counters; Clone
 * deep-copies the vectors and copies the ints, and marshal and unmarshal walk all ten fields in
 * one fixed order.
 */
namespace LANRAREL.Realm
{
	public class ItemUse_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 75;
		
		public int retcode;
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GUseItem> useitems;
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard> cards;
		public LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem> items;
		public int money;
		public int cash;
		public int friendpoint;
		public int exp;
		public int spirit;
		public int vip;
		
		public ItemUse_Re() : base(75, 128, 1)
		{
			retcode = 0;
			// The three vectors are allocated here because unmarshal fills them in place instead
			// of assigning new ones.
			useitems = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GUseItem>();
			cards = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard>();
			items = new LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem>();
			money = 0;
			cash = 0;
			friendpoint = 0;
			exp = 0;
			spirit = 0;
			vip = 0;
		}
		
		public override object Clone()
		{
			return new ItemUse_Re()
			{
				retcode = retcode,
				useitems = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GUseItem>)useitems.Clone(),
				cards = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GCard>)cards.Clone(),
				items = (LANRAREL.Common.RpcDataVector<LANRAREL.Realm.Data.GItem>)items.Clone(),
				money = money,
				cash = cash,
				friendpoint = friendpoint,
				exp = exp,
				spirit = spirit,
				vip = vip
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(useitems);
			__os__.marshal(cards);
			__os__.marshal(items);
			__os__.marshal(money);
			__os__.marshal(cash);
			__os__.marshal(friendpoint);
			__os__.marshal(exp);
			__os__.marshal(spirit);
			__os__.marshal(vip);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			retcode = __os__.unmarshal_int();
			// The vectors are read in the order useitems, cards, items; their element types
			// differ, so any other order would decode the wrong record layout.
			__os__.unmarshal(useitems);
			__os__.unmarshal(cards);
			__os__.unmarshal(items);
			// Six ints follow the vectors. Reading them in an order different from marshal would
			// not fail but would shift values; swapping the money and cash reads, for example,
			// would put the money amount into cash.
			money = __os__.unmarshal_int();
			cash = __os__.unmarshal_int();
			friendpoint = __os__.unmarshal_int();
			exp = __os__.unmarshal_int();
			spirit = __os__.unmarshal_int();
			vip = __os__.unmarshal_int();
			return __os__;
		}
	}
}
