/*
 * Serializes ConfRoleTip arrays with a presence flag, an Int32 length and every tip through
 * ConfRoleTipSerializer, Read mirroring Write.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfRoleTipSerializer
    {
        public static ConfRoleTip[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfRoleTip[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfRoleTip[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfRoleTipSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfRoleTip[] s)
        {
            // For null, this one byte is the whole encoding.
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfRoleTipSerializer.Write(o, s[i]);
            }
        }
    }
}
