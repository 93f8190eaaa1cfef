/*
 * Reads and writes a DataMarket as a presence byte, the int-keyed market item dictionary and then
 * today_refresh_market_count as a 4-byte int.
 */
namespace Dravonix.Generated
{
    public class DataMarketSerializer
    {
        public static DataMarket Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // The count is read after the dictionary, so its offset depends on the dictionary's
            // encoded length.
            return new DataMarket{ marketItems = SerializableDictionary_Int32_DataMarketItemSerializer.Read(o), today_refresh_market_count = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataMarket d)
        {
            o.Write(d != null);
            if (d == null) return;
            SerializableDictionary_Int32_DataMarketItemSerializer.Write(o, d.marketItems);
            o.Write(d.today_refresh_market_count);
        }
    }
}
