/*
 * Stores a ConfMonsterOrder as a presence flag, the count integer, then the order array through
 * ArrayInt32Serializer.
 */
namespace Dravonix.Generated {
    public class ConfMonsterOrderSerializer {
        public ConfMonsterOrderSerializer() {
        }
        public static ConfMonsterOrder Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            return new ConfMonsterOrder(){count = o.ReadInt32(), order = ArrayInt32Serializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterOrder d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            // count is written ahead of the array, matching Read, which takes the fixed-size int
            // before the variable-length array.
            o.Write(d.count);
            ArrayInt32Serializer.Write(o, d.order);
        }
    }
}
