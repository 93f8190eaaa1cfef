/*
 * Converts a ConfVisualEffectGroup.VisualEffect to and from a binary stream as a presence flag, a
 * float delay and an int effect id.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfVisualEffectGroup_VisualEffectSerializer
    {
        public static ConfVisualEffectGroup.VisualEffect Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfVisualEffectGroup.VisualEffect
            {
                delay = o.ReadSingle(),
                effect_id = o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfVisualEffectGroup.VisualEffect d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            // A present entry is 1 + 4 + 4 = 9 bytes, and a null one takes just its flag byte.
            o.Write(d.delay);
            o.Write(d.effect_id);
        }
    }
}
