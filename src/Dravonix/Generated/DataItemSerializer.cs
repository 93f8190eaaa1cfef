/*
 * Stores a DataItem as a presence byte, then count and id as 4-byte ints, nine bytes when
 * non-null; count precedes id in both directions.
 */
namespace Dravonix.Generated
{
    public class DataItemSerializer
    {
        public static DataItem Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataItem{ count = o.ReadInt32(), id = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataItem d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.count);
            o.Write(d.id);
        }
    }
}
