/*
 * Serializes an int-keyed ObjectDictionary of ConfSpecialItem values. Write puts out a presence
 * flag, the count and then key-value pairs, and Read rebuilds the dictionary from that same
 * sequence.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfSpecialItemSerializer {
        public ObjectDictionary_Int32_ConfSpecialItemSerializer() {
        }

        public static ObjectDictionary<int, ConfSpecialItem> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfSpecialItem> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSpecialItem>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfSpecialItem value;
                value = ConfSpecialItemSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSpecialItem> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            // The count goes before the pairs because Read needs it to know how many keys and
            // values to pull.
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                // The value's bytes come right after its key, matching the order in which Read
                // consumes them.
                ConfSpecialItemSerializer.Write(o, d[key]);
            }
        }
    }
}
