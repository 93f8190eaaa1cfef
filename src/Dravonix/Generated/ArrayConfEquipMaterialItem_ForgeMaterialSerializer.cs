/*
 * Moves ConfEquipMaterialItem.ForgeMaterial arrays into and out of a binary stream: a flag
 * distinguishing null, an Int32 count, then each element via
 * ConfEquipMaterialItem_ForgeMaterialSerializer in order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfEquipMaterialItem_ForgeMaterialSerializer
    {
        public static ConfEquipMaterialItem.ForgeMaterial[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfEquipMaterialItem.ForgeMaterial[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfEquipMaterialItem.ForgeMaterial[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfEquipMaterialItem_ForgeMaterialSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfEquipMaterialItem.ForgeMaterial[] s)
        {
            // An empty array writes true and a count of 0, so Read returns a zero-length array
            // rather than null.
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfEquipMaterialItem_ForgeMaterialSerializer.Write(o, s[i]);
            }
        }
    }
}
