/*
 * Serializes ConfMonsterActionBoardChangeCell as a presence flag, eleven 32-bit values (six of
 * them enums stored as ints) and the tip string, in one order that Read and Write must share.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionBoardChangeCellSerializer {
        public ConfMonsterActionBoardChangeCellSerializer() {
        }
        public static ConfMonsterActionBoardChangeCell Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // The from and to pairs use the same enum types, so a swapped read would still
            // compile; only position keeps from_cell_state apart from to_cell_state.
            return new ConfMonsterActionBoardChangeCell(){cell_count = o.ReadInt32(), col = o.ReadInt32(), from_cell_state = (CellState)o.ReadInt32(), from_cell_type = (CellType)o.ReadInt32(), id = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), row = o.ReadInt32(), select_range = (SkillEffectBoardSelectionRange)o.ReadInt32(), tip = StringSerializer.Read(o), to_cell_state = (CellState)o.ReadInt32(), to_cell_type = (CellType)o.ReadInt32(), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionBoardChangeCell d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.cell_count);
            o.Write(d.col);
            o.Write((int)d.from_cell_state);
            o.Write((int)d.from_cell_type);
            o.Write(d.id);
            o.Write((int)d.play_attack);
            o.Write(d.row);
            o.Write((int)d.select_range);
            // tip is the only variable-length field here; the int reads after it start wherever
            // StringSerializer.Read leaves the stream.
            StringSerializer.Write(o, d.tip);
            o.Write((int)d.to_cell_state);
            o.Write((int)d.to_cell_type);
            o.Write(d.visual_effect_id);
        }
    }
}
