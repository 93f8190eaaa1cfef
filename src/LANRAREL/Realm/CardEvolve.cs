/*
 * Request of type 29 naming a card by GCardID and carrying a GItem. Both nested records are
 * cloned, marshalled and unmarshalled in the order id, then soul_stone_item.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardEvolve : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 29;
		
		public GCardID id;
		public GItem soul_stone_item;
		public CardEvolve() : base(29, 1280, 1)
		{
			id = new GCardID();
			soul_stone_item = new GItem();
		}
		
		public override Object Clone()
		{
			var protocol = new CardEvolve();
			protocol.id = (GCardID)id.Clone();
			protocol.soul_stone_item = (GItem)soul_stone_item.Clone();
			return protocol;
		}
		
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.id);
			__os__.marshal(this.soul_stone_item);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			// Both records are filled in place from the stream, so the objects created in the
			// constructor are reused.
			__os__.unmarshal(this.id);
			__os__.unmarshal(this.soul_stone_item);
			return __os__;
		}
	}
}
