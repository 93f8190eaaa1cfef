/*
 * Encodes one ConfBuffEffectCombineEffect.EffectAndCondition as a presence byte, its condition
 * through ConfConditionAllSerializer, then effect_id as Int32.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectCombineEffect_EffectAndConditionSerializer
    {
        public ConfBuffEffectCombineEffect_EffectAndConditionSerializer() { } // constructor
        public static ConfBuffEffectCombineEffect.EffectAndCondition Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectCombineEffect.EffectAndCondition(){
                condition = ConfConditionAllSerializer.Read(o),
                effect_id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectCombineEffect.EffectAndCondition c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            ConfConditionAllSerializer.Write(o, c.condition);
            o.Write(c.effect_id);
        }
    }
}
