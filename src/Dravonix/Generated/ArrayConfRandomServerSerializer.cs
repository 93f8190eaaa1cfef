/*
 * Converts ConfRandomServer arrays to and from a binary stream as a null flag, an Int32 count and
 * each entry via ConfRandomServerSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfRandomServerSerializer
    {
        public static ConfRandomServer[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfRandomServer[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfRandomServer[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfRandomServerSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfRandomServer[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            // Each element's bytes follow the previous one with no separator, so Read depends on
            // the element serializer consuming exactly what it wrote.
            for (var i = 0; i < l; i++) {
                ConfRandomServerSerializer.Write(o, s[i]);
            }
        }
    }
}
