/*
 * Round-trips ConfServer arrays through BinaryReader and BinaryWriter as a null flag, an Int32
 * count and each server via ConfServerSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfServerSerializer
    {
        public static ConfServer[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfServer[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfServer[l];

            for (var i = 0; i < l; i++) {
                // Slot i receives the i-th encoded server, so order in the stream is order in the
                // array.
                rt[i] = ConfServerSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfServer[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfServerSerializer.Write(o, s[i]);
            }
        }
    }
}
