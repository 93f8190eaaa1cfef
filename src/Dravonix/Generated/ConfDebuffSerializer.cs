/*
 * Reads and writes one ConfDebuff as a presence flag, then cooldown, debuff_effect_id,
 * exists_visual_effect_id, icon through StringSerializer, id, trigger_type as an int-backed
 * DebuffTriggerType, and trigger_visual_effect_id.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDebuffSerializer
	{
        public static ConfDebuff Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDebuff d = new ConfDebuff();
			d.cooldown = o.ReadInt32();
			d.debuff_effect_id = o.ReadInt32();
			d.exists_visual_effect_id = o.ReadInt32();
			// icon is the only string, so everything from id onward sits after however many bytes
			// StringSerializer wrote for it.
			d.icon = StringSerializer.Read(o);
			d.id = o.ReadInt32();
			d.trigger_type = (DebuffTriggerType)o.ReadInt32();
			d.trigger_visual_effect_id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDebuff d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.cooldown);
			o.Write(d.debuff_effect_id);
			o.Write(d.exists_visual_effect_id);
			StringSerializer.Write(o, d.icon);
			o.Write(d.id);
			o.Write((int)d.trigger_type);
			o.Write(d.trigger_visual_effect_id);
        }
	}
}
