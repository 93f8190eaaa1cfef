/*
 * Reads and writes one ConfBuffEffectPreventDeath as a presence flag followed by its 4-byte id,
 * and Read returns null when the flag is false.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfBuffEffectPreventDeathSerializer
	{
        public static ConfBuffEffectPreventDeath Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfBuffEffectPreventDeath d = new ConfBuffEffectPreventDeath();
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfBuffEffectPreventDeath d)
        {
            // A present record is 5 bytes in all.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.id);
        }
	}
}
