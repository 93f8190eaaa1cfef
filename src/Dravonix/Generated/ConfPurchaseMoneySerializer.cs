/*
 * Stores a ConfPurchaseMoney as a presence byte followed by level, then money.
 */
namespace Dravonix.Generated {
    public class ConfPurchaseMoneySerializer {
        public ConfPurchaseMoneySerializer() {
        }
        public static ConfPurchaseMoney Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Both are 32-bit ints, so reversing the order on one side would not fail but would
            // swap the two values.
            return new ConfPurchaseMoney(){level = o.ReadInt32(), money = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfPurchaseMoney d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.level);
            o.Write(d.money);
        }
    }
}
