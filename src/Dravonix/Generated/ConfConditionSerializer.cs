/*
 * Reads and writes a ConfCondition as just its presence flag, since no fields are serialized.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfConditionSerializer
	{
        public static ConfCondition Read(BinaryReader o)
        {
            // A true flag yields a fresh ConfCondition, and a false flag yields null.
            if (!o.ReadBoolean()) return null;
            ConfCondition d = new ConfCondition();
			return d;
        }

        public static void Write(BinaryWriter o, ConfCondition d)
        {
            o.Write(d != null);
            if (d == null) return;
        }
	}
}
