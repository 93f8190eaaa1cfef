/*
 * Serializes ConfSkillEffectCardAttack, which holds only a presence flag, cannot_cast_tip, id, and
 * select_cell_state and select_cell_type as four-byte ints. A non-null record is therefore one
 * flag byte, the string, and 12 bytes of integers.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectCardAttackSerializer
	{
		public ConfSkillEffectCardAttackSerializer()
		{
		}
		
		public static ConfSkillEffectCardAttack Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectCardAttack
			{
				cannot_cast_tip = StringSerializer.Read(o)
				,id = o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectCardAttack d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.cannot_cast_tip);
			o.Write(d.id);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
		}
	}
}
