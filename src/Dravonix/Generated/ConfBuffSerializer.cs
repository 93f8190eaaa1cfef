/*
 * Reads and writes one ConfBuff as a presence flag, then ints, two enums stored as 4-byte ints and
 * three strings handed to StringSerializer, in a fixed order shared by Read and Write.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfBuffSerializer
	{
        public static ConfBuff Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfBuff d = new ConfBuff();
			d.buff_effect_id = o.ReadInt32();
			d.buff_trigger_type = (BuffTriggerType)o.ReadInt32();
			d.clear_flag = (BuffClearFlag)o.ReadInt32();
			d.cooldown = o.ReadInt32();
			// desc, icon and name are encoded by StringSerializer, so every later field is reached
			// only after each string is fully read.
			d.desc = StringSerializer.Read(o);
			d.exists_visual_effect_id = o.ReadInt32();
			d.icon = StringSerializer.Read(o);
			d.id = o.ReadInt32();
			d.name = StringSerializer.Read(o);
			d.trigger_visual_effect_id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfBuff d)
        {
            // Reordering a field on one side only would shift every later read.
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.buff_effect_id);
			o.Write((int)d.buff_trigger_type);
			o.Write((int)d.clear_flag);
			o.Write(d.cooldown);
			StringSerializer.Write(o, d.desc);
			o.Write(d.exists_visual_effect_id);
			StringSerializer.Write(o, d.icon);
			o.Write(d.id);
			StringSerializer.Write(o, d.name);
			o.Write(d.trigger_visual_effect_id);
        }
	}
}
