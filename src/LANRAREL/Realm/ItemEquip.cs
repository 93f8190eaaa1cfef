/*
 * Request of type 78 holding a nested card id followed by two ints; Clone deep-copies the id, and
 * the serialization methods handle id, itemid and index in that order.
 */
namespace LANRAREL.Realm
{
	public class ItemEquip : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 78;
		
		public LANRAREL.Realm.Data.GCardID id;
		public int itemid;
		public int index;
		
		public ItemEquip() : base(78, 128, 1)
		{
			id = new LANRAREL.Realm.Data.GCardID();
			itemid = 0;
			index = 0;
		}
		
		public override object Clone()
		{
			return new ItemEquip()
			{
				id = (LANRAREL.Realm.Data.GCardID)id.Clone(),
				itemid = itemid,
				index = index
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(id);
			__os__.marshal(itemid);
			__os__.marshal(index);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Fills the card id object allocated in the constructor before reading the two ints.
			__os__.unmarshal(id);
			itemid = __os__.unmarshal_int();
			index = __os__.unmarshal_int();
			return __os__;
		}
	}
}
