/*
 * Reads and writes one ConfCell as a presence flag followed by its CellState and CellType, each
 * written as a 4-byte int.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfCellSerializer
	{
        public static ConfCell Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfCell d = new ConfCell();
			d.state = (CellState)o.ReadInt32();
			d.type = (CellType)o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfCell d)
        {
            // A present record is 9 bytes, and an absent one is 1.
            o.Write(d != null);
            if (d == null) return;
			o.Write((int)d.state);
			o.Write((int)d.type);
        }
	}
}
