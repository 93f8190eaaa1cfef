/*
 * Reads and writes arrays of ConfEquipEvolveProperty.Property as a presence flag, an Int32 length
 * and every element in order through ConfEquipEvolveProperty_PropertySerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfEquipEvolveProperty_PropertySerializer
    {
        public static ConfEquipEvolveProperty.Property[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfEquipEvolveProperty.Property[] rt = null;
            var l = o.ReadInt32();
            // The array is sized from the stored count before any element is read; each slot is
            // then filled by the element serializer, which consumes its own bytes from the same
            // reader.
            rt = new ConfEquipEvolveProperty.Property[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfEquipEvolveProperty_PropertySerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfEquipEvolveProperty.Property[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfEquipEvolveProperty_PropertySerializer.Write(o, s[i]);
            }
        }
    }
}
