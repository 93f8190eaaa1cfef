/*
 * Serializes ConfFightFaceToFaceAnim arrays as a presence bool, an Int32 element count and each
 * record through ConfFightFaceToFaceAnimSerializer, with Read consuming the fields in the order
 * Write produced them.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfFightFaceToFaceAnimSerializer
    {
        public static ConfFightFaceToFaceAnim[] Read(BinaryReader o)
        {
            // False here means null was written, and nothing else belongs to this array in the
            // stream.
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfFightFaceToFaceAnim[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfFightFaceToFaceAnim[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfFightFaceToFaceAnimSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfFightFaceToFaceAnim[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfFightFaceToFaceAnimSerializer.Write(o, s[i]);
            }
        }
    }
}
