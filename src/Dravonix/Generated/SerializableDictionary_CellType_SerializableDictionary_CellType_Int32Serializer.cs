/*
 * Serializes a two-level SerializableDictionary from CellType to an inner CellType-to-int
 * dictionary. The outer layer writes a presence flag, an Int32 count and each key as an Int32. It
 * delegates every inner dictionary to SerializableDictionary_CellType_Int32Serializer, which adds
 * its own presence flag, so a null inner dictionary comes back as null.
 */
using System.Collections.Generic;
using System.IO;

namespace Dravonix.Generated {
    public class SerializableDictionary_CellType_SerializableDictionary_CellType_Int32Serializer {
        public SerializableDictionary_CellType_SerializableDictionary_CellType_Int32Serializer() {
        }

        public static SerializableDictionary<CellType, SerializableDictionary<CellType, int>> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            SerializableDictionary<CellType, SerializableDictionary<CellType, int>> d = null;
            int count = o.ReadInt32();
            d = new SerializableDictionary<CellType, SerializableDictionary<CellType, int>>(count, Singleton<CellTypeEqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                CellType key;
                // Example: one outer entry with key value 1 holding an empty inner dictionary is
                // read as Int32 1, then the inner true flag byte and Int32 0.
                key = (CellType)o.ReadInt32();
                SerializableDictionary<CellType, int> value;
                value = SerializableDictionary_CellType_Int32Serializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, SerializableDictionary<CellType, SerializableDictionary<CellType, int>> d) {
            o.Write(!ReferenceEquals(d, null));
            if (ReferenceEquals(d, null)) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (KeyValuePair<CellType, SerializableDictionary<CellType, int>> pair in d) {
                o.Write((int)pair.Key);
                SerializableDictionary_CellType_Int32Serializer.Write(o, pair.Value);
            }
        }
    }
}
