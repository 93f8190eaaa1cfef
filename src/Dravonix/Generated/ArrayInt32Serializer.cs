/*
 * Serializes int arrays as a bool presence flag, an Int32 length and the values as consecutive
 * four-byte Int32s.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayInt32Serializer
    {
        public static int[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            int[] rt = null;
            var l = o.ReadInt32();
            rt = new int[l];

            for (var i = 0; i < l; i++) {
                rt[i] = o.ReadInt32();
            }

            return rt;
        }

        public static void Write(BinaryWriter o, int[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                // Two values encode as 1 + 4 + 8 = 13 bytes; a null array as a single byte.
                o.Write(s[i]);
            }
        }
    }
}
