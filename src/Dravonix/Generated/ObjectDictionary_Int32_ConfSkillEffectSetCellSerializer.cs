/*
 * Reads and writes an int-keyed ObjectDictionary of ConfSkillEffectSetCell values in a flat binary
 * layout: a presence flag, an Int32 count, then each key and its value in turn.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfSkillEffectSetCellSerializer {
        public ObjectDictionary_Int32_ConfSkillEffectSetCellSerializer() {
        }

        public static ObjectDictionary<int, ConfSkillEffectSetCell> Read(BinaryReader o) {
            // A false flag means null was written, and no count or entries follow.
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfSkillEffectSetCell> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectSetCell>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfSkillEffectSetCell value;
                // Each value is parsed by ConfSkillEffectSetCellSerializer straight after its key.
                // It has to consume exactly the bytes its Write produced, or every later key is
                // misread.
                value = ConfSkillEffectSetCellSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectSetCell> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfSkillEffectSetCellSerializer.Write(o, d[key]);
            }
        }
    }
}
