/*
 * Serializes a DataCell as four 4-byte ints (col, row, state, type), 16 bytes with no presence
 * flag, so Read always yields a value.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataCellSerializer
    {
        public DataCellSerializer()
        {
        }
        public static DataCell Read(BinaryReader o)
        {
            return new DataCell()
            {
                col = o.ReadInt32(),
                row = o.ReadInt32(),
                state = (CellState)o.ReadInt32(),
                type = (CellType)o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataCell d)
        {
            o.Write(d.col);
            o.Write(d.row);
            o.Write((int)d.state);
            o.Write((int)d.type);
        }
    }
}
