/*
 * Reads and writes an int-keyed ObjectDictionary of ConfTopList values. Write lays down the
 * presence flag, the count, then each key and its value, and Read consumes the fields in that
 * order.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfTopListSerializer {
        public ObjectDictionary_Int32_ConfTopListSerializer() {
        }

        public static ObjectDictionary<int, ConfTopList> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfTopList> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfTopList>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfTopList value;
                // ConfTopListSerializer reads the value directly after the key, so any change to
                // its layout must be made on both its Read and Write sides.
                value = ConfTopListSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfTopList> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfTopListSerializer.Write(o, d[key]);
            }
        }
    }
}
