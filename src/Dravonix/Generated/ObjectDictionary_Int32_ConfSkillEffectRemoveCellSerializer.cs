/*
 * Round-trips an int-keyed ObjectDictionary of ConfSkillEffectRemoveCell values through
 * BinaryReader and BinaryWriter. The layout is a one-byte presence flag, an Int32 count, then
 * count pairs of an Int32 key and the value as written by ConfSkillEffectRemoveCellSerializer.
 * Read mirrors Write field for field.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfSkillEffectRemoveCellSerializer {
        public ObjectDictionary_Int32_ConfSkillEffectRemoveCellSerializer() {
        }

        /// <summary>
        /// Example: a dictionary with one entry under key 7 is read as a true flag byte, Int32 1,
        /// Int32 7, then the value's own bytes.
        /// </summary>
        public static ObjectDictionary<int, ConfSkillEffectRemoveCell> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfSkillEffectRemoveCell> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectRemoveCell>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfSkillEffectRemoveCell value;
                value = ConfSkillEffectRemoveCellSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectRemoveCell> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfSkillEffectRemoveCellSerializer.Write(o, d[key]);
            }
        }
    }
}
