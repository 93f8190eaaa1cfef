/*
 * Reads and writes one ConfCardSkill as a presence flag, then cooldown, desc, icon, id,
 * max_use_count, name, skill_effect_id and visual_effect_id, with the three text fields delegated
 * to StringSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfCardSkillSerializer
	{
        public static ConfCardSkill Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfCardSkill d = new ConfCardSkill();
			d.cooldown = o.ReadInt32();
			// Because desc and icon come from StringSerializer, id can only be reached after both
			// are fully read.
			d.desc = StringSerializer.Read(o);
			d.icon = StringSerializer.Read(o);
			d.id = o.ReadInt32();
			d.max_use_count = o.ReadInt32();
			d.name = StringSerializer.Read(o);
			d.skill_effect_id = o.ReadInt32();
			d.visual_effect_id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfCardSkill d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.cooldown);
			StringSerializer.Write(o, d.desc);
			StringSerializer.Write(o, d.icon);
			o.Write(d.id);
			o.Write(d.max_use_count);
			StringSerializer.Write(o, d.name);
			o.Write(d.skill_effect_id);
			o.Write(d.visual_effect_id);
        }
	}
}
