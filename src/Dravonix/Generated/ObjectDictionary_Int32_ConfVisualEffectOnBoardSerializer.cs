/*
 * Converts an int-keyed ObjectDictionary of ConfVisualEffectOnBoard values to and from a binary
 * stream. A presence flag and an Int32 count precede the entries, and each entry is an Int32 key
 * followed by the value's own bytes.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfVisualEffectOnBoardSerializer {
        public ObjectDictionary_Int32_ConfVisualEffectOnBoardSerializer() {
        }

        public static ObjectDictionary<int, ConfVisualEffectOnBoard> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfVisualEffectOnBoard> d = null;
            // Example: a stored count of 3 makes the loop read three keys and three values, after
            // the 1-byte flag and this 4-byte count.
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfVisualEffectOnBoard>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfVisualEffectOnBoard value;
                value = ConfVisualEffectOnBoardSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfVisualEffectOnBoard> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfVisualEffectOnBoardSerializer.Write(o, d[key]);
            }
        }
    }
}
