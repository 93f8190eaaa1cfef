/*
 * Encodes one ConfBattleGroup.WeightedBattle as a presence byte, battle_id and weight, 9 bytes
 * when non-null and 1 when null.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBattleGroup_WeightedBattleSerializer
    {
        public ConfBattleGroup_WeightedBattleSerializer() { } // constructor
        public static ConfBattleGroup.WeightedBattle Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            // battle_id is read before weight to match Write; swapping them would exchange the two
            // values without any error.
            return new ConfBattleGroup.WeightedBattle(){
                battle_id = o.ReadInt32(),
                weight = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBattleGroup.WeightedBattle c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.battle_id);
            o.Write(c.weight);
        }
    }
}
