/*
 * Reads and writes one ConfDropTable as a presence flag, its cells array via
 * ArrayConfDropTable_CellSerializer, then a 4-byte id.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDropTableSerializer
	{
        public static ConfDropTable Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDropTable d = new ConfDropTable();
			// id follows the whole array, so it cannot be read before the cells.
			d.cells = ArrayConfDropTable_CellSerializer.Read(o);
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDropTable d)
        {
            o.Write(d != null);
            if (d == null) return;
			ArrayConfDropTable_CellSerializer.Write(o, d.cells);
			o.Write(d.id);
        }
	}
}
