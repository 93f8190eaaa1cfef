/*
 * Encodes ConfEquipItem.Property arrays as a bool presence marker, an Int32 length and the
 * elements in index order, each through ConfEquipItem_PropertySerializer, and decodes the same
 * layout.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfEquipItem_PropertySerializer
    {
        public static ConfEquipItem.Property[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfEquipItem.Property[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfEquipItem.Property[l];

            // Reading stops after exactly the stored count of elements, leaving the reader at
            // whatever follows the array.
            for (var i = 0; i < l; i++) {
                rt[i] = ConfEquipItem_PropertySerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfEquipItem.Property[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfEquipItem_PropertySerializer.Write(o, s[i]);
            }
        }
    }
}
