/*
 * Reads and writes one ConfBuffEffectStopSkillCd as a presence flag and, when present, a 4-byte
 * id, in matching order on both sides.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfBuffEffectStopSkillCdSerializer
	{
        public static ConfBuffEffectStopSkillCd Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfBuffEffectStopSkillCd d = new ConfBuffEffectStopSkillCd();
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfBuffEffectStopSkillCd d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.id);
        }
	}
}
