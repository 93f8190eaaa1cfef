/*
 * Reply of type 40 with five ints, then vectors of GCard and GItem, then a 64-bit time and an int
 * count. Clone, marshal and unmarshal each handle all nine fields, and the two encoders keep one
 * order.
 */
using System;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Realm.Data;

namespace LANRAREL.Realm
{
	public class CardLottery_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 40;
		
		public Int32 retcode;
		public Int32 key;
		public Int32 cost_type;
		public Int32 value;
		public Int32 item_cost_id;
		public RpcDataVector<GCard> cards;
		public RpcDataVector<GItem> items;
		public Int64 last_vip_free_lottery_time;
		public Int32 last_vip_free_lottery_count;
		public CardLottery_Re() : base(40, 1280, 1)
		{
			retcode = 0;
			key = 0;
			cost_type = 0;
			value = 0;
			item_cost_id = 0;
			cards = new RpcDataVector<GCard>();
			items = new RpcDataVector<GItem>();
			last_vip_free_lottery_time = 0;
			last_vip_free_lottery_count = 0;
		}
		
		public override Object Clone()
		{
			var protocol = new CardLottery_Re();
			protocol.retcode = retcode;
			protocol.key = key;
			protocol.cost_type = cost_type;
			protocol.value = value;
			protocol.item_cost_id = item_cost_id;
			// Each vector is replaced by its own Clone() result, so the new protocol does not hold
			// the original vector references.
			protocol.cards = (RpcDataVector<GCard>)cards.Clone();
			protocol.items = (RpcDataVector<GItem>)items.Clone();
			protocol.last_vip_free_lottery_time = last_vip_free_lottery_time;
			protocol.last_vip_free_lottery_count = last_vip_free_lottery_count;
			return protocol;
		}
		
		/// <summary>
		/// The wire order is retcode, key, cost_type, value and item_cost_id as ints, then cards
		/// and items, then last_vip_free_lottery_time as a long and last_vip_free_lottery_count as
		/// an int.
		/// </summary>
		public override OctetsStream marshal(OctetsStream __os__)
		{
			__os__.marshal(this.retcode);
			__os__.marshal(this.key);
			__os__.marshal(this.cost_type);
			__os__.marshal(this.value);
			__os__.marshal(this.item_cost_id);
			__os__.marshal(this.cards);
			__os__.marshal(this.items);
			__os__.marshal(this.last_vip_free_lottery_time);
			__os__.marshal(this.last_vip_free_lottery_count);
			return __os__;
		}
		
		public override OctetsStream unmarshal(OctetsStream __os__)
		{
			this.retcode = __os__.unmarshal_int();
			this.key = __os__.unmarshal_int();
			this.cost_type = __os__.unmarshal_int();
			this.value = __os__.unmarshal_int();
			this.item_cost_id = __os__.unmarshal_int();
			// The vectors are filled in place from the stream, into the objects made by the
			// constructor.
			__os__.unmarshal(this.cards);
			__os__.unmarshal(this.items);
			this.last_vip_free_lottery_time = __os__.unmarshal_long();
			this.last_vip_free_lottery_count = __os__.unmarshal_int();
			return __os__;
		}
	}
}
