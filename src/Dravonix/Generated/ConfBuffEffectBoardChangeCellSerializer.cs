/*
 * Encodes a ConfBuffEffectBoardChangeCell as a presence byte and six Int32 values in alphabetical
 * order: cell_count, the source state and type, id, and the target state and type.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectBoardChangeCellSerializer
    {
        public ConfBuffEffectBoardChangeCellSerializer() { } // constructor
        public static ConfBuffEffectBoardChangeCell Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectBoardChangeCell(){
                cell_count = o.ReadInt32(),
                from_cell_state = (CellState)o.ReadInt32(),
                from_cell_type = (CellType)o.ReadInt32(),
                id = o.ReadInt32(),
                to_cell_state = (CellState)o.ReadInt32(),
                to_cell_type = (CellType)o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectBoardChangeCell c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.cell_count);
            // Write casts each enum to int to select the 4-byte overload that ReadInt32 in Read
            // expects.
            o.Write((int) c.from_cell_state);
            o.Write((int) c.from_cell_type);
            o.Write(c.id);
            o.Write((int) c.to_cell_state);
            o.Write((int) c.to_cell_type);
        }
    }
}
