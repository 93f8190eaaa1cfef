/*
 * Reads and writes one ConfBattle.RandMonster as a presence byte and two Int32 values, id then
 * weight.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBattle_RandMonsterSerializer
    {
        public ConfBattle_RandMonsterSerializer() { } // constructor
        public static ConfBattle.RandMonster Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            // A non-null entry is 9 bytes; weight is stored as given, with no check that it is
            // positive.
            return new ConfBattle.RandMonster(){
                id = o.ReadInt32(),
                weight = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBattle.RandMonster c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.id);
            o.Write(c.weight);
        }
    }
}
