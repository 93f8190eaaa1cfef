/*
 * Reads and writes one ConfBuffEffectHealPlayer as a presence flag, then heal_cell_type and
 * heal_type as 4-byte enum values, an 8-byte hp and a 4-byte id.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfBuffEffectHealPlayerSerializer
	{
        public static ConfBuffEffectHealPlayer Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfBuffEffectHealPlayer d = new ConfBuffEffectHealPlayer();
			// Enums travel as their int values, so CellType and SkillHealType must keep the same
			// numbering for writer and reader.
			d.heal_cell_type = (CellType)o.ReadInt32();
			d.heal_type = (SkillHealType)o.ReadInt32();
			d.hp = o.ReadInt64();
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfBuffEffectHealPlayer d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write((int)d.heal_cell_type);
			o.Write((int)d.heal_type);
			o.Write(d.hp);
			o.Write(d.id);
        }
	}
}
