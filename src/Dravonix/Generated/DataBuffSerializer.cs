/*
 * Converts a DataBuff to and from a flag-prefixed binary record of four Int32 values and two
 * booleans.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataBuffSerializer
    {
        public DataBuffSerializer()
        {
        }
        public static DataBuff Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataBuff()
            {
                cardIndex = o.ReadInt32(),
                id = o.ReadInt32(),
                isLeaderSkill = o.ReadBoolean(),
                isPersistent = o.ReadBoolean(),
                life = o.ReadInt32(),
                round = o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataBuff d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // A present buff takes 19 bytes: flag 1, cardIndex and id 4 each, isLeaderSkill and
            // isPersistent 1 each, life and round 4 each. C# evaluates the initializer in Read top
            // to bottom, so its order must equal this one.
            o.Write(d.cardIndex);
            o.Write(d.id);
            o.Write(d.isLeaderSkill);
            o.Write(d.isPersistent);
            o.Write(d.life);
            o.Write(d.round);
        }
    }
}
