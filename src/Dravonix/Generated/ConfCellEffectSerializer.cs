/*
 * Reads and writes one ConfCellEffect as a presence flag, a 4-byte effect_id, then state and type
 * as CellState and CellType values stored as 4-byte ints.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfCellEffectSerializer
	{
        public static ConfCellEffect Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfCellEffect d = new ConfCellEffect();
			d.effect_id = o.ReadInt32();
			d.state = (CellState)o.ReadInt32();
			d.type = (CellType)o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfCellEffect d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.effect_id);
			// Casting to int writes the enum's underlying value, which Read casts back to the same
			// enum.
			o.Write((int)d.state);
			o.Write((int)d.type);
        }
	}
}
