/*
 * Reads and writes one ConfCardEvolve as a presence flag and four 4-byte integers: evolve_money,
 * evolve_soul_stone_item_count, sell_soul_stone_item_count and star.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfCardEvolveSerializer
	{
        public static ConfCardEvolve Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfCardEvolve d = new ConfCardEvolve();
			d.evolve_money = o.ReadInt32();
			d.evolve_soul_stone_item_count = o.ReadInt32();
			d.sell_soul_stone_item_count = o.ReadInt32();
			d.star = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfCardEvolve d)
        {
            // A present record is 17 bytes, and a null one is the single false flag byte.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.evolve_money);
			o.Write(d.evolve_soul_stone_item_count);
			o.Write(d.sell_soul_stone_item_count);
			o.Write(d.star);
        }
	}
}
