/*
 * Reply of type 83 carrying four ints, retcode, itemid, count and money, all copied directly by
 * Clone and serialized in that order.
 */
namespace LANRAREL.Realm
{
	public class ItemSell_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 83;
		
		public int retcode;
		public int itemid;
		public int count;
		public int money;
		
		public ItemSell_Re() : base(83, 128, 1)
		{
			retcode = 0;
			itemid = 0;
			count = 0;
			money = 0;
		}
		
		public override object Clone()
		{
			return new ItemSell_Re()
			{
				retcode = retcode,
				itemid = itemid,
				count = count,
				money = money
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(itemid);
			__os__.marshal(count);
			__os__.marshal(money);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// All four fields share the int type, so a mismatch with marshal's order would not
			// fail but would silently assign values to the wrong fields.
			retcode = __os__.unmarshal_int();
			itemid = __os__.unmarshal_int();
			count = __os__.unmarshal_int();
			money = __os__.unmarshal_int();
			return __os__;
		}
	}
}
