/*
 * Reads and writes a DataLoginAwardDays: a presence byte, the int-keyed DataLoginAward dictionary
 * through its serializer, then loginTotalDays and numOfAwardsNew as 4-byte ints.
 */
namespace Dravonix.Generated
{
    public class DataLoginAwardDaysSerializer
    {
        public static DataLoginAwardDays Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // The dictionary comes first, so the two counts start at an offset set by how many
            // bytes the dictionary serializer wrote.
            return new DataLoginAwardDays{ awards = SerializableDictionary_Int32_DataLoginAwardSerializer.Read(o), loginTotalDays = o.ReadInt32(), numOfAwardsNew = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataLoginAwardDays d)
        {
            o.Write(d != null);
            if (d == null) return;
            SerializableDictionary_Int32_DataLoginAwardSerializer.Write(o, d.awards);
            o.Write(d.loginTotalDays);
            o.Write(d.numOfAwardsNew);
        }
    }
}
