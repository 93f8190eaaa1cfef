/*
 * Reads and writes a DataFightLogActionMoveCell: a presence byte, two column and two row values as
 * 2-byte unsigned ints, then the 4-byte serial, 13 bytes in all.
 */
namespace Dravonix.Generated
{
    public class DataFightLogActionMoveCellSerializer
    {
        public static DataFightLogActionMoveCell Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // Each coordinate is limited to 0 through 65535 by its UInt16 width.
            return new DataFightLogActionMoveCell{ col1 = o.ReadUInt16(), col2 = o.ReadUInt16(), row1 = o.ReadUInt16(), row2 = o.ReadUInt16(), serial = o.ReadInt32() };
        }

        public static void Write(System.IO.BinaryWriter o, DataFightLogActionMoveCell d)
        {
            o.Write(d != null);
            if (d == null) return;
            o.Write(d.col1);
            o.Write(d.col2);
            o.Write(d.row1);
            o.Write(d.row2);
            o.Write(d.serial);
        }
    }
}
