/*
 * Writes and reads ConfDropTable.Cell arrays as a presence bool, an Int32 length and then each
 * cell via ConfDropTable_CellSerializer, in index order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfDropTable_CellSerializer
    {
        public static ConfDropTable.Cell[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfDropTable.Cell[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfDropTable.Cell[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfDropTable_CellSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfDropTable.Cell[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            // The length is written before any element so Read can allocate the array before
            // decoding cells.
            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfDropTable_CellSerializer.Write(o, s[i]);
            }
        }
    }
}
