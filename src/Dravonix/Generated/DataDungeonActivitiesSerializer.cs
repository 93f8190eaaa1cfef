/*
 * Wraps a DataDungeonActivities record as a presence flag followed by its single awards
 * dictionary, which a dictionary serializer writes inline.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataDungeonActivitiesSerializer
    {
        public DataDungeonActivitiesSerializer()
        {
        }
        public static DataDungeonActivities Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataDungeonActivities()
            {
                awards = SerializableDictionary_Int32_DataDungeonActivitySerializer.Read(o)
            }; ;
        }
        public static void Write(BinaryWriter o, DataDungeonActivities d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            SerializableDictionary_Int32_DataDungeonActivitySerializer.Write(o, d.awards);
        }
    }
}
