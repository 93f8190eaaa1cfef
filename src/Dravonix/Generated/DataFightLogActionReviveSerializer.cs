/*
 * Stores a DataFightLogActionRevive as a presence byte followed by its 4-byte serial, so a
 * non-null revive takes five bytes and null takes one.
 */
namespace Dravonix.Generated
{
    public class DataFightLogActionReviveSerializer
    {
        public static DataFightLogActionRevive Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            return new DataFightLogActionRevive{ serial = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightLogActionRevive d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.serial);
        }
    }
}
