/*
 * Reads and writes one ConfDungeonConst as a presence flag, the
 * dungeon_extend_daily_enter_count_cash array via ArrayInt32Serializer, then two 4-byte ints.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDungeonConstSerializer
	{
        public static ConfDungeonConst Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDungeonConst d = new ConfDungeonConst();
			// The array leads, so dungeon_where_everything_begins and
			// dungeon_wipe_out_add_friendpoint are found only after it has been fully read.
			d.dungeon_extend_daily_enter_count_cash = ArrayInt32Serializer.Read(o);
			d.dungeon_where_everything_begins = o.ReadInt32();
			d.dungeon_wipe_out_add_friendpoint = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDungeonConst d)
        {
            o.Write(d != null);
            if (d == null) return;
			ArrayInt32Serializer.Write(o, d.dungeon_extend_daily_enter_count_cash);
			o.Write(d.dungeon_where_everything_begins);
			o.Write(d.dungeon_wipe_out_add_friendpoint);
        }
	}
}
