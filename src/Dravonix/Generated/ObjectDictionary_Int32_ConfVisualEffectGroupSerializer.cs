/*
 * Writes and reads an int-keyed ObjectDictionary of ConfVisualEffectGroup values in the layout:
 * presence flag, Int32 count, then count pairs of an Int32 key and ConfVisualEffectGroup data.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfVisualEffectGroupSerializer {
        public ObjectDictionary_Int32_ConfVisualEffectGroupSerializer() {
        }

        public static ObjectDictionary<int, ConfVisualEffectGroup> Read(BinaryReader o) {
            // False means Write was given null, and nothing else belonging to this dictionary is
            // in the stream.
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfVisualEffectGroup> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfVisualEffectGroup>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfVisualEffectGroup value;
                value = ConfVisualEffectGroupSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfVisualEffectGroup> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            // Values are fetched with d[key] during key enumeration, so each key is looked up once
            // more as it is written.
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfVisualEffectGroupSerializer.Write(o, d[key]);
            }
        }
    }
}
