/*
 * Serializes a ConfBuffEffectChangeProperty as a presence byte and four Int32 values: cell_type,
 * change_type, id and percentage. A non-null record is 17 bytes.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectChangePropertySerializer
    {
        public ConfBuffEffectChangePropertySerializer() { } // constructor
        public static ConfBuffEffectChangeProperty Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectChangeProperty(){
                cell_type = o.ReadInt32(),
                change_type = (PropertyChangeType)o.ReadInt32(),
                id = o.ReadInt32(),
                percentage = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectChangeProperty c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.cell_type);
            o.Write((int) c.change_type);
            o.Write(c.id);
            o.Write(c.percentage);
        }
    }
}
