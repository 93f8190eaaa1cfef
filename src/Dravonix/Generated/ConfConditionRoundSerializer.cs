/*
 * Reads and writes one ConfConditionRound as a presence flag followed by max then min, both 4-byte
 * integers.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfConditionRoundSerializer
	{
        public static ConfConditionRound Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfConditionRound d = new ConfConditionRound();
			// max is read first, matching Write, and min is never compared with max here.
			d.max = o.ReadInt32();
			d.min = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfConditionRound d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.max);
			o.Write(d.min);
        }
	}
}
