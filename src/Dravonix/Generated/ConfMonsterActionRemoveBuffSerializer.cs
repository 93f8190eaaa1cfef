/*
 * Reads and writes ConfMonsterActionRemoveBuff as a presence flag, buff_id, id, play_attack as its
 * int value, the tip string and visual_effect_id.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionRemoveBuffSerializer {
        public ConfMonsterActionRemoveBuffSerializer() {
        }
        public static ConfMonsterActionRemoveBuff Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Unlike the add-buff record there is no life field, so the two layouts are not
            // interchangeable even though both begin with buff_id and id.
            return new ConfMonsterActionRemoveBuff(){buff_id = o.ReadInt32(), id = o.ReadInt32(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionRemoveBuff d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.buff_id);
            o.Write(d.id);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
