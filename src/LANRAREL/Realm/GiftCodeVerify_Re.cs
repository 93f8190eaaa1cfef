/*
 * Reply of type 93 with a nested item and a nested card; Clone deep-copies both, and the
 * serialization methods handle the item before the card.
 */
namespace LANRAREL.Realm
{
	public class GiftCodeVerify_Re : LANRAREL.IO.Protocol
	{
		public const int PROTOCOL_TYPE = 93;
		
		public LANRAREL.Realm.Data.GItem item;
		public LANRAREL.Realm.Data.GCard card;
		
		public GiftCodeVerify_Re() : base(93, 1280, 1)
		{
			item = new LANRAREL.Realm.Data.GItem();
			card = new LANRAREL.Realm.Data.GCard();
		}
		
		public override object Clone()
		{
			return new GiftCodeVerify_Re()
			{
				item = (LANRAREL.Realm.Data.GItem)item.Clone(),
				card = (LANRAREL.Realm.Data.GCard)card.Clone()
			};
		}
		
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream __os__)
		{
			__os__.marshal(item);
			__os__.marshal(card);
			return __os__;
		}
		
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream __os__)
		{
			// Each nested record is filled in place in the instance the constructor created, item
			// first to match marshal.
			__os__.unmarshal(item);
			__os__.unmarshal(card);
			return __os__;
		}
	}
}
