/*
 * Writes an int-keyed ObjectDictionary of ConfTask values to a binary stream and reads it back: a
 * presence flag, an Int32 count, then for each entry its Int32 key followed by the ConfTask bytes.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfTaskSerializer {
        public ObjectDictionary_Int32_ConfTaskSerializer() {
        }

        public static ObjectDictionary<int, ConfTask> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfTask> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfTask>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfTask value;
                value = ConfTaskSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfTask> d) {
            // Null is encoded as a single false flag with nothing after it, so Read returns null
            // instead of an empty dictionary.
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfTaskSerializer.Write(o, d[key]);
            }
        }
    }
}
