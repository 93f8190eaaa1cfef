/*
 * Round-trips ConfEquipItem.ForgeMaterial arrays through BinaryReader and BinaryWriter using a
 * null flag, an Int32 count and ConfEquipItem_ForgeMaterialSerializer for each element.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfEquipItem_ForgeMaterialSerializer
    {
        public static ConfEquipItem.ForgeMaterial[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfEquipItem.ForgeMaterial[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfEquipItem.ForgeMaterial[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfEquipItem_ForgeMaterialSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfEquipItem.ForgeMaterial[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            // s.Length is written as a four-byte Int32, which is what ReadInt32 in Read expects
            // back.
            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfEquipItem_ForgeMaterialSerializer.Write(o, s[i]);
            }
        }
    }
}
