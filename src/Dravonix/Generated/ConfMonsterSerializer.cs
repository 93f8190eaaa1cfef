/*
 * Converts a ConfMonster to and from bytes: a presence flag, then twenty fields in a fixed order
 * that Read and Write share, mixing three int lists, three 64-bit stats, three strings, nine plain
 * ints and two enums stored as ints.
 */
namespace Dravonix.Generated {
    public class ConfMonsterSerializer {
        public ConfMonsterSerializer() {
        }
        public static ConfMonster Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Fields run in alphabetical order of name here and in Write; atk, def and hp use
            // ReadInt64, so each takes eight bytes and their Write calls must pass long values.
            return new ConfMonster(){action_policy_ids = ListInt32Serializer.Read(o), atk = o.ReadInt64(), born_action_ids = ListInt32Serializer.Read(o), cell_type = (CellType)o.ReadInt32(), cooldown = o.ReadInt32(), cooldown_init_max = o.ReadInt32(), cooldown_init_min = o.ReadInt32(), def = o.ReadInt64(), drop_table_id = o.ReadInt32(), drop_weight = o.ReadInt32(), gallery_card_id = o.ReadInt32(), hp = o.ReadInt64(), icon = StringSerializer.Read(o), id = o.ReadInt32(), model = StringSerializer.Read(o), name = StringSerializer.Read(o), over_action_ids = ListInt32Serializer.Read(o), race_id = o.ReadInt32(), size = (ConfMonster.MonsterSize)o.ReadInt32(), star = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonster d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            ListInt32Serializer.Write(o, d.action_policy_ids);
            o.Write(d.atk);
            ListInt32Serializer.Write(o, d.born_action_ids);
            o.Write((int)d.cell_type);
            o.Write(d.cooldown);
            o.Write(d.cooldown_init_max);
            o.Write(d.cooldown_init_min);
            o.Write(d.def);
            o.Write(d.drop_table_id);
            o.Write(d.drop_weight);
            o.Write(d.gallery_card_id);
            o.Write(d.hp);
            // From icon to name, the three strings surround id, so id's four bytes start wherever
            // the icon string's encoding ends.
            StringSerializer.Write(o, d.icon);
            o.Write(d.id);
            StringSerializer.Write(o, d.model);
            StringSerializer.Write(o, d.name);
            ListInt32Serializer.Write(o, d.over_action_ids);
            o.Write(d.race_id);
            o.Write((int)d.size);
            o.Write(d.star);
        }
    }
}
