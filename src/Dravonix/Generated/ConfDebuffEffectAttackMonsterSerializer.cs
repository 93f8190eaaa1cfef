/*
 * Reads and writes one ConfDebuffEffectAttackMonster as a presence flag, the nested attack_type
 * via DataAttackMonsterParameterSerializer, then a 4-byte id.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfDebuffEffectAttackMonsterSerializer
	{
        public static ConfDebuffEffectAttackMonster Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfDebuffEffectAttackMonster d = new ConfDebuffEffectAttackMonster();
			// attack_type is read before id, so id's offset depends on how many bytes the nested
			// serializer consumes.
			d.attack_type = DataAttackMonsterParameterSerializer.Read(o);
			d.id = o.ReadInt32();
			return d;
        }

        public static void Write(BinaryWriter o, ConfDebuffEffectAttackMonster d)
        {
            o.Write(d != null);
            if (d == null) return;
			DataAttackMonsterParameterSerializer.Write(o, d.attack_type);
			o.Write(d.id);
        }
	}
}
