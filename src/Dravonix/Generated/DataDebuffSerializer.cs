/*
 * Converts a DataDebuff to and from a flag-prefixed record of five Int32 fields.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataDebuffSerializer
    {
        public DataDebuffSerializer()
        {
        }
        public static DataDebuff Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataDebuff()
            {
                id = o.ReadInt32(),
                index = o.ReadInt32(),
                life = o.ReadInt32(),
                monsterIndex = o.ReadInt32(),
                round = o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataDebuff d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // A present debuff takes 21 bytes: flag 1 plus id, index, life, monsterIndex and round
            // at 4 each; any reordering here must also be made in Read.
            o.Write(d.id);
            o.Write(d.index);
            o.Write(d.life);
            o.Write(d.monsterIndex);
            o.Write(d.round);
        }
    }
}
