/*
 * Reads and writes one ConfDebuffEffectHealMonster as a presence flag, the heal_all bool, two
 * int-backed enums, an 8-byte hp and a 4-byte id.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDebuffEffectHealMonsterSerializer
	{
        public static ConfDebuffEffectHealMonster Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDebuffEffectHealMonster d = new ConfDebuffEffectHealMonster();
			// heal_all is a second one-byte boolean straight after the presence flag, so a present
			// record's first two bytes are both booleans.
			d.heal_all = o.ReadBoolean();
			d.heal_cell_type = (CellType)o.ReadInt32();
			d.heal_type = (SkillHealType)o.ReadInt32();
			d.hp = o.ReadInt64();
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDebuffEffectHealMonster d)
        {
            o.Write(d != null);
            if (d == null) return;
			// A present record is 1 + 1 + 4 + 4 + 8 + 4 = 22 bytes.
			o.Write(d.heal_all);
			o.Write((int)d.heal_cell_type);
			o.Write((int)d.heal_type);
			o.Write(d.hp);
			o.Write(d.id);
        }
	}
}
