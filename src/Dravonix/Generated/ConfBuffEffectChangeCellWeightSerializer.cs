/*
 * Serializes a ConfBuffEffectChangeCellWeight as a presence flag, two arrays and an Int32 id. The
 * type-and-state weights go to ArrayConfBuffEffectChangeCellWeight_TypeStateWeightSerializer and
 * the type-only weights to ArrayConfBuffEffectChangeCellWeight_TypeWeightSerializer.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectChangeCellWeightSerializer
    {
        public ConfBuffEffectChangeCellWeightSerializer() { } // constructor
        public static ConfBuffEffectChangeCellWeight Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectChangeCellWeight(){
                additional_type_state_weight = ArrayConfBuffEffectChangeCellWeight_TypeStateWeightSerializer.Read(o),
                additional_type_weight = ArrayConfBuffEffectChangeCellWeight_TypeWeightSerializer.Read(o),
                id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectChangeCellWeight c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            ArrayConfBuffEffectChangeCellWeight_TypeStateWeightSerializer.Write(o, c.additional_type_state_weight);
            ArrayConfBuffEffectChangeCellWeight_TypeWeightSerializer.Write(o, c.additional_type_weight);
            o.Write(c.id);
        }
    }
}
