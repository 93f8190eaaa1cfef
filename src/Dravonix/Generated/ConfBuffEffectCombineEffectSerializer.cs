/*
 * Serializes a ConfBuffEffectCombineEffect as a presence flag, its effects array through
 * ArrayConfBuffEffectCombineEffect_EffectAndConditionSerializer, then its Int32 id.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectCombineEffectSerializer
    {
        public ConfBuffEffectCombineEffectSerializer() { } // constructor
        public static ConfBuffEffectCombineEffect Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectCombineEffect(){
                effects = ArrayConfBuffEffectCombineEffect_EffectAndConditionSerializer.Read(o),
                id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectCombineEffect c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            ArrayConfBuffEffectCombineEffect_EffectAndConditionSerializer.Write(o, c.effects);
            o.Write(c.id);
        }
    }
}
