/*
 * Reads and writes one ConfCardSuite as a presence flag, then base_star, three int arrays via
 * ArrayInt32Serializer, cell_type as an int-backed enum, three strings and two ints. These are
 * interleaved in one fixed order.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfCardSuiteSerializer
	{
        public static ConfCardSuite Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfCardSuite d = new ConfCardSuite();
			d.base_star = o.ReadInt32();
			// Each array read consumes however many bytes ArrayInt32Serializer wrote, so cell_type
			// and later fields are located only by finishing the previous read.
			d.cards = ArrayInt32Serializer.Read(o);
			d.cell_type = (CellType)o.ReadInt32();
			d.equip_evolves = ArrayInt32Serializer.Read(o);
			d.extra_source_text = StringSerializer.Read(o);
			d.icon = StringSerializer.Read(o);
			d.id = o.ReadInt32();
			d.name = StringSerializer.Read(o);
			d.soul_stone_item_id = o.ReadInt32();
			// source_dungeons is the last field, so whatever follows this record in the stream
			// starts right after this array.
			d.source_dungeons = ArrayInt32Serializer.Read(o);
			return d;
        }

        public static void Write(BinaryWriter o, ConfCardSuite d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.base_star);
			ArrayInt32Serializer.Write(o, d.cards);
			o.Write((int)d.cell_type);
			ArrayInt32Serializer.Write(o, d.equip_evolves);
			StringSerializer.Write(o, d.extra_source_text);
			StringSerializer.Write(o, d.icon);
			o.Write(d.id);
			StringSerializer.Write(o, d.name);
			o.Write(d.soul_stone_item_id);
			ArrayInt32Serializer.Write(o, d.source_dungeons);
        }
	}
}
