/*
 * Reads and writes EquipPathType arrays as a presence flag, an Int32 count and each value stored
 * directly as a four-byte Int32, with no per-element serializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayEquipPathTypeSerializer
    {
        public static EquipPathType[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            EquipPathType[] rt = null;
            var l = o.ReadInt32();
            rt = new EquipPathType[l];

            for (var i = 0; i < l; i++) {
                rt[i] = (EquipPathType)o.ReadInt32();
            }

            return rt;
        }

        public static void Write(BinaryWriter o, EquipPathType[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                // The value is cast to int on write and back on read, so three entries occupy 1 +
                // 4 + 3 × 4 = 17 bytes.
                o.Write((int)s[i]);
            }
        }
    }
}
