/*
 * Reads and writes one ConfCard as a presence flag followed by eighteen fields, listed in
 * alphabetical order of their names in both methods. The fields mix 4-byte ints, the cell_type
 * enum stored as an int, and five strings passed to StringSerializer. Position alone identifies
 * each value, so both methods must keep this order.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfCardSerializer
	{
        public static ConfCard Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfCard d = new ConfCard();
			d.atk_factor = o.ReadInt32();
			d.card_number = o.ReadInt32();
			d.card_skill_id = o.ReadInt32();
			// The cast from the raw int does no range check, so an unknown number still becomes a
			// CellType value.
			d.cell_type = (CellType)o.ReadInt32();
			// Every field after description sits behind a variable string, so its offset depends
			// on that string's encoded length.
			d.description = StringSerializer.Read(o);
			d.exp_type_id = o.ReadInt32();
			d.heal_factor = o.ReadInt32();
			d.hp_factor = o.ReadInt32();
			d.icon = StringSerializer.Read(o);
			d.id = o.ReadInt32();
			d.leader_skill_id = o.ReadInt32();
			d.lottery_rareness = o.ReadInt32();
			d.model = StringSerializer.Read(o);
			d.name = StringSerializer.Read(o);
			d.obtainment = StringSerializer.Read(o);
			d.race_id = o.ReadInt32();
			d.rareness = o.ReadInt32();
			d.star = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfCard d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.atk_factor);
			o.Write(d.card_number);
			o.Write(d.card_skill_id);
			o.Write((int)d.cell_type);
			StringSerializer.Write(o, d.description);
			o.Write(d.exp_type_id);
			o.Write(d.heal_factor);
			o.Write(d.hp_factor);
			StringSerializer.Write(o, d.icon);
			o.Write(d.id);
			o.Write(d.leader_skill_id);
			o.Write(d.lottery_rareness);
			StringSerializer.Write(o, d.model);
			StringSerializer.Write(o, d.name);
			StringSerializer.Write(o, d.obtainment);
			o.Write(d.race_id);
			o.Write(d.rareness);
			o.Write(d.star);
        }
	}
}
