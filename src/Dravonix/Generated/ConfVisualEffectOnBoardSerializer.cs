/*
 * Converts a ConfVisualEffectOnBoard to and from a binary stream as a presence flag, alive_time,
 * can_skip, duration, effect_name, id and a board type stored as an int.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfVisualEffectOnBoardSerializer
    {
        public static ConfVisualEffectOnBoard Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfVisualEffectOnBoard
            {
                alive_time = o.ReadSingle(),
                can_skip = o.ReadBoolean(),
                duration = o.ReadSingle(),
                effect_name = StringSerializer.Read(o),
                id = o.ReadInt32(),
                type = (ConfVisualEffectOnBoard.VisualEffectOnBoardType) o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfVisualEffectOnBoard d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            // The byte layout matches the OnCard and OnPosition serializers field for field,
            // differing only in which enum type is cast, so the bytes alone don't say which kind
            // was written.
            o.Write(d.alive_time);
            o.Write(d.can_skip);
            o.Write(d.duration);
            StringSerializer.Write(o, d.effect_name);
            o.Write(d.id);
            o.Write((int) d.type);
        }
    }
}
