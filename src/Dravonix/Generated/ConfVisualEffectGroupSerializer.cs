/*
 * Converts a ConfVisualEffectGroup to and from a binary stream: a presence flag, timing fields,
 * id, group type as an int, then the visualeffects array.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfVisualEffectGroupSerializer
    {
        public static ConfVisualEffectGroup Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfVisualEffectGroup
            {
                alive_time = o.ReadSingle(),
                can_skip = o.ReadBoolean(),
                duration = o.ReadSingle(),
                id = o.ReadInt32(),
                type = (ConfVisualEffectGroup.VisualEffectGroupType) o.ReadInt32(),
                visualeffects = ArrayConfVisualEffectGroup_VisualEffectSerializer.Read(o),
            };
        }

        public static void Write(BinaryWriter o, ConfVisualEffectGroup d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.alive_time);
            o.Write(d.can_skip);
            o.Write(d.duration);
            o.Write(d.id);
            o.Write((int) d.type);
            // The array is the last thing written, so its entries end this record's bytes. Each
            // entry is a VisualEffect of delay and effect_id.
            ArrayConfVisualEffectGroup_VisualEffectSerializer.Write(o, d.visualeffects);
        }
    }
}
