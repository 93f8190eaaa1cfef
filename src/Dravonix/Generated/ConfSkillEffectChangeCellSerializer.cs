/*
 * Converts ConfSkillEffectChangeCell to and from binary. After a presence flag and the
 * cannot_cast_tip string come nine four-byte ints: cell_count, from_cell_state, from_cell_type,
 * id, select_cell_state, select_cell_type, select_range, to_cell_state and to_cell_type. Last are
 * two one-byte flags. A non-null record thus holds 9 × 4 = 36 integer bytes and 3 bool bytes
 * around the string.
 */
namespace Dravonix.Generated
{
	public class ConfSkillEffectChangeCellSerializer
	{
		public ConfSkillEffectChangeCellSerializer()
		{
		}
		
		public static ConfSkillEffectChangeCell Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSkillEffectChangeCell
			{
				cannot_cast_tip = StringSerializer.Read(o)
				,cell_count = o.ReadInt32()
				,from_cell_state = (CellState)o.ReadInt32()
				,from_cell_type = (CellType)o.ReadInt32()
				,id = o.ReadInt32()
				,select_cell_state = (CellState)o.ReadInt32()
				,select_cell_type = (CellType)o.ReadInt32()
				,select_range = (SkillEffectBoardSelectionRange)o.ReadInt32()
				,to_cell_state = (CellState)o.ReadInt32()
				,to_cell_type = (CellType)o.ReadInt32()
				,to_same_cell_state_as_selected_cell = o.ReadBoolean()
				,to_same_cell_type_as_selected_cell = o.ReadBoolean()
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSkillEffectChangeCell d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			StringSerializer.Write(o, d.cannot_cast_tip);
			o.Write(d.cell_count);
			// Enums go out as (int) and come back through a cast, so renumbering CellState,
			// CellType or SkillEffectBoardSelectionRange changes what already stored data means.
			o.Write((int)d.from_cell_state);
			o.Write((int)d.from_cell_type);
			o.Write(d.id);
			o.Write((int)d.select_cell_state);
			o.Write((int)d.select_cell_type);
			o.Write((int)d.select_range);
			o.Write((int)d.to_cell_state);
			o.Write((int)d.to_cell_type);
			o.Write(d.to_same_cell_state_as_selected_cell);
			o.Write(d.to_same_cell_type_as_selected_cell);
		}
	}
}
