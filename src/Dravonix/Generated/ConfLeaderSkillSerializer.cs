/*
 * Reads and writes a ConfLeaderSkill as a presence flag followed by its five fields, with the int
 * array and the strings handled by their own serializers in the same slots on both sides.
 */
namespace Dravonix.Generated {
    public class ConfLeaderSkillSerializer {
        public ConfLeaderSkillSerializer() {
        }
        public static ConfLeaderSkill Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Object initializer assignments run left to right, so the stream is consumed in
            // exactly the order listed, which must match Write.
            return new ConfLeaderSkill(){buff_ids = ArrayInt32Serializer.Read(o), desc = StringSerializer.Read(o), icon = StringSerializer.Read(o), id = o.ReadInt32(), name = StringSerializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfLeaderSkill d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            ArrayInt32Serializer.Write(o, d.buff_ids);
            StringSerializer.Write(o, d.desc);
            StringSerializer.Write(o, d.icon);
            o.Write(d.id);
            StringSerializer.Write(o, d.name);
        }
    }
}
