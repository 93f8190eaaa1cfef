/*
 * Converts an int-keyed ObjectDictionary of ConfVip values to and from binary: a presence flag, an
 * Int32 count, then each key with its ConfVip bytes. Read and Write must change together.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfVipSerializer {
        public ObjectDictionary_Int32_ConfVipSerializer() {
        }

        /// <summary>
        /// Example: two entries take a flag byte and Int32 2, followed by key, value, key, value in
        /// sequence.
        /// </summary>
        public static ObjectDictionary<int, ConfVip> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfVip> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfVip>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfVip value;
                value = ConfVipSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfVip> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfVipSerializer.Write(o, d[key]);
            }
        }
    }
}
