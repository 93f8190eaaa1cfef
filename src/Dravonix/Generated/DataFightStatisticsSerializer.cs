/*
 * Reads and writes a DataFightStatistics: presence byte, two 4-byte counters, two int arrays
 * through ArrayInt32Serializer, two more 4-byte counters and the 8-byte total damage.
 */
namespace Dravonix.Generated
{
    public class DataFightStatisticsSerializer
    {
        public static DataFightStatistics Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // removeCounts and removeStateCounts use the same helper back to back, so only their
            // relative order in Read and Write decides which array each field receives.
            return new DataFightStatistics{ cookRemoved = o.ReadInt32(), money = o.ReadInt32(), removeCounts = ArrayInt32Serializer.Read(o), removeStateCounts = ArrayInt32Serializer.Read(o), reviveCount = o.ReadInt32(), rounds = o.ReadInt32(), totalDamage = o.ReadInt64() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightStatistics d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.cookRemoved);
            o.Write(d.money);
            ArrayInt32Serializer.Write(o, d.removeCounts);
            ArrayInt32Serializer.Write(o, d.removeStateCounts);
            o.Write(d.reviveCount);
            o.Write(d.rounds);
            o.Write(d.totalDamage);
        }
    }
}
