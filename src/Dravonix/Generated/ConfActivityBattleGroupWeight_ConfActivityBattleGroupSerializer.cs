/*
 * Encodes one ConfActivityBattleGroupWeight.ConfActivityBattleGroup entry as a presence byte and
 * three Int32 fields: battle_id, battle_weight and id, in that order for both reading and writing.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer
    {
        public ConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer() { } // constructor
        public static ConfActivityBattleGroupWeight.ConfActivityBattleGroup Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            // A non-null entry therefore occupies 13 bytes (1 + 3 × 4); a null one is just the
            // single false byte.
            return new ConfActivityBattleGroupWeight.ConfActivityBattleGroup(){
                battle_id = o.ReadInt32(),
                battle_weight = o.ReadInt32(),
                id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfActivityBattleGroupWeight.ConfActivityBattleGroup c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.battle_id);
            o.Write(c.battle_weight);
            o.Write(c.id);
        }
    }
}
