/*
 * Reads and writes one ConfDebuffEffectChangeProperty as a presence flag, change_type as an
 * int-backed MonsterPropertyChangeType, then id, value and value_inc_per_round as 4-byte ints.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDebuffEffectChangePropertySerializer
	{
        public static ConfDebuffEffectChangeProperty Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDebuffEffectChangeProperty d = new ConfDebuffEffectChangeProperty();
			d.change_type = (MonsterPropertyChangeType)o.ReadInt32();
			d.id = o.ReadInt32();
			d.value = o.ReadInt32();
			d.value_inc_per_round = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDebuffEffectChangeProperty d)
        {
            o.Write(d != null);
            if (d == null) return;
			// A present record is 17 bytes: 1 flag byte plus four 4-byte values.
			o.Write((int)d.change_type);
			o.Write(d.id);
			o.Write(d.value);
			o.Write(d.value_inc_per_round);
        }
	}
}
