/*
 * Serializes an int-keyed ObjectDictionary of ConfVisualEffectOnMonster values as a presence flag,
 * an Int32 count, then Int32 key and value pairs, and parses that layout back into a freshly built
 * dictionary.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfVisualEffectOnMonsterSerializer {
        public ObjectDictionary_Int32_ConfVisualEffectOnMonsterSerializer() {
        }

        public static ObjectDictionary<int, ConfVisualEffectOnMonster> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfVisualEffectOnMonster> d = null;
            // The count is read only after a true flag. For an empty dictionary it is 0, the loop
            // below is skipped, and the result is an empty dictionary.
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfVisualEffectOnMonster>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfVisualEffectOnMonster value;
                value = ConfVisualEffectOnMonsterSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfVisualEffectOnMonster> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfVisualEffectOnMonsterSerializer.Write(o, d[key]);
            }
        }
    }
}
