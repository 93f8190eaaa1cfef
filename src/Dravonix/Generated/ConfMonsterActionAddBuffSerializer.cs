/*
 * Converts a ConfMonsterActionAddBuff to and from a binary stream: a presence flag, five 32-bit
 * values and the tip string, read in the same order they are written.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionAddBuffSerializer {
        public ConfMonsterActionAddBuffSerializer() {
        }
        public static ConfMonsterActionAddBuff Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            return new ConfMonsterActionAddBuff(){buff_id = o.ReadInt32(), id = o.ReadInt32(), life = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionAddBuff d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.buff_id);
            o.Write(d.id);
            o.Write(d.life);
            // play_attack is written as its int value, so Read must cast it back to
            // ConfMonsterAction.PlayAttack at this same position.
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
