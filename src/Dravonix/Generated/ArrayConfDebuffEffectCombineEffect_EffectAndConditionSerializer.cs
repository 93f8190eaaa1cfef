/*
 * Moves ConfDebuffEffectCombineEffect.EffectAndCondition arrays into and out of a binary stream as
 * a presence flag, an Int32 count and the elements in order, each through
 * ConfDebuffEffectCombineEffect_EffectAndConditionSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfDebuffEffectCombineEffect_EffectAndConditionSerializer
    {
        public static ConfDebuffEffectCombineEffect.EffectAndCondition[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfDebuffEffectCombineEffect.EffectAndCondition[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfDebuffEffectCombineEffect.EffectAndCondition[l];

            // The count read above sets both the array size and the number of element reads, so it
            // must match what Write stored or every value after the array would be read out of
            // place.
            for (var i = 0; i < l; i++) {
                rt[i] = ConfDebuffEffectCombineEffect_EffectAndConditionSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfDebuffEffectCombineEffect.EffectAndCondition[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfDebuffEffectCombineEffect_EffectAndConditionSerializer.Write(o, s[i]);
            }
        }
    }
}
