/*
 * Converts an int-keyed ObjectDictionary of ConfSkillEffectHealPlayer entries to and from a binary
 * stream. Write emits a presence flag, then the entry count, then each key followed by its value's
 * bytes. Read consumes the same fields in the same order, so the two methods must stay in step.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfSkillEffectHealPlayerSerializer {
        public ObjectDictionary_Int32_ConfSkillEffectHealPlayerSerializer() {
        }

        public static ObjectDictionary<int, ConfSkillEffectHealPlayer> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfSkillEffectHealPlayer> d = null;
            // This count is present only after a true flag. An empty dictionary writes count 0 and
            // reads back as an empty dictionary, not null.
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfSkillEffectHealPlayer>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfSkillEffectHealPlayer value;
                value = ConfSkillEffectHealPlayerSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfSkillEffectHealPlayer> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfSkillEffectHealPlayerSerializer.Write(o, d[key]);
            }
        }
    }
}
