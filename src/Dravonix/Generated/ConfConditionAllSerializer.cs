/*
 * Reads and writes one ConfConditionAll as a presence flag followed by its all collection, encoded
 * by ArrayPoli_ConfConditionSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfConditionAllSerializer
	{
        public static ConfConditionAll Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfConditionAll d = new ConfConditionAll();
			// ConfDebuffEffectCombineEffect_EffectAndConditionSerializer reaches this method
			// through its condition field.
			d.all = ArrayPoli_ConfConditionSerializer.Read(o);
			return d;
        }

        public static void Write(BinaryWriter o, ConfConditionAll d)
        {
            o.Write(d != null);
            if (d == null) return;
			ArrayPoli_ConfConditionSerializer.Write(o, d.all);
        }
	}
}
