/*
 * Serializes a ConfBattleGroup as a presence flag, its battles array through
 * ArrayConfBattleGroup_WeightedBattleSerializer, then its Int32 id.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBattleGroupSerializer
    {
        public ConfBattleGroupSerializer() { } // constructor
        public static ConfBattleGroup Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBattleGroup(){
                battles = ArrayConfBattleGroup_WeightedBattleSerializer.Read(o),
                id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBattleGroup c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            ArrayConfBattleGroup_WeightedBattleSerializer.Write(o, c.battles);
            o.Write(c.id);
        }
    }
}
