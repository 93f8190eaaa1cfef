/*
 * Reads and writes a DataFightPlayer: after a presence byte come the buff and card lists, current
 * and maximum hp as 8-byte values, the stored attack array and two 4-byte cell counts.
 */
namespace Dravonix.Generated
{
    public class DataFightPlayerSerializer
    {
        public static DataFightPlayer Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // storedAttack goes through the array serializer rather than a list one; each Read
            // must use the same helper as its Write.
            return new DataFightPlayer{ buffList = ListDataBuffSerializer.Read(o), cardList = ListDataFightCardSerializer.Read(o), hp = o.ReadInt64(), hpMax = o.ReadInt64(), storedAttack = ArrayInt32Serializer.Read(o), storedCells = o.ReadInt32(), storedMaxCells = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightPlayer d)
        {
            o.Write(d != null);
            if (d == null) return;
            ListDataBuffSerializer.Write(o, d.buffList);
            ListDataFightCardSerializer.Write(o, d.cardList);
            o.Write(d.hp);
            o.Write(d.hpMax);
            ArrayInt32Serializer.Write(o, d.storedAttack);
            o.Write(d.storedCells);
            o.Write(d.storedMaxCells);
        }
    }
}
