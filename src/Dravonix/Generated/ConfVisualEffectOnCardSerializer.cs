/*
 * Converts a ConfVisualEffectOnCard to and from a binary stream as a presence flag, two floats
 * around a bool, a string, an id and a card type stored as an int.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfVisualEffectOnCardSerializer
    {
        public static ConfVisualEffectOnCard Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfVisualEffectOnCard
            {
                alive_time = o.ReadSingle(),
                can_skip = o.ReadBoolean(),
                duration = o.ReadSingle(),
                effect_name = StringSerializer.Read(o),
                id = o.ReadInt32(),
                type = (ConfVisualEffectOnCard.VisualEffectOnCardType) o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfVisualEffectOnCard d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.alive_time);
            o.Write(d.can_skip);
            o.Write(d.duration);
            StringSerializer.Write(o, d.effect_name);
            o.Write(d.id);
            // The type int is cast back in Read without validation. Any value written here loads
            // again, whether or not it names a VisualEffectOnCardType member.
            o.Write((int) d.type);
        }
    }
}
