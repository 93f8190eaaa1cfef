/*
 * Serializes a ConfMarket as a presence flag, twelve 32-bit integers and a nested ConfLevelRange,
 * all in one order shared by Read and Write; sale_type is stored as its int value and cast back to
 * BonusType on read.
 */
namespace Dravonix.Generated {
    public class ConfMarketSerializer {
        public ConfMarketSerializer() {
        }
        public static ConfMarket Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // level_range goes through ConfLevelRangeSerializer and so brings its own presence
            // byte: the whole record takes 1 + 48 + 1 = 50 bytes when the range is null and 58
            // when it is set.
            return new ConfMarket(){card_level = o.ReadInt32(), count = o.ReadInt32(), id = o.ReadInt32(), level_range = ConfLevelRangeSerializer.Read(o), need_cash = o.ReadInt32(), need_friend_point = o.ReadInt32(), need_medal = o.ReadInt32(), need_money = o.ReadInt32(), sale_count = o.ReadInt32(), sale_position = o.ReadInt32(), sale_type = (BonusType)o.ReadInt32(), saleid = o.ReadInt32(), weight = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMarket d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.card_level);
            o.Write(d.count);
            o.Write(d.id);
            ConfLevelRangeSerializer.Write(o, d.level_range);
            o.Write(d.need_cash);
            o.Write(d.need_friend_point);
            o.Write(d.need_medal);
            o.Write(d.need_money);
            o.Write(d.sale_count);
            o.Write(d.sale_position);
            o.Write((int)d.sale_type);
            o.Write(d.saleid);
            o.Write(d.weight);
        }
    }
}
