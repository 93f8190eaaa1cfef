/*
 * Reads and writes one ConfDebuffEffectBoardSetCell as a presence flag, then effect_board_id and
 * id as 4-byte integers.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDebuffEffectBoardSetCellSerializer
	{
        public static ConfDebuffEffectBoardSetCell Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDebuffEffectBoardSetCell d = new ConfDebuffEffectBoardSetCell();
			d.effect_board_id = o.ReadInt32();
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDebuffEffectBoardSetCell d)
        {
            // A present record is 9 bytes, and a null one is only the false flag.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.effect_board_id);
			o.Write(d.id);
        }
	}
}
