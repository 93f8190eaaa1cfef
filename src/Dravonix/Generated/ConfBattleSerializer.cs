/*
 * Serializes a ConfBattle record as a presence flag and seven fields in alphabetical order,
 * passing the fixed monster id array to ArrayInt32Serializer and the random monster array to
 * ArrayConfBattle_RandMonsterSerializer.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBattleSerializer
    {
        public ConfBattleSerializer() { } // constructor
        public static ConfBattle Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBattle(){
                activity_replaceable = o.ReadBoolean(),
                drop_chance = o.ReadSingle(),
                fix_monster_ids = ArrayInt32Serializer.Read(o),
                id = o.ReadInt32(),
                monster_max = o.ReadInt32(),
                monster_min = o.ReadInt32(),
                rand_monster_ids = ArrayConfBattle_RandMonsterSerializer.Read(o),
            };
        }
        public static void Write(BinaryWriter o, ConfBattle c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.activity_replaceable);
            o.Write(c.drop_chance);
            ArrayInt32Serializer.Write(o, c.fix_monster_ids);
            o.Write(c.id);
            // monster_max is written before monster_min to match Read's initializer order; nothing
            // here checks how the two relate.
            o.Write(c.monster_max);
            o.Write(c.monster_min);
            ArrayConfBattle_RandMonsterSerializer.Write(o, c.rand_monster_ids);
        }
    }
}
