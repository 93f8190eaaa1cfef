/*
 * Serializes a ConfActivityBattleDrop field by field in alphabetical order of field name, passing
 * strings to StringSerializer and the dungeons array to ArrayInt32Serializer. Read and Write must
 * list the fields in identical order, because the stream has no tags and one mismatch shifts every
 * later value.
 */
using System.IO;
using System;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfActivityBattleDropSerializer
    {
        public ConfActivityBattleDropSerializer() { } // constructor
        public static ConfActivityBattleDrop Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfActivityBattleDrop(){
                beginDate = new System.DateTime(o.ReadInt64()),
                beginTime = StringSerializer.Read(o),
                dayOfWeek = o.ReadInt32(),
                dungeons = ArrayInt32Serializer.Read(o),
                endDate = new System.DateTime(o.ReadInt64()),
                endTime = StringSerializer.Read(o),
                exp_factor = o.ReadSingle(),
                id = o.ReadInt32(),
                info = StringSerializer.Read(o),
                money_factor = o.ReadSingle(),
                name = StringSerializer.Read(o),
            };
        }
        public static void Write(BinaryWriter o, ConfActivityBattleDrop c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            // Only Ticks is stored for each date, mirroring the Int64 that Read passes to new
            // DateTime.
            o.Write(c.beginDate.Ticks);
            StringSerializer.Write(o, c.beginTime);
            o.Write(c.dayOfWeek);
            ArrayInt32Serializer.Write(o, c.dungeons);
            o.Write(c.endDate.Ticks);
            StringSerializer.Write(o, c.endTime);
            o.Write(c.exp_factor);
            o.Write(c.id);
            StringSerializer.Write(o, c.info);
            o.Write(c.money_factor);
            StringSerializer.Write(o, c.name);
        }
    }
}
