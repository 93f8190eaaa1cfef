/*
 * Round-trips an int-keyed ObjectDictionary of ConfTutorial values through a binary stream, using
 * a presence flag, an Int32 entry count and a run of Int32 key plus ConfTutorial value pairs.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfTutorialSerializer {
        public ObjectDictionary_Int32_ConfTutorialSerializer() {
        }

        public static ObjectDictionary<int, ConfTutorial> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfTutorial> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfTutorial>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfTutorial value;
                value = ConfTutorialSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfTutorial> d) {
            // Writing the flag first lets Read tell a null dictionary apart from an empty one.
            o.Write(d != null);
            if (d == null) {
                return;
            }

            // The count is taken before the loop and written ahead of the pairs, so Read knows how
            // many to expect.
            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfTutorialSerializer.Write(o, d[key]);
            }
        }
    }
}
