/*
 * Converts a DataAttackMonsterParameter to and from a binary record through BinaryWriter and
 * BinaryReader. The stream carries no names or tags, so Write and Read must stay mirror images,
 * field for field and type for type.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataAttackMonsterParameterSerializer
    {
        public DataAttackMonsterParameterSerializer()
        {
        }
        public static DataAttackMonsterParameter Read(BinaryReader o)
        {
            // A false presence flag stands for null, and only that one byte is consumed. A full
            // record is 31 bytes: flag 1, atk 8, three enums at 4 each, ignore_defense 1,
            // max_damage_hp 8, to_all_monster 1.
            if (!o.ReadBoolean())
                return null;
            return new DataAttackMonsterParameter()
            {
                atk = o.ReadInt64(),
                atk_cell_type = (CellType)o.ReadInt32(),
                board_cell_type = (CellType)o.ReadInt32(),
                damage_type = (SkillDamageType)o.ReadInt32(),
                ignore_defense = o.ReadBoolean(),
                max_damage_hp = o.ReadInt64(),
                to_all_monster = o.ReadBoolean()
            }; ;
        }
        public static void Write(BinaryWriter o, DataAttackMonsterParameter d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            o.Write(d.atk);
            o.Write((int)d.atk_cell_type);
            o.Write((int)d.board_cell_type);
            o.Write((int)d.damage_type);
            o.Write(d.ignore_defense);
            o.Write(d.max_damage_hp);
            o.Write(d.to_all_monster);
        }
    }
}
