/*
 * Request of type 82 carrying two ints, itemid then count, written and read in that order; Clone
 * copies both values.
 */
namespace LANRAREL.Realm
{
	public class ItemSell : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 82;
		
		public int itemid;
		public int count;
		
		public ItemSell() : base(82, 128, 1)
		{
			itemid = 0;
			count = 0;
		}
		
		public override object Clone()
		{
			return new ItemSell()
			{
				itemid = itemid,
				count = count
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(itemid);
			__os__.marshal(count);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Both fields are ints, so swapping these two reads would still decode but exchange
			// the values: itemid 5 and count 2 would arrive as itemid 2 and count 5.
			itemid = __os__.unmarshal_int();
			count = __os__.unmarshal_int();
			return __os__;
		}
	}
}
