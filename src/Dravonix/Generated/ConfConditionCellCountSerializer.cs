/*
 * Reads and writes one ConfConditionCellCount as a presence flag, countMax then countMin as 4-byte
 * ints, then state and type as int-backed enums.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfConditionCellCountSerializer
	{
        public static ConfConditionCellCount Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfConditionCellCount d = new ConfConditionCellCount();
			// countMax precedes countMin in the stream, so swapping these two reads would silently
			// exchange the bounds rather than fail.
			d.countMax = o.ReadInt32();
			d.countMin = o.ReadInt32();
			d.state = (CellState)o.ReadInt32();
			d.type = (CellType)o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfConditionCellCount d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.countMax);
			o.Write(d.countMin);
			o.Write((int)d.state);
			o.Write((int)d.type);
        }
	}
}
