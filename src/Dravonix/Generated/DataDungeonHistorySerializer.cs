/*
 * Serializes a DataDungeonHistory as a presence flag followed by three dictionaries: dungeon
 * statuses, then two Int32-to-Int32 count maps.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataDungeonHistorySerializer
    {
        public DataDungeonHistorySerializer()
        {
        }
        public static DataDungeonHistory Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataDungeonHistory()
            {
                dungeons = SerializableDictionary_Int32_DungeonStatusSerializer.Read(o),
                dungeons_today_cash_count = SerializableDictionary_Int32_Int32Serializer.Read(o),
                dungeons_today_enter_count = SerializableDictionary_Int32_Int32Serializer.Read(o)
            }; ;
        }
        public static void Write(BinaryWriter o, DataDungeonHistory d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            SerializableDictionary_Int32_DungeonStatusSerializer.Write(o, d.dungeons);
            // The cash-count and enter-count maps share one serializer and have identical layouts,
            // so swapping their order in Write and not in Read would silently exchange the two
            // maps without any read error.
            SerializableDictionary_Int32_Int32Serializer.Write(o, d.dungeons_today_cash_count);
            SerializableDictionary_Int32_Int32Serializer.Write(o, d.dungeons_today_enter_count);
        }
    }
}
