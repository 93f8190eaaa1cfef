/*
 * Reads and writes one ConfDropTable.Cell as a presence flag followed by five 4-byte ints:
 * card_id, card_level, item_count, item_id and weight.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDropTable_CellSerializer
	{
        public static ConfDropTable.Cell Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDropTable.Cell d = new ConfDropTable.Cell();
			d.card_id = o.ReadInt32();
			d.card_level = o.ReadInt32();
			d.item_count = o.ReadInt32();
			d.item_id = o.ReadInt32();
			d.weight = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDropTable.Cell d)
        {
            // A present cell takes 21 bytes, and weight is stored as is with no normalising here.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.card_id);
			o.Write(d.card_level);
			o.Write(d.item_count);
			o.Write(d.item_id);
			o.Write(d.weight);
        }
	}
}
