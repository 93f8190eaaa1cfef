/*
 * Serializes ConfSkillEffectHealPlayer as a presence flag, cannot_cast_tip, heal_cell_type and
 * heal_type as ints, hp, id, and the two selection enums.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectHealPlayerSerializer
	{
		public ConfSkillEffectHealPlayerSerializer()
		{
		}
		
		public static ConfSkillEffectHealPlayer Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectHealPlayer
			{
				cannot_cast_tip = StringSerializer.Read(o)
				,heal_cell_type = (CellType)o.ReadInt32()
				,heal_type = (SkillHealType)o.ReadInt32()
				,hp = o.ReadInt64()
				,id = o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectHealPlayer d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.cannot_cast_tip);
			o.Write((int)d.heal_cell_type);
			o.Write((int)d.heal_type);
			// hp is a long, written here in eight bytes and read with ReadInt64, unlike the
			// four-byte ints around it. Changing its type on one side only would shift every later
			// field.
			o.Write(d.hp);
			o.Write(d.id);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
		}
	}
}
