/*
 * Encodes and decodes ConfBuffEffectCombineEffect.EffectAndCondition arrays: a bool marks null or
 * present, an Int32 gives the length, and ConfBuffEffectCombineEffect_EffectAndConditionSerializer
 * handles each element in order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfBuffEffectCombineEffect_EffectAndConditionSerializer
    {
        public static ConfBuffEffectCombineEffect.EffectAndCondition[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfBuffEffectCombineEffect.EffectAndCondition[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfBuffEffectCombineEffect.EffectAndCondition[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfBuffEffectCombineEffect_EffectAndConditionSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfBuffEffectCombineEffect.EffectAndCondition[] s)
        {
            // An empty array is written as the true flag plus a zero count, five bytes in all,
            // which Read turns back into a zero-length array.
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfBuffEffectCombineEffect_EffectAndConditionSerializer.Write(o, s[i]);
            }
        }
    }
}
