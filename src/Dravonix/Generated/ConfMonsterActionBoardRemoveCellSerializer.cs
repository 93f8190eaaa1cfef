/*
 * Serializes ConfMonsterActionBoardRemoveCell as a presence flag, the cause_effect flag, seven
 * 32-bit values and the tip string, in a field order shared by Read and Write.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionBoardRemoveCellSerializer {
        public ConfMonsterActionBoardRemoveCellSerializer() {
        }
        public static ConfMonsterActionBoardRemoveCell Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Four of the ints are enums (from_cell_state, from_cell_type, play_attack,
            // remove_style) cast back from their stored values; cause_effect is one byte, so
            // cell_count starts at offset 2 of the record.
            return new ConfMonsterActionBoardRemoveCell(){cause_effect = o.ReadBoolean(), cell_count = o.ReadInt32(), from_cell_state = (CellState)o.ReadInt32(), from_cell_type = (CellType)o.ReadInt32(), id = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), remove_style = (CellRemoveStyle)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionBoardRemoveCell d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.cause_effect);
            o.Write(d.cell_count);
            o.Write((int)d.from_cell_state);
            o.Write((int)d.from_cell_type);
            o.Write(d.id);
            o.Write((int)d.play_attack);
            o.Write((int)d.remove_style);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
