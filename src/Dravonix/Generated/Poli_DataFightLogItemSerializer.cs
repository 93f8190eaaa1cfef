/*
 * Serializes a DataFightLogItem of one of six concrete action kinds as a presence flag, an Int32
 * tag for the kind, then the bytes that kind's own serializer produces. Write matches the object's
 * exact runtime type to choose the tag, and Read switches on the tag to call the matching reader,
 * so each number must map to the same class in both methods. Adding a kind means extending both
 * the switch and the type chain with a new tag.
 */
using System;
using System.IO;

namespace Dravonix.Generated {
    public class Poli_DataFightLogItemSerializer {
        public Poli_DataFightLogItemSerializer() {
        }

        public static DataFightLogItem Read(BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }

            DataFightLogItem result = null;
            int magic = o.ReadInt32();
            // Example: tag 3 routes to DataFightLogActionMoveCellSerializer. A tag with no case
            // reads nothing more and returns null.
            switch(magic) {
                case 0:
                    result = DataFightLogActionCastSkillSerializer.Read(o);
                    break;
                case 1:
                    result = DataFightLogActionExplodeBombsSerializer.Read(o);
                    break;
                case 2:
                    result = DataFightLogActionKillMonstersSerializer.Read(o);
                    break;
                case 3:
                    result = DataFightLogActionMoveCellSerializer.Read(o);
                    break;
                case 4:
                    result = DataFightLogActionReviveSerializer.Read(o);
                    break;
                case 5:
                    result = DataFightLogActionSelectTargetSerializer.Read(o);
                    break;
            }
            return result;
        }

        public static void Write(BinaryWriter o, DataFightLogItem d) {
            o.Write(d != null);
            if (d == null) {
                return;
            }

            // GetType equality matches only the exact class, so each tag stands for one concrete
            // type rather than a type and its subclasses.
            Type type = d.GetType();
            if (type == typeof(DataFightLogActionCastSkill)) {
                o.Write(0);
                DataFightLogActionCastSkillSerializer.Write(o, d as DataFightLogActionCastSkill);
            } else if (type == typeof(DataFightLogActionExplodeBombs)) {
                o.Write(1);
                DataFightLogActionExplodeBombsSerializer.Write(o, d as DataFightLogActionExplodeBombs);
            } else if (type == typeof(DataFightLogActionKillMonsters)) {
                o.Write(2);
                DataFightLogActionKillMonstersSerializer.Write(o, d as DataFightLogActionKillMonsters);
            } else if (type == typeof(DataFightLogActionMoveCell)) {
                o.Write(3);
                DataFightLogActionMoveCellSerializer.Write(o, d as DataFightLogActionMoveCell);
            } else if (type == typeof(DataFightLogActionRevive)) {
                o.Write(4);
                DataFightLogActionReviveSerializer.Write(o, d as DataFightLogActionRevive);
            } else if (type == typeof(DataFightLogActionSelectTarget)) {
                o.Write(5);
                DataFightLogActionSelectTargetSerializer.Write(o, d as DataFightLogActionSelectTarget);
            }
        }
    }
}
