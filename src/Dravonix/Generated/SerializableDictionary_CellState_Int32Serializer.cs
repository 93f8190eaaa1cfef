/*
 * Converts a SerializableDictionary from CellState to int into bytes and back: a presence flag, an
 * Int32 count, then each key written as its enum value cast to Int32 and each value as an Int32.
 */
using System.Collections.Generic;
using System.IO;

namespace Dravonix.Generated {
    public class SerializableDictionary_CellState_Int32Serializer {
        public SerializableDictionary_CellState_Int32Serializer() {
        }

        public static SerializableDictionary<CellState, int> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            SerializableDictionary<CellState, int> d = null;
            int count = o.ReadInt32();
            d = new SerializableDictionary<CellState, int>(count, Singleton<CellStateEqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                CellState key;
                // Example: an entry whose key converts to 2 with value 5 is read as two Int32s, 2
                // then 5. The key is restored by casting 2 back to CellState.
                key = (CellState)o.ReadInt32();
                int value;
                value = o.ReadInt32();
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, SerializableDictionary<CellState, int> d) {
            o.Write(!ReferenceEquals(d, null));
            if (ReferenceEquals(d, null)) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (KeyValuePair<CellState, int> pair in d) {
                o.Write((int)pair.Key);
                o.Write(pair.Value);
            }
        }
    }
}
