/*
 * Encodes a ConfBuffEffectChangeCellStore as a presence byte, change_size_additive and id, both
 * Int32.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectChangeCellStoreSerializer
    {
        public ConfBuffEffectChangeCellStoreSerializer() { } // constructor
        public static ConfBuffEffectChangeCellStore Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectChangeCellStore(){
                change_size_additive = o.ReadInt32(),
                id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectChangeCellStore c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.change_size_additive);
            o.Write(c.id);
        }
    }
}
