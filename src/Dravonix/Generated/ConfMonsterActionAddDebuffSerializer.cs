/*
 * Serializes ConfMonsterActionAddDebuff as a presence flag, then its fields in a fixed order
 * shared by Read and Write; the layout matches the add-buff record apart from debuff_id and the
 * extra to_all_monster flag.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionAddDebuffSerializer {
        public ConfMonsterActionAddDebuffSerializer() {
        }
        public static ConfMonsterActionAddDebuff Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            return new ConfMonsterActionAddDebuff(){debuff_id = o.ReadInt32(), id = o.ReadInt32(), life = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), to_all_monster = o.ReadBoolean(), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionAddDebuff d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.debuff_id);
            o.Write(d.id);
            o.Write(d.life);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            // to_all_monster is a single byte from Write(bool), placed between tip and
            // visual_effect_id.
            o.Write(d.to_all_monster);
            o.Write(d.visual_effect_id);
        }
    }
}
