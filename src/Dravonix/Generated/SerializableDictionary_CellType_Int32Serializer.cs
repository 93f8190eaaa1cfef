/*
 * Reads and writes a SerializableDictionary from CellType to int as a presence flag, an Int32
 * count and pairs of Int32s, the first holding the key's enum value and the second the int value.
 */
using System.Collections.Generic;
using System.IO;

namespace Dravonix.Generated {
    public class SerializableDictionary_CellType_Int32Serializer {
        public SerializableDictionary_CellType_Int32Serializer() {
        }

        public static SerializableDictionary<CellType, int> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            SerializableDictionary<CellType, int> d = null;
            int count = o.ReadInt32();
            d = new SerializableDictionary<CellType, int>(count, Singleton<CellTypeEqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                CellType key;
                key = (CellType)o.ReadInt32();
                int value;
                value = o.ReadInt32();
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, SerializableDictionary<CellType, int> d) {
            // ReferenceEquals tests for null without calling any equality operator the dictionary
            // type might define.
            o.Write(!ReferenceEquals(d, null));
            if (ReferenceEquals(d, null)) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            // Enumerating pairs gives key and value together, and each pair takes 8 bytes in the
            // stream.
            foreach (KeyValuePair<CellType, int> pair in d) {
                o.Write((int)pair.Key);
                o.Write(pair.Value);
            }
        }
    }
}
