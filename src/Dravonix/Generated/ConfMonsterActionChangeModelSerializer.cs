/*
 * Serializes ConfMonsterActionChangeModel as a presence flag, then id, the model string,
 * play_attack, tip and visual_effect_id.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionChangeModelSerializer {
        public ConfMonsterActionChangeModelSerializer() {
        }
        public static ConfMonsterActionChangeModel Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            return new ConfMonsterActionChangeModel(){id = o.ReadInt32(), model = StringSerializer.Read(o), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionChangeModel d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.id);
            // model and tip are both strings, so these calls must keep their places on either side
            // of play_attack here and in Read; swapping them would exchange the two values without
            // any error.
            StringSerializer.Write(o, d.model);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
