/*
 * Reads and writes one ConfConditionHp as a presence flag followed by max_life_percentage then
 * min_life_percentage, each a 4-byte integer.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfConditionHpSerializer
	{
        public static ConfConditionHp Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfConditionHp d = new ConfConditionHp();
			// Neither value is range-checked here, so whatever integers were written come back
			// unchanged.
			d.max_life_percentage = o.ReadInt32();
			d.min_life_percentage = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfConditionHp d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.max_life_percentage);
			o.Write(d.min_life_percentage);
        }
	}
}
