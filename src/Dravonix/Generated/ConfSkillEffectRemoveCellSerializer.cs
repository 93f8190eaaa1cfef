/*
 * Converts ConfSkillEffectRemoveCell to and from binary: a presence flag, cannot_cast_tip, the
 * one-byte cause_effect flag, and then cell_count, cell_state, cell_type, id, remove_style,
 * select_cell_state, select_cell_type and select_range as four-byte ints. Read consumes them in
 * the same order Write produces them.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectRemoveCellSerializer
	{
		public ConfSkillEffectRemoveCellSerializer()
		{
		}
		
		public static ConfSkillEffectRemoveCell Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectRemoveCell
			{
				cannot_cast_tip = StringSerializer.Read(o)
				,cause_effect = o.ReadBoolean()
				,cell_count = o.ReadInt32()
				,cell_state = (CellState)o.ReadInt32()
				,cell_type = (CellType)o.ReadInt32()
				,id = o.ReadInt32()
				,remove_style = (CellRemoveStyle)o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
				,select_range = (SkillEffectBoardSelectionRange)o.ReadInt32()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectRemoveCell d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.cannot_cast_tip);
			o.Write(d.cause_effect);
			o.Write(d.cell_count);
			o.Write((int)d.cell_state);
			o.Write((int)d.cell_type);
			o.Write(d.id);
			// remove_style is a CellRemoveStyle; like the other enums it is stored as its int
			// value, and the cast on Read accepts any int.
			o.Write((int)d.remove_style);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
			o.Write((int)d.select_range);
		}
	}
}
