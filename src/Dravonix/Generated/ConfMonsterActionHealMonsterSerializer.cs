/*
 * Serializes ConfMonsterActionHealMonster: presence flag, heal_all, two enum ints, the 64-bit hp,
 * then id, play_attack, tip and visual_effect_id, in the same order both ways.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionHealMonsterSerializer {
        public ConfMonsterActionHealMonsterSerializer() {
        }
        public static ConfMonsterActionHealMonster Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            return new ConfMonsterActionHealMonster(){heal_all = o.ReadBoolean(), heal_cell_type = (CellType)o.ReadInt32(), heal_type = (SkillHealType)o.ReadInt32(), hp = o.ReadInt64(), id = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionHealMonster d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.heal_all);
            o.Write((int)d.heal_cell_type);
            o.Write((int)d.heal_type);
            // hp is read with ReadInt64 and so takes eight bytes; Write picks its overload from
            // the field's declared type, so changing that type means changing Read too.
            o.Write(d.hp);
            o.Write(d.id);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
