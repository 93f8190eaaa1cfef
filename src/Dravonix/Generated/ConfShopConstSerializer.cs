/*
 * Converts ConfShopConst, a mix of scalar shop settings and integer or string arrays, to and from
 * a binary stream. Write puts down a presence flag followed by 28 fields in a fixed sequence. Read
 * takes the flag and then the fields back in that sequence, handing each array to
 * ArrayInt32Serializer or ArrayStringSerializer on the same reader or writer. No field names or
 * sizes are stored, so adding, removing or reordering a field means changing both methods
 * together, and bytes written under the old layout will no longer read correctly.
 */
namespace Dravonix.Generated
{
	public class ConfShopConstSerializer
	{
		public ConfShopConstSerializer()
		{
		}
		
		public static ConfShopConst Read(System.IO.BinaryReader o)
		{
			// Null case: only the flag byte was written, so nothing more is consumed.
			if(!o.ReadBoolean()){
				return null;
			}
			// Initializer assignments evaluate top to bottom, so this list is the read order and
			// must match the Write calls below one for one.
			return new ConfShopConst
			{
				buy_money_daily_count_cash = Dravonix.Generated.ArrayInt32Serializer.Read(o)
				,buy_spirit = Dravonix.Generated.ArrayInt32Serializer.Read(o)
				,buy_spirit_daily_count_cash = Dravonix.Generated.ArrayInt32Serializer.Read(o)
				,extend_friend_slot_max_size = o.ReadInt32()
				,extend_friend_slot_size_cost = Dravonix.Generated.ArrayInt32Serializer.Read(o)
				,extend_friend_slot_size_number = o.ReadInt32()
				,lottery_cash_cost = o.ReadInt32()
				,lottery_cash_fake_round = o.ReadInt32()
				,lottery_cash_max_cost = o.ReadInt32()
				,lottery_friendpoint_cost = o.ReadInt32()
				,lottery_friendpoint_fake_round = o.ReadInt32()
				,lottery_friendpoint_max_cost = o.ReadInt32()
				,lottery_item_count = o.ReadInt32()
				,lottery_item_id = o.ReadInt32()
				,lottery_vip_cash_open_limit = o.ReadInt32()
				,lottery_vip_cost = o.ReadInt32()
				,lottery_vip_item_id = o.ReadInt32()
				,lottery_vip_max_cost = o.ReadInt32()
				,lottery_vip_open_limit = o.ReadInt32()
				,monthly_card_duration_in_days = o.ReadInt32()
				,monthly_card_first_price = o.ReadInt32()
				,monthly_card_first_price_cash = o.ReadInt32()
				,monthly_card_give_cash_everyday = o.ReadInt32()
				,monthly_card_give_cash_first = o.ReadInt32()
				,monthly_card_price = o.ReadInt32()
				,refresh_market_cash = Dravonix.Generated.ArrayInt32Serializer.Read(o)
				,refresh_market_time = Dravonix.Generated.ArrayStringSerializer.Read(o)
				,revive_cost = o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfShopConst d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			// Five fields go through ArrayInt32Serializer and one through ArrayStringSerializer;
			// the other 22 are four-byte ints written directly. A record's size therefore varies
			// only with the array contents.
			Dravonix.Generated.ArrayInt32Serializer.Write(o, d.buy_money_daily_count_cash);
			Dravonix.Generated.ArrayInt32Serializer.Write(o, d.buy_spirit);
			Dravonix.Generated.ArrayInt32Serializer.Write(o, d.buy_spirit_daily_count_cash);
			o.Write(d.extend_friend_slot_max_size);
			Dravonix.Generated.ArrayInt32Serializer.Write(o, d.extend_friend_slot_size_cost);
			o.Write(d.extend_friend_slot_size_number);
			o.Write(d.lottery_cash_cost);
			o.Write(d.lottery_cash_fake_round);
			o.Write(d.lottery_cash_max_cost);
			o.Write(d.lottery_friendpoint_cost);
			o.Write(d.lottery_friendpoint_fake_round);
			o.Write(d.lottery_friendpoint_max_cost);
			o.Write(d.lottery_item_count);
			o.Write(d.lottery_item_id);
			o.Write(d.lottery_vip_cash_open_limit);
			o.Write(d.lottery_vip_cost);
			o.Write(d.lottery_vip_item_id);
			o.Write(d.lottery_vip_max_cost);
			o.Write(d.lottery_vip_open_limit);
			o.Write(d.monthly_card_duration_in_days);
			o.Write(d.monthly_card_first_price);
			o.Write(d.monthly_card_first_price_cash);
			o.Write(d.monthly_card_give_cash_everyday);
			o.Write(d.monthly_card_give_cash_first);
			o.Write(d.monthly_card_price);
			Dravonix.Generated.ArrayInt32Serializer.Write(o, d.refresh_market_cash);
			Dravonix.Generated.ArrayStringSerializer.Write(o, d.refresh_market_time);
			// revive_cost is the last field, so it is the last value Read consumes before it
			// returns.
			o.Write(d.revive_cost);
		}
	}
}
