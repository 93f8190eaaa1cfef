/*
 * Reads and writes one ConfBuffEffectDisableDrop as a presence flag and, when present, its id as a
 * 4-byte integer.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfBuffEffectDisableDropSerializer
	{
        public static ConfBuffEffectDisableDrop Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfBuffEffectDisableDrop d = new ConfBuffEffectDisableDrop();
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfBuffEffectDisableDrop d)
        {
            // A null record writes only this flag, so Read returns null without reading any id.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.id);
        }
	}
}
