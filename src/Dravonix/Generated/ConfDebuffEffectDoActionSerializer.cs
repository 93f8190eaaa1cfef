/*
 * Reads and writes one ConfDebuffEffectDoAction as a presence flag, action_id and id as 4-byte
 * ints, then type as an int-backed MonsterActionCastType.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDebuffEffectDoActionSerializer
	{
        public static ConfDebuffEffectDoAction Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDebuffEffectDoAction d = new ConfDebuffEffectDoAction();
			d.action_id = o.ReadInt32();
			d.id = o.ReadInt32();
			d.type = (MonsterActionCastType)o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDebuffEffectDoAction d)
        {
            o.Write(d != null);
            if (d == null) return;
			// A present record is 13 bytes.
			o.Write(d.action_id);
			o.Write(d.id);
			o.Write((int)d.type);
        }
	}
}
