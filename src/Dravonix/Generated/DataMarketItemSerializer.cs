/*
 * Stores a DataMarketItem as a presence byte, buy_count as a 4-byte int, buy_time as an 8-byte int
 * and id as a 4-byte int, 17 bytes when non-null.
 */
namespace Dravonix.Generated
{
    public class DataMarketItemSerializer
    {
        public static DataMarketItem Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataMarketItem{ buy_count = o.ReadInt32(), buy_time = o.ReadInt64(), id = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataMarketItem d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.buy_count);
            o.Write(d.buy_time);
            o.Write(d.id);
        }
    }
}
