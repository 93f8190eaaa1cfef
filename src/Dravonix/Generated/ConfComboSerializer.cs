/*
 * Reads and writes one ConfCombo as a presence flag followed by damage_heal_ratio, whose encoding
 * is left entirely to ListInt32Serializer.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfComboSerializer
	{
        public static ConfCombo Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfCombo d = new ConfCombo();
			// This field uses the List serializer rather than the Array one used by other records.
			d.damage_heal_ratio = ListInt32Serializer.Read(o);
			return d;
        }

        public static void Write(BinaryWriter o, ConfCombo d)
        {
            o.Write(d != null);
            if (d == null) return;
			ListInt32Serializer.Write(o, d.damage_heal_ratio);
        }
	}
}
