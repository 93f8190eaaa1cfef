/*
 * Serializes ConfMonsterActionPolicy: six 32-bit integers, a nested condition and the name string
 * behind a presence flag, in one order used by both Read and Write.
 */
namespace Dravonix.Generated {
    public class ConfMonsterActionPolicySerializer {
        public ConfMonsterActionPolicySerializer() {
        }
        public static ConfMonsterActionPolicy Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            return new ConfMonsterActionPolicy(){action_id = o.ReadInt32(), action_interval = o.ReadInt32(), action_start = o.ReadInt32(), condition = ConfConditionAllSerializer.Read(o), id = o.ReadInt32(), max_count = o.ReadInt32(), name = StringSerializer.Read(o), probability = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMonsterActionPolicy d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.action_id);
            o.Write(d.action_interval);
            o.Write(d.action_start);
            // condition sits between action_start and id, so the id, max_count, name and
            // probability reads begin wherever ConfConditionAllSerializer.Read stops.
            ConfConditionAllSerializer.Write(o, d.condition);
            o.Write(d.id);
            o.Write(d.max_count);
            StringSerializer.Write(o, d.name);
            o.Write(d.probability);
        }
    }
}
