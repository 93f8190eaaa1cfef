/*
 * Reads and writes a DataFightLogActionSelectTarget as a presence byte, the 4-byte serial and the
 * 4-byte target position, nine bytes when non-null.
 */
namespace Dravonix.Generated
{
    public class DataFightLogActionSelectTargetSerializer
    {
        public static DataFightLogActionSelectTarget Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // serial precedes targetPos in both directions.
            return new DataFightLogActionSelectTarget{ serial = o.ReadInt32(), targetPos = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightLogActionSelectTarget d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.serial);
            o.Write(d.targetPos);
        }
    }
}
