/*
 * Converts a ConfTeamSlotOpenLevel to and from a binary stream: a presence flag, the id, then
 * open_levels passed to the Int32 array serializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfTeamSlotOpenLevelSerializer
    {
        public static ConfTeamSlotOpenLevel Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfTeamSlotOpenLevel
            {
                id = o.ReadInt32(),
                open_levels = ArrayInt32Serializer.Read(o),
            };
        }

        public static void Write(BinaryWriter o, ConfTeamSlotOpenLevel d)
        {
            // Writing false and stopping here is what lets Read return null without consuming any
            // further byte.
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.id);
            ArrayInt32Serializer.Write(o, d.open_levels);
        }
    }
}
