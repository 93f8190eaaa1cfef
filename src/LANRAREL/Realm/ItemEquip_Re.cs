/*
 * Reply of type 79 holding a return code, two ints and a nested card; Clone deep-copies the card,
 * and marshal and unmarshal keep the order retcode, itemid, index, card.
 */
namespace LANRAREL.Realm
{
	public class ItemEquip_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 79;
		
		public int retcode;
		public int itemid;
		public int index;
		public LANRAREL.Realm.Data.GCard card;
		
		public ItemEquip_Re() : base(79, 128, 1)
		{
			retcode = 0;
			itemid = 0;
			index = 0;
			card = new LANRAREL.Realm.Data.GCard();
		}
		
		public override object Clone()
		{
			return new ItemEquip_Re()
			{
				retcode = retcode,
				itemid = itemid,
				index = index,
				card = (LANRAREL.Realm.Data.GCard)card.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(retcode);
			__os__.marshal(itemid);
			__os__.marshal(index);
			__os__.marshal(card);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			retcode = __os__.unmarshal_int();
			itemid = __os__.unmarshal_int();
			index = __os__.unmarshal_int();
			// The card is last in the body and is filled into the instance the constructor
			// allocated.
			__os__.unmarshal(card);
			return __os__;
		}
	}
}
