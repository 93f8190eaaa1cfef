/*
 * Serializes ConfSpecialItem as a presence flag, can_sell, icon, item_type, itemid,
 * lottery_rareness, name, sell_money, special_item_key, special_item_value and tips, in the same
 * order in Read and Write.
 */
namespace Dravonix.Generated
{
	public class ConfSpecialItemSerializer
	{
		public ConfSpecialItemSerializer()
		{
		}
		
		public static ConfSpecialItem Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			// item_type and special_item_key are enums declared on ConfItem and ConfSpecialItem
			// and stored as ints; the cast back accepts any int, whether or not it is a defined
			// member.
			return new ConfSpecialItem
			{
				can_sell = o.ReadBoolean()
				,icon = StringSerializer.Read(o)
				,item_type = (ConfItem.ItemType)o.ReadInt32()
				,itemid = o.ReadInt32()
				,lottery_rareness = o.ReadInt32()
				,name = StringSerializer.Read(o)
				,sell_money = o.ReadInt32()
				,special_item_key = (ConfSpecialItem.Type)o.ReadInt32()
				,special_item_value = o.ReadInt32()
				,tips = StringSerializer.Read(o)
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSpecialItem d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			o.Write(d.can_sell);
			StringSerializer.Write(o, d.icon);
			o.Write((int)d.item_type);
			o.Write(d.itemid);
			o.Write(d.lottery_rareness);
			StringSerializer.Write(o, d.name);
			o.Write(d.sell_money);
			o.Write((int)d.special_item_key);
			o.Write(d.special_item_value);
			StringSerializer.Write(o, d.tips);
		}
	}
}
