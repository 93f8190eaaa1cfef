/*
 * Reads and writes a DataFightLogActionExplodeBombs as a presence byte plus its 4-byte serial,
 * five bytes when non-null and one byte when null.
 */
namespace Dravonix.Generated
{
    public class DataFightLogActionExplodeBombsSerializer
    {
        public static DataFightLogActionExplodeBombs Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataFightLogActionExplodeBombs{ serial = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightLogActionExplodeBombs d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.serial);
        }
    }
}
