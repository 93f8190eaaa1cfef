/*
 * Encodes NameConstitutePos arrays as a presence flag, an Int32 count and each value written
 * through its int cast as a four-byte Int32, decoding by casting back.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayNameConstitutePosSerializer
    {
        public static NameConstitutePos[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            NameConstitutePos[] rt = null;
            var l = o.ReadInt32();
            rt = new NameConstitutePos[l];

            for (var i = 0; i < l; i++) {
                // An empty array is stored as true plus a zero count, five bytes, and reads back
                // as a zero-length array rather than null.
                rt[i] = (NameConstitutePos)o.ReadInt32();
            }

            return rt;
        }

        public static void Write(BinaryWriter o, NameConstitutePos[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                o.Write((int)s[i]);
            }
        }
    }
}
