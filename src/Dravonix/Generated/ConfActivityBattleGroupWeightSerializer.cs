/*
 * Serializes a ConfActivityBattleGroupWeight as a presence flag followed by its fields in a fixed
 * order. The battle_groups list goes to
 * ListConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer, dungeons to
 * ArrayInt32Serializer and strings to StringSerializer. Write and Read visit the fields in the
 * same order, and a change to either must keep that.
 */
using System.IO;
using System;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfActivityBattleGroupWeightSerializer
    {
        public ConfActivityBattleGroupWeightSerializer() { } // constructor
        public static ConfActivityBattleGroupWeight Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfActivityBattleGroupWeight(){
                battle_groups = ListConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer.Read(o),
                beginDate = new System.DateTime(o.ReadInt64()),
                beginTime = StringSerializer.Read(o),
                dayOfWeek = o.ReadInt32(),
                dungeons = ArrayInt32Serializer.Read(o),
                endDate = new System.DateTime(o.ReadInt64()),
                endTime = StringSerializer.Read(o),
                id = o.ReadInt32(),
                info = StringSerializer.Read(o),
                name = StringSerializer.Read(o),
            };
        }
        public static void Write(BinaryWriter o, ConfActivityBattleGroupWeight c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            ListConfActivityBattleGroupWeight_ConfActivityBattleGroupSerializer.Write(o, c.battle_groups);
            // The two dates are each 8 bytes of Ticks; their Kind is not stored, so Read rebuilds
            // them as Unspecified.
            o.Write(c.beginDate.Ticks);
            StringSerializer.Write(o, c.beginTime);
            o.Write(c.dayOfWeek);
            ArrayInt32Serializer.Write(o, c.dungeons);
            o.Write(c.endDate.Ticks);
            StringSerializer.Write(o, c.endTime);
            o.Write(c.id);
            StringSerializer.Write(o, c.info);
            StringSerializer.Write(o, c.name);
        }
    }
}
