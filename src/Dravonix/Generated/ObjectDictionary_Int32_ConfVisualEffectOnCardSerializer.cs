/*
 * Round-trips an int-keyed ObjectDictionary of ConfVisualEffectOnCard values. Write emits a
 * presence flag, the count and key-value pairs, and Read takes them back in the identical order to
 * build a new dictionary.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfVisualEffectOnCardSerializer {
        public ObjectDictionary_Int32_ConfVisualEffectOnCardSerializer() {
        }

        public static ObjectDictionary<int, ConfVisualEffectOnCard> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfVisualEffectOnCard> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfVisualEffectOnCard>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfVisualEffectOnCard value;
                value = ConfVisualEffectOnCardSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfVisualEffectOnCard> d) {
            // A null dictionary becomes one false flag byte, and Write stops there.
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            // Each key goes out as a 4-byte Int32 just ahead of the ConfVisualEffectOnCard value.
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfVisualEffectOnCardSerializer.Write(o, d[key]);
            }
        }
    }
}
