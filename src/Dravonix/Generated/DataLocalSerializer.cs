/*
 * Reads and writes a DataLocal as a presence byte and its newState, delegated to
 * DataNewStateSerializer; null becomes a single zero byte.
 */
namespace Dravonix.Generated
{
    public class DataLocalSerializer
    {
        public static DataLocal Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataLocal{ newState = DataNewStateSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataLocal d)
        {
            o.Write(d != null);
            if (d == null) return;
            DataNewStateSerializer.Write(o, d.newState);
        }
    }
}
