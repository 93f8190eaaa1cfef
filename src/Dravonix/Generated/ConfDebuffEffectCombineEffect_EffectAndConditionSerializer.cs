/*
 * Reads and writes one ConfDebuffEffectCombineEffect.EffectAndCondition as a presence flag, its
 * condition through ConfConditionAllSerializer, then a 4-byte effect_id.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDebuffEffectCombineEffect_EffectAndConditionSerializer
	{
        public static ConfDebuffEffectCombineEffect.EffectAndCondition Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDebuffEffectCombineEffect.EffectAndCondition d = new ConfDebuffEffectCombineEffect.EffectAndCondition();
			// The condition carries its own presence flag, so with a null condition effect_id sits
			// right after that single false byte, making the record 1 + 1 + 4 = 6 bytes.
			d.condition = ConfConditionAllSerializer.Read(o);
			d.effect_id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDebuffEffectCombineEffect.EffectAndCondition d)
        {
            o.Write(d != null);
            if (d == null) return;
			ConfConditionAllSerializer.Write(o, d.condition);
			o.Write(d.effect_id);
        }
	}
}
