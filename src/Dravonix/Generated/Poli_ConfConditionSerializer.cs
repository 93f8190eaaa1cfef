/*
 * Serializes a ConfCondition of any of four concrete kinds by prefixing its bytes with a presence
 * flag and an Int32 tag that names the kind. Write picks the tag from the object's exact runtime
 * type and hands the rest to that kind's serializer. Read switches on the tag to call the matching
 * reader. The tag numbers in both methods must agree, and renumbering them makes earlier data
 * unreadable.
 */
using System;
using System.IO;

namespace Dravonix.Generated {
    public class Poli_ConfConditionSerializer {
        public Poli_ConfConditionSerializer() {
        }

        public static ConfCondition Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            ConfCondition result = null;
            int magic = o.ReadInt32();
            // Example: a ConfConditionHp is read back from a true flag, tag 1, then
            // ConfConditionHpSerializer's bytes. A tag outside 0 to 3 leaves result null.
            switch(magic) {
                case 0:
                    result = ConfConditionCellCountSerializer.Read(o);
                    break;
                case 1:
                    result = ConfConditionHpSerializer.Read(o);
                    break;
                case 2:
                    result = ConfConditionPlayerHpSerializer.Read(o);
                    break;
                case 3:
                    result = ConfConditionRoundSerializer.Read(o);
                    break;
            }
            return result;
        }

        public static void Write(BinaryWriter o, ConfCondition d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            Type type = d.GetType();
            if (type == typeof(ConfConditionCellCount)) {
                o.Write(0);
                ConfConditionCellCountSerializer.Write(o, d as ConfConditionCellCount);
            } else if (type == typeof(ConfConditionHp)) {
                o.Write(1);
                ConfConditionHpSerializer.Write(o, d as ConfConditionHp);
            } else if (type == typeof(ConfConditionPlayerHp)) {
                o.Write(2);
                ConfConditionPlayerHpSerializer.Write(o, d as ConfConditionPlayerHp);
            } else if (type == typeof(ConfConditionRound)) {
                o.Write(3);
                ConfConditionRoundSerializer.Write(o, d as ConfConditionRound);
            }
        }
    }
}
