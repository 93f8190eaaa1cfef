/*
 * Turns a ConfGiftItem.Bonus into bytes and back: a presence flag, then six 32-bit integers whose
 * order Read and Write must share.
 */
namespace Dravonix.Generated {
    public class ConfGiftItem_BonusSerializer {
        public ConfGiftItem_BonusSerializer() {
        }
        public static ConfGiftItem.Bonus Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            return new ConfGiftItem.Bonus(){bonusid = o.ReadInt32(), card_level = o.ReadInt32(), count = o.ReadInt32(), gift_item_bonus_type = (BonusType)o.ReadInt32(), id = o.ReadInt32(), weight = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfGiftItem.Bonus d) {
            // Null writes a single false byte and nothing else; otherwise the record takes 1 + 6 ×
            // 4 = 25 bytes.
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.bonusid);
            o.Write(d.card_level);
            o.Write(d.count);
            o.Write((int)d.gift_item_bonus_type);
            o.Write(d.id);
            o.Write(d.weight);
        }
    }
}
