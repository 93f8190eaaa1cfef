/*
 * Reads and writes a DataFightStateCheckSum as a presence byte, five 2-byte unsigned values and
 * two 8-byte unsigned values, so a non-null checksum takes 1 + 10 + 16 = 27 bytes.
 */
namespace Dravonix.Generated
{
    public class DataFightStateCheckSumSerializer
    {
        public static DataFightStateCheckSum Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // sumhigh is read before sumlow, matching Write.
            return new DataFightStateCheckSum{ board = o.ReadUInt16(), player = o.ReadUInt16(), rand = o.ReadUInt16(), state = o.ReadUInt16(), statistics = o.ReadUInt16(), sumhigh = o.ReadUInt64(), sumlow = o.ReadUInt64() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightStateCheckSum d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.board);
            o.Write(d.player);
            o.Write(d.rand);
            o.Write(d.state);
            o.Write(d.statistics);
            o.Write(d.sumhigh);
            o.Write(d.sumlow);
        }
    }
}
