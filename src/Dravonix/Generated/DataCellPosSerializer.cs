/*
 * Reads and writes a DataCellPos as col then row, each read back as a single byte; there is no
 * presence flag, so Read always returns a new value.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataCellPosSerializer
    {
        public DataCellPosSerializer()
        {
        }
        public static DataCellPos Read(BinaryReader o)
        {
            return new DataCellPos()
            {
                col = o.ReadByte(),
                row = o.ReadByte()
            }; ;
        }
        public static void Write(BinaryWriter o, DataCellPos d)
        {
            o.Write(d.col);
            o.Write(d.row);
        }
    }
}
