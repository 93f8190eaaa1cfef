/*
 * Serializes arrays of ConfBuffEffectChangeCellWeight.TypeStateWeight with BinaryReader and
 * BinaryWriter: one bool for null versus present, an Int32 count, then every element through
 * ConfBuffEffectChangeCellWeight_TypeStateWeightSerializer in order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfBuffEffectChangeCellWeight_TypeStateWeightSerializer
    {
        public static ConfBuffEffectChangeCellWeight.TypeStateWeight[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfBuffEffectChangeCellWeight.TypeStateWeight[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfBuffEffectChangeCellWeight.TypeStateWeight[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfBuffEffectChangeCellWeight_TypeStateWeightSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfBuffEffectChangeCellWeight.TypeStateWeight[] s)
        {
            // The flag is written even for null so that Read always has a first byte to test; a
            // null array costs just that one byte.
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfBuffEffectChangeCellWeight_TypeStateWeightSerializer.Write(o, s[i]);
            }
        }
    }
}
