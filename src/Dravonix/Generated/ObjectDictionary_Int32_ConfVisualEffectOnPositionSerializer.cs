/*
 * Reads and writes an int-keyed ObjectDictionary of ConfVisualEffectOnPosition values: a presence
 * flag, an Int32 count, and per entry an Int32 key followed by whatever
 * ConfVisualEffectOnPositionSerializer writes.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfVisualEffectOnPositionSerializer {
        public ObjectDictionary_Int32_ConfVisualEffectOnPositionSerializer() {
        }

        public static ObjectDictionary<int, ConfVisualEffectOnPosition> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfVisualEffectOnPosition> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfVisualEffectOnPosition>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfVisualEffectOnPosition value;
                // The value parser shares the reader with this loop, so it must leave the stream
                // positioned exactly at the next key.
                value = ConfVisualEffectOnPositionSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfVisualEffectOnPosition> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            // The count precedes the pairs so that Read can bound its loop.
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfVisualEffectOnPositionSerializer.Write(o, d[key]);
            }
        }
    }
}
