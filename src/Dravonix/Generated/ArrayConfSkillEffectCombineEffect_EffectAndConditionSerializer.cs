/*
 * Encodes ConfSkillEffectCombineEffect.EffectAndCondition arrays as a bool for null or present, an
 * Int32 count and the entries in order via
 * ConfSkillEffectCombineEffect_EffectAndConditionSerializer, and decodes the same layout.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfSkillEffectCombineEffect_EffectAndConditionSerializer
    {
        public static ConfSkillEffectCombineEffect.EffectAndCondition[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfSkillEffectCombineEffect.EffectAndCondition[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfSkillEffectCombineEffect.EffectAndCondition[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfSkillEffectCombineEffect_EffectAndConditionSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfSkillEffectCombineEffect.EffectAndCondition[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            // The count must be written before the elements because Read sizes its array from it;
            // two entries give true, 2, then both encoded entries.
            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfSkillEffectCombineEffect_EffectAndConditionSerializer.Write(o, s[i]);
            }
        }
    }
}
