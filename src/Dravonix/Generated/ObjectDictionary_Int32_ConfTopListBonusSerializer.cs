/*
 * Serializes an int-keyed ObjectDictionary of ConfTopListBonus values as a presence flag, an Int32
 * count and count key-value pairs, and deserializes the same layout back into a new dictionary.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfTopListBonusSerializer {
        public ObjectDictionary_Int32_ConfTopListBonusSerializer() {
        }

        /// <summary>
        /// Example: an empty dictionary is read from 5 bytes, a true flag byte plus Int32 0, and
        /// comes back empty rather than null.
        /// </summary>
        public static ObjectDictionary<int, ConfTopListBonus> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfTopListBonus> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfTopListBonus>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfTopListBonus value;
                value = ConfTopListBonusSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfTopListBonus> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfTopListBonusSerializer.Write(o, d[key]);
            }
        }
    }
}
