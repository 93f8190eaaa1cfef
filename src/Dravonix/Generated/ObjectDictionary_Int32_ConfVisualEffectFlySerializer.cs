/*
 * Serializes an int-keyed ObjectDictionary of ConfVisualEffectFly values for a BinaryWriter and
 * rebuilds it from a BinaryReader. The layout is a presence flag, an Int32 count, then Int32 keys
 * each followed by the value's bytes.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfVisualEffectFlySerializer {
        public ObjectDictionary_Int32_ConfVisualEffectFlySerializer() {
        }

        public static ObjectDictionary<int, ConfVisualEffectFly> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfVisualEffectFly> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfVisualEffectFly>(count, Singleton<Int32EqualityComparer>.Instance);

            // Each pass reads the key before the value because Write emits them in that order.
            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfVisualEffectFly value;
                value = ConfVisualEffectFlySerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfVisualEffectFly> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfVisualEffectFlySerializer.Write(o, d[key]);
            }
        }
    }
}
