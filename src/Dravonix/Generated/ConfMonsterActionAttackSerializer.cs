/*
 * Reads and writes a ConfMonsterActionAttack; the nested attack_parameter comes first through
 * DataAttackParameterSerializer, followed by id, play_attack, tip and visual_effect_id.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionAttackSerializer {
        public ConfMonsterActionAttackSerializer() {
        }
        public static ConfMonsterActionAttack Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            return new ConfMonsterActionAttack(){attack_parameter = DataAttackParameterSerializer.Read(o), id = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        /// <summary>
        /// A null action writes only the false flag; Read then returns null after consuming that
        /// one byte, so the stream stays aligned for the next record.
        /// </summary>
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionAttack d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            DataAttackParameterSerializer.Write(o, d.attack_parameter);
            o.Write(d.id);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
