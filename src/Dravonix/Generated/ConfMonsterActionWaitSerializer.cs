/*
 * Reads and writes ConfMonsterActionWait as a presence flag, id, play_attack, tip and
 * visual_effect_id.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionWaitSerializer {
        public ConfMonsterActionWaitSerializer() {
        }
        public static ConfMonsterActionWait Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // A non-null record takes 13 bytes plus whatever StringSerializer writes for tip: 1
            // for the flag and 4 each for id, play_attack and visual_effect_id.
            return new ConfMonsterActionWait(){id = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionWait d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.id);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
