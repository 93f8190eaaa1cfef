/*
 * Serializes a ConfBuffEffectAttack as a presence flag, its attack_parameter via
 * DataAttackMonsterParameterSerializer, then its Int32 id.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectAttackSerializer
    {
        public ConfBuffEffectAttackSerializer() { } // constructor
        public static ConfBuffEffectAttack Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectAttack(){
                attack_parameter = DataAttackMonsterParameterSerializer.Read(o),
                id = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectAttack c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            DataAttackMonsterParameterSerializer.Write(o, c.attack_parameter);
            o.Write(c.id);
        }
    }
}
