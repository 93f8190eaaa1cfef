/*
 * Encodes one ConfBuffEffectChangeCellWeight.TypeStateWeight as a presence byte, then cell_state
 * and cell_type as Int32 enum values, then weight.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectChangeCellWeight_TypeStateWeightSerializer
    {
        public ConfBuffEffectChangeCellWeight_TypeStateWeightSerializer() { } // constructor
        public static ConfBuffEffectChangeCellWeight.TypeStateWeight Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectChangeCellWeight.TypeStateWeight(){
                cell_state = (CellState)o.ReadInt32(),
                cell_type = (CellType)o.ReadInt32(),
                weight = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectChangeCellWeight.TypeStateWeight c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write((int) c.cell_state);
            o.Write((int) c.cell_type);
            o.Write(c.weight);
        }
    }
}
