/*
 * Reads and writes one ConfBuffEffectTranscolor as a presence flag and four 4-byte integers:
 * cell_type_card, cell_type_remove, id and percentage, in that order.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfBuffEffectTranscolorSerializer
	{
        public static ConfBuffEffectTranscolor Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfBuffEffectTranscolor d = new ConfBuffEffectTranscolor();
			// Both cell_type fields here are plain ints read with no enum cast.
			d.cell_type_card = o.ReadInt32();
			d.cell_type_remove = o.ReadInt32();
			d.id = o.ReadInt32();
			d.percentage = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfBuffEffectTranscolor d)
        {
            // A present record is 17 bytes: 1 flag byte plus 4 × 4.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.cell_type_card);
			o.Write(d.cell_type_remove);
			o.Write(d.id);
			o.Write(d.percentage);
        }
	}
}
