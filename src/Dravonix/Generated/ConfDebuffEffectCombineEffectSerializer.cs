/*
 * Reads and writes one ConfDebuffEffectCombineEffect as a presence flag, its effects array via
 * ArrayConfDebuffEffectCombineEffect_EffectAndConditionSerializer, then a 4-byte id.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDebuffEffectCombineEffectSerializer
	{
        public static ConfDebuffEffectCombineEffect Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDebuffEffectCombineEffect d = new ConfDebuffEffectCombineEffect();
			// The array comes before id, so id's offset depends on the array's full encoded
			// length.
			d.effects = ArrayConfDebuffEffectCombineEffect_EffectAndConditionSerializer.Read(o);
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDebuffEffectCombineEffect d)
        {
            o.Write(d != null);
            if (d == null) return;
			ArrayConfDebuffEffectCombineEffect_EffectAndConditionSerializer.Write(o, d.effects);
			o.Write(d.id);
        }
	}
}
