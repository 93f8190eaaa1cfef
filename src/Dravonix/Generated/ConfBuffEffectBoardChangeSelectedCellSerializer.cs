/*
 * Serializes a ConfBuffEffectBoardChangeSelectedCell as a presence byte, nine Int32 values and two
 * trailing booleans, all in alphabetical order of field name. That gives 39 bytes per non-null
 * record (1 + 9 × 4 + 2).
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectBoardChangeSelectedCellSerializer
    {
        public ConfBuffEffectBoardChangeSelectedCellSerializer() { } // constructor
        public static ConfBuffEffectBoardChangeSelectedCell Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectBoardChangeSelectedCell(){
                cell_count = o.ReadInt32(),
                col = o.ReadInt32(),
                from_cell_state = (CellState)o.ReadInt32(),
                from_cell_type = (CellType)o.ReadInt32(),
                id = o.ReadInt32(),
                row = o.ReadInt32(),
                select_range = (SkillEffectBoardSelectionRange)o.ReadInt32(),
                to_cell_state = (CellState)o.ReadInt32(),
                to_cell_type = (CellType)o.ReadInt32(),
                to_same_cell_state_as_selected_cell = o.ReadBoolean(),
                to_same_cell_type_as_selected_cell = o.ReadBoolean(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectBoardChangeSelectedCell c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.cell_count);
            o.Write(c.col);
            o.Write((int) c.from_cell_state);
            o.Write((int) c.from_cell_type);
            o.Write(c.id);
            o.Write(c.row);
            o.Write((int) c.select_range);
            o.Write((int) c.to_cell_state);
            o.Write((int) c.to_cell_type);
            o.Write(c.to_same_cell_state_as_selected_cell);
            o.Write(c.to_same_cell_type_as_selected_cell);
        }
    }
}
