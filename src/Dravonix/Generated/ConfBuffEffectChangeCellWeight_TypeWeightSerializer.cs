/*
 * Encodes one ConfBuffEffectChangeCellWeight.TypeWeight as a presence byte, cell_type cast to
 * Int32, and weight.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectChangeCellWeight_TypeWeightSerializer
    {
        public ConfBuffEffectChangeCellWeight_TypeWeightSerializer() { } // constructor
        public static ConfBuffEffectChangeCellWeight.TypeWeight Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectChangeCellWeight.TypeWeight(){
                cell_type = (CellType)o.ReadInt32(),
                weight = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectChangeCellWeight.TypeWeight c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write((int) c.cell_type);
            o.Write(c.weight);
        }
    }
}
