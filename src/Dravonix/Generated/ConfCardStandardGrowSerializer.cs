/*
 * Reads and writes one ConfCardStandardGrow as a presence flag followed by atk, heal, hp and id,
 * each a 4-byte integer, in the same order both ways.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfCardStandardGrowSerializer
	{
        public static ConfCardStandardGrow Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfCardStandardGrow d = new ConfCardStandardGrow();
			d.atk = o.ReadInt32();
			d.heal = o.ReadInt32();
			d.hp = o.ReadInt32();
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfCardStandardGrow d)
        {
            // A present record takes 17 bytes.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.atk);
			o.Write(d.heal);
			o.Write(d.hp);
			o.Write(d.id);
        }
	}
}
