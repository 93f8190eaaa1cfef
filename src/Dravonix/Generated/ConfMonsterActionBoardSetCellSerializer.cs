/*
 * Reads and writes ConfMonsterActionBoardSetCell: presence flag, effect_board_id, id, play_attack
 * as an int, the tip string and visual_effect_id, in that order on both sides.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionBoardSetCellSerializer {
        public ConfMonsterActionBoardSetCellSerializer() {
        }
        public static ConfMonsterActionBoardSetCell Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // If the flag is false, Read stops after one byte and returns null, mirroring Write's
            // early return for a null action.
            return new ConfMonsterActionBoardSetCell(){effect_board_id = o.ReadInt32(), id = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionBoardSetCell d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.effect_board_id);
            o.Write(d.id);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
