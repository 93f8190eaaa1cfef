/*
 * Reads and writes a DataDungeon.Drop as one presence byte plus six fixed-width numbers, so a
 * non-null drop always takes 29 bytes: five 4-byte ints and one 8-byte serial.
 */
namespace Dravonix.Generated
{
    public class DataDungeon_DropSerializer
    {
        public static DataDungeon.Drop Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // serial is 64-bit and comes last; Read must keep this exact order and width to mirror
            // Write.
            return new DataDungeon.Drop{ cardId = o.ReadInt32(), cardLevel = o.ReadInt32(), itemCount = o.ReadInt32(), itemId = o.ReadInt32(), monsterIndex = o.ReadInt32(), serial = o.ReadInt64() };
        }

        public static void Write(System.IO.BinaryWriter o, DataDungeon.Drop d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.cardId);
            o.Write(d.cardLevel);
            o.Write(d.itemCount);
            o.Write(d.itemId);
            o.Write(d.monsterIndex);
            o.Write(d.serial);
        }
    }
}
