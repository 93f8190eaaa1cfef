/*
 * Round-trips ConfBuffEffectChangeCellWeight.TypeWeight arrays through a binary stream, writing a
 * presence flag and Int32 length before handing each element to
 * ConfBuffEffectChangeCellWeight_TypeWeightSerializer; Read mirrors that order step for step.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfBuffEffectChangeCellWeight_TypeWeightSerializer
    {
        public static ConfBuffEffectChangeCellWeight.TypeWeight[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfBuffEffectChangeCellWeight.TypeWeight[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfBuffEffectChangeCellWeight.TypeWeight[l];

            // Elements are read back in the same index order Write emitted them, so slot i of the
            // result matches slot i of the written array.
            for (var i = 0; i < l; i++) {
                rt[i] = ConfBuffEffectChangeCellWeight_TypeWeightSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfBuffEffectChangeCellWeight.TypeWeight[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfBuffEffectChangeCellWeight_TypeWeightSerializer.Write(o, s[i]);
            }
        }
    }
}
