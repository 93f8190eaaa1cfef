/*
 * Converts a ConfTopList to and from a binary stream: a presence flag, then two strings and four
 * integers interleaved in a fixed order, with the list type stored as an int.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfTopListSerializer
    {
        public static ConfTopList Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfTopList
            {
                bonus_time = StringSerializer.Read(o),
                dungeonid = o.ReadInt32(),
                id = o.ReadInt32(),
                name = StringSerializer.Read(o),
                refresh_time = o.ReadInt32(),
                type = (ConfTopList.TopListType) o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfTopList d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            StringSerializer.Write(o, d.bonus_time);
            o.Write(d.dungeonid);
            o.Write(d.id);
            StringSerializer.Write(o, d.name);
            o.Write(d.refresh_time);
            // The enum is written as its int value. Read casts it back without checking, so an int
            // with no named TopListType member still loads.
            o.Write((int) d.type);
        }
    }
}
