/*
 * Converts a ConfVisualEffectOnPosition to and from a binary stream as a presence flag,
 * alive_time, can_skip, duration, effect_name, id and a position type stored as an int.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfVisualEffectOnPositionSerializer
    {
        public static ConfVisualEffectOnPosition Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfVisualEffectOnPosition
            {
                alive_time = o.ReadSingle(),
                can_skip = o.ReadBoolean(),
                duration = o.ReadSingle(),
                effect_name = StringSerializer.Read(o),
                id = o.ReadInt32(),
                type = (ConfVisualEffectOnPosition.VisualEffectOnPositionType) o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfVisualEffectOnPosition d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.alive_time);
            o.Write(d.can_skip);
            o.Write(d.duration);
            StringSerializer.Write(o, d.effect_name);
            o.Write(d.id);
            // type is the last value written and is stored as an int. Read casts it back with no
            // range check, so unnamed values pass through unchanged.
            o.Write((int) d.type);
        }
    }
}
