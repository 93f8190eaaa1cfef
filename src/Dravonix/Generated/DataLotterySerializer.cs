/*
 * Stores a DataLottery as nothing but a presence byte; Read returns a newly constructed
 * DataLottery, so no field data passes through the stream.
 */
namespace Dravonix.Generated
{
    public class DataLotterySerializer
    {
        public static DataLottery Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            DataLottery lottery = new DataLottery();
            return lottery;
        }

        public static void Write(System.IO.BinaryWriter o, DataLottery d)
        {
            o.Write(d != null);
            if (d == null) return;
        }
    }
}
