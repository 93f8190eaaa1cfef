/*
 * Converts DataCell arrays to and from binary as a presence flag, an Int32 count and every cell
 * through DataCellSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayDataCellSerializer
    {
        public static DataCell[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            DataCell[] rt = null;
            var l = o.ReadInt32();
            rt = new DataCell[l];

            for (var i = 0; i < l; i++) {
                rt[i] = DataCellSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, DataCell[] s)
        {
            // Written for both null and non-null arrays so Read always starts with a flag to test.
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                DataCellSerializer.Write(o, s[i]);
            }
        }
    }
}
