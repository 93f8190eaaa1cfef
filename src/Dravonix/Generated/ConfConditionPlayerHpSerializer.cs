/*
 * Reads and writes one ConfConditionPlayerHp with the same layout as ConfConditionHp: presence
 * flag, max_life_percentage, then min_life_percentage.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfConditionPlayerHpSerializer
	{
        public static ConfConditionPlayerHp Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfConditionPlayerHp d = new ConfConditionPlayerHp();
			// Max is read before min, and both are plain ints with no clamping.
			d.max_life_percentage = o.ReadInt32();
			d.min_life_percentage = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfConditionPlayerHp d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.max_life_percentage);
			o.Write(d.min_life_percentage);
        }
	}
}
