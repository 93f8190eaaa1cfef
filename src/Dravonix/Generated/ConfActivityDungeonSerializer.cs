/*
 * Serializes a ConfActivityDungeon as a presence flag and nine fields in alphabetical order of
 * name, with dates as Int64 ticks and strings through StringSerializer.
 */
using System.IO;
using System;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfActivityDungeonSerializer
    {
        public ConfActivityDungeonSerializer() { } // constructor
        public static ConfActivityDungeon Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            // The object initializer assigns in textual order, which is what lines these reads up
            // with the writes below.
            return new ConfActivityDungeon(){
                activity_map_id = o.ReadInt32(),
                beginDate = new System.DateTime(o.ReadInt64()),
                beginTime = StringSerializer.Read(o),
                dayOfWeek = o.ReadInt32(),
                endDate = new System.DateTime(o.ReadInt64()),
                endTime = StringSerializer.Read(o),
                id = o.ReadInt32(),
                name = StringSerializer.Read(o),
                region_id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfActivityDungeon c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.activity_map_id);
            o.Write(c.beginDate.Ticks);
            StringSerializer.Write(o, c.beginTime);
            o.Write(c.dayOfWeek);
            o.Write(c.endDate.Ticks);
            StringSerializer.Write(o, c.endTime);
            o.Write(c.id);
            StringSerializer.Write(o, c.name);
            // region_id is the last field; anything appended after it in Write must also be
            // appended at the end of Read's initializer.
            o.Write(c.region_id);
        }
    }
}
