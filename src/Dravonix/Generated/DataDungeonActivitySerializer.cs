/*
 * Converts a DataDungeonActivity to and from a flag-prefixed record of mixed Int32 and Int64
 * fields, ending with the activity type as an Int32.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataDungeonActivitySerializer
    {
        public DataDungeonActivitySerializer()
        {
        }
        public static DataDungeonActivity Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            // A present activity is 45 bytes: flag 1, activityId 4, begin_date and begin_time 8
            // each, day_of_week 4, end_date and end_time 8 each, type 4. The 4-byte and 8-byte
            // fields alternate, so one wrong size misaligns every later field.
            return new DataDungeonActivity()
            {
                activityId = o.ReadInt32(),
                begin_date = o.ReadInt64(),
                begin_time = o.ReadInt64(),
                day_of_week = o.ReadInt32(),
                end_date = o.ReadInt64(),
                end_time = o.ReadInt64(),
                type = (DataDungeonActivity.ActivityType)o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataDungeonActivity d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            o.Write(d.activityId);
            o.Write(d.begin_date);
            o.Write(d.begin_time);
            o.Write(d.day_of_week);
            o.Write(d.end_date);
            o.Write(d.end_time);
            o.Write((int)d.type);
        }
    }
}
