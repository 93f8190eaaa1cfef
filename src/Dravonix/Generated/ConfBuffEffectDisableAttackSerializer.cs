/*
 * Reads and writes one ConfBuffEffectDisableAttack as a presence flag followed by cell_type and
 * then id, both 4-byte integers.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfBuffEffectDisableAttackSerializer
	{
        public static ConfBuffEffectDisableAttack Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfBuffEffectDisableAttack d = new ConfBuffEffectDisableAttack();
			d.cell_type = o.ReadInt32();
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfBuffEffectDisableAttack d)
        {
            // A present record takes 9 bytes (1 flag byte plus two ints), while null takes only
            // the flag byte.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.cell_type);
			o.Write(d.id);
        }
	}
}
