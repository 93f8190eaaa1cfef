/*
 * Serializes a DataBoard as a presence flag followed by the cell matrix, the reset_boards array
 * and a trailing Int32 reset_count.
 */
using System.IO;
namespace Dravonix.Generated
{
    public class DataBoardSerializer
    {
        public DataBoardSerializer()
        {
        }
        public static DataBoard Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            return new DataBoard()
            {
                matrix = ArrayDataCellSerializer.Read(o),
                reset_boards = ArrayInt32Serializer.Read(o),
                reset_count = o.ReadInt32()
            }; ;
        }
        public static void Write(BinaryWriter o, DataBoard d)
        {
            o.Write(d != null);
            if (d == null)
                return;
            // Both arrays are written by their own serializers directly into this stream, so
            // reset_count is found only after both have consumed their full segments.
            ArrayDataCellSerializer.Write(o, d.matrix);
            ArrayInt32Serializer.Write(o, d.reset_boards);
            o.Write(d.reset_count);
        }
    }
}
