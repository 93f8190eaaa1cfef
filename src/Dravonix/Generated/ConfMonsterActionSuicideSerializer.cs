/*
 * Serializes ConfMonsterActionSuicide as a presence flag, id, the kill_them_all byte, play_attack,
 * tip and visual_effect_id.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionSuicideSerializer {
        public ConfMonsterActionSuicideSerializer() {
        }
        public static ConfMonsterActionSuicide Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Example: id 5 with kill_them_all true begins 01, 05 00 00 00, 01 (presence byte,
            // little-endian id, then the flag) before play_attack's four bytes.
            return new ConfMonsterActionSuicide(){id = o.ReadInt32(), kill_them_all = o.ReadBoolean(), play_attack = (ConfMonsterAction.PlayAttack)o.ReadInt32(), tip = StringSerializer.Read(o), visual_effect_id = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionSuicide d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.id);
            o.Write(d.kill_them_all);
            o.Write((int)d.play_attack);
            StringSerializer.Write(o, d.tip);
            o.Write(d.visual_effect_id);
        }
    }
}
