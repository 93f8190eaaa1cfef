/*
 * Converts an int-keyed ObjectDictionary of ConfTeamSlotOpenLevel values to and from bytes: a
 * presence flag, the Int32 entry count, then each Int32 key immediately followed by the value
 * written by ConfTeamSlotOpenLevelSerializer.
 */
using System.IO;

namespace Dravonix.Generated {
    public class ObjectDictionary_Int32_ConfTeamSlotOpenLevelSerializer {
        public ObjectDictionary_Int32_ConfTeamSlotOpenLevelSerializer() {
        }

        public static ObjectDictionary<int, ConfTeamSlotOpenLevel> Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ObjectDictionary<int, ConfTeamSlotOpenLevel> d = null;
            int count = o.ReadInt32();
            d = new ObjectDictionary<int, ConfTeamSlotOpenLevel>(count, Singleton<Int32EqualityComparer>.Instance);

            for (int i = 0; i < count; ++i) {
                int key;
                key = o.ReadInt32();
                ConfTeamSlotOpenLevel value;
                value = ConfTeamSlotOpenLevelSerializer.Read(o);
                d.Add(key, value);
            }

            return d;
        }

        public static void Write(BinaryWriter o, ObjectDictionary<int, ConfTeamSlotOpenLevel> d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            int count = d.Count;
            o.Write(count);
            // Keys are emitted in the dictionary's enumeration order. Read adds them back one by
            // one and does not depend on that order.
            foreach (int key in d.Keys) {
                o.Write(key);
                ConfTeamSlotOpenLevelSerializer.Write(o, d[key]);
            }
        }
    }
}
