/*
 * Reads and writes a ConfBuffEffectAttackPlayer as a presence flag, its attack_parameter through
 * DataAttackParameterSerializer, then its Int32 id.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectAttackPlayerSerializer
    {
        public ConfBuffEffectAttackPlayerSerializer() { } // constructor
        public static ConfBuffEffectAttackPlayer Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectAttackPlayer(){
                attack_parameter = DataAttackParameterSerializer.Read(o),
                id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectAttackPlayer c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            DataAttackParameterSerializer.Write(o, c.attack_parameter);
            o.Write(c.id);
        }
    }
}
