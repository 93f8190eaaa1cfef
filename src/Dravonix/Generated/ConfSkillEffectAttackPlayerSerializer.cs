/*
 * Serializes ConfSkillEffectAttackPlayer. Its first field is a nested attack_parameter handled by
 * DataAttackParameterSerializer on the same stream, followed by cannot_cast_tip, id and the two
 * selection enums as four-byte ints. Everything after attack_parameter reads correctly only once
 * that serializer has consumed exactly its own bytes.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectAttackPlayerSerializer
	{
		public ConfSkillEffectAttackPlayerSerializer()
		{
		}
		
		public static ConfSkillEffectAttackPlayer Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectAttackPlayer
			{
				attack_parameter = Dravonix.Generated.DataAttackParameterSerializer.Read(o)
				,cannot_cast_tip = StringSerializer.Read(o)
				,id = o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectAttackPlayer d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			Dravonix.Generated.DataAttackParameterSerializer.Write(o, d.attack_parameter);
			StringSerializer.Write(o, d.cannot_cast_tip);
			o.Write(d.id);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
		}
	}
}
