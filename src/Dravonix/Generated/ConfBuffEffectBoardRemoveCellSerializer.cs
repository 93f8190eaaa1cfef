/*
 * Encodes a ConfBuffEffectBoardRemoveCell as a presence byte, the cause_effect flag, then five
 * Int32 values: cell_count, source state, source type, id and remove_style.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBuffEffectBoardRemoveCellSerializer
    {
        public ConfBuffEffectBoardRemoveCellSerializer() { } // constructor
        public static ConfBuffEffectBoardRemoveCell Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBuffEffectBoardRemoveCell(){
                cause_effect = o.ReadBoolean(),
                cell_count = o.ReadInt32(),
                from_cell_state = (CellState)o.ReadInt32(),
                from_cell_type = (CellType)o.ReadInt32(),
                id = o.ReadInt32(),
                remove_style = (CellRemoveStyle)o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBuffEffectBoardRemoveCell c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.cause_effect);
            o.Write(c.cell_count);
            o.Write((int) c.from_cell_state);
            o.Write((int) c.from_cell_type);
            o.Write(c.id);
            // remove_style is cast to int so Write uses its 4-byte overload, matching the
            // ReadInt32 and CellRemoveStyle cast in Read.
            o.Write((int) c.remove_style);
        }
    }
}
