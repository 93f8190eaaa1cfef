/*
 * Serializes ConfSkillEffectAttack with the same field sequence as ConfSkillEffectAttackPlayer:
 * attack_parameter, cannot_cast_tip, id and the two selection enums as ints. Here, though,
 * attack_parameter is handled by DataAttackMonsterParameterSerializer rather than
 * DataAttackParameterSerializer.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectAttackSerializer
	{
		public ConfSkillEffectAttackSerializer()
		{
		}
		
		public static ConfSkillEffectAttack Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectAttack
			{
				attack_parameter = Dravonix.Generated.DataAttackMonsterParameterSerializer.Read(o)
				,cannot_cast_tip = StringSerializer.Read(o)
				,id = o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectAttack d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			Dravonix.Generated.DataAttackMonsterParameterSerializer.Write(o, d.attack_parameter);
			StringSerializer.Write(o, d.cannot_cast_tip);
			o.Write(d.id);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
		}
	}
}
