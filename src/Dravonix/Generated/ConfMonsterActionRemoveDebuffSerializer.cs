/*
 * Serializes ConfMonsterActionRemoveDebuff as a presence flag, debuff_id, id, play_attack, tip,
 * the to_all_monster byte and visual_effect_id.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionRemoveDebuffSerializer {
        public ConfMonsterActionRemoveDebuffSerializer() {
        }
        public static ConfMonsterActionRemoveDebuff Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Compared with the add-debuff layout only life is missing; reading one record type
            // with the other's serializer would shift each field after id.
            return new ConfMonsterActionRemoveDebuff(){debuff_id = o.ReadInt32(), id = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), to_all_monster = o.ReadBoolean(), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionRemoveDebuff d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.debuff_id);
            o.Write(d.id);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            // to_all_monster is one byte, so visual_effect_id begins right after it.
            o.Write(d.to_all_monster);
            o.Write(d.visual_effect_id);
        }
    }
}
