/*
 * Converts a DataAttackParameter to and from a flag-prefixed binary record; Read takes the fields
 * in the same order and sizes that Write emits them.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataAttackParameterSerializer
    {
        public DataAttackParameterSerializer()
        {
        }
        public static DataAttackParameter Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataAttackParameter()
            {
                atk = o.ReadInt64(),
                atk_cell_type = (CellType)o.ReadInt32(),
                board_cell_type = (CellType)o.ReadInt32(),
                damage_type = (SkillDamageType)o.ReadInt32(),
                max_damage_hp = o.ReadInt64()
            }; ;
        }
        public static void Write(BinaryWriter o, DataAttackParameter d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // A non-null record is 29 bytes: flag 1, atk 8, three enums as 4-byte ints,
            // max_damage_hp 8. It lacks the two booleans of the monster variant, so neither format
            // can read the other's records.
            o.Write(d.atk);
            o.Write((int)d.atk_cell_type);
            o.Write((int)d.board_cell_type);
            o.Write((int)d.damage_type);
            o.Write(d.max_damage_hp);
        }
    }
}
