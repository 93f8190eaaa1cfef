/*
 * Converts a ConfVisualEffectFly to and from a binary stream: a presence flag, then floats, a
 * bool, a string, an id and four enums stored as ints, in one shared order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfVisualEffectFlySerializer
    {
        public static ConfVisualEffectFly Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfVisualEffectFly
            {
                alive_time = o.ReadSingle(),
                can_skip = o.ReadBoolean(),
                duration = o.ReadSingle(),
                effect_name = StringSerializer.Read(o),
                fly_time = o.ReadSingle(),
                from = (ConfVisualEffectFly.VisualEffectFlyPosition) o.ReadInt32(),
                id = o.ReadInt32(),
                path = (ConfVisualEffectFly.VisualEffectFlyPath) o.ReadInt32(),
                speed = (ConfVisualEffectFly.VisualEffectFlySpeed) o.ReadInt32(),
                to = (ConfVisualEffectFly.VisualEffectFlyPosition) o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfVisualEffectFly d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            // Floats take four bytes each and the bool one, so alive_time, can_skip and duration
            // together take 9 bytes.
            o.Write(d.alive_time);
            o.Write(d.can_skip);
            o.Write(d.duration);
            StringSerializer.Write(o, d.effect_name);
            o.Write(d.fly_time);
            // from and to share the VisualEffectFlyPosition type but sit at different points: from
            // follows fly_time and to comes last. Swapping them in only one method still reads
            // without error, just with the endpoints reversed.
            o.Write((int) d.from);
            o.Write(d.id);
            o.Write((int) d.path);
            o.Write((int) d.speed);
            o.Write((int) d.to);
        }
    }
}
