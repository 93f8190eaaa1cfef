/*
 * Serializes ConfSkillEffectSetCell as a presence flag, cannot_cast_tip, effect_board_id, id and
 * the two selection enums as ints. effect_board_id is written as a plain integer; nothing here
 * looks it up or checks it.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectSetCellSerializer
	{
		public ConfSkillEffectSetCellSerializer()
		{
		}
		
		public static ConfSkillEffectSetCell Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectSetCell
			{
				cannot_cast_tip = StringSerializer.Read(o)
				,effect_board_id = o.ReadInt32()
				,id = o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectSetCell d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.cannot_cast_tip);
			o.Write(d.effect_board_id);
			o.Write(d.id);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
		}
	}
}
