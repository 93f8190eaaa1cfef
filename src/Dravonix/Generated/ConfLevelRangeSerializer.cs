/*
 * Stores a ConfLevelRange as a presence byte, then level_max and level_min.
 */
namespace Dravonix.Generated {
    public class ConfLevelRangeSerializer {
        public ConfLevelRangeSerializer() {
        }
        public static ConfLevelRange Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Example: max 10 and min 1 give the bytes 01, 0A 00 00 00, 01 00 00 00, nine in all;
            // changing the order on only one side would swap the two bounds.
            return new ConfLevelRange(){level_max = o.ReadInt32(), level_min = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfLevelRange d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.level_max);
            o.Write(d.level_min);
        }
    }
}
