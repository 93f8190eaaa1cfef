/*
 * Serializes ConfNewRoleTeam: presence flag, the cards array, leaderid, the memberids int array,
 * then the name and tip strings, in the same order on both sides.
 */
namespace Dravonix.Generated {
    public class ConfNewRoleTeamSerializer {
        public ConfNewRoleTeamSerializer() {
        }
        public static ConfNewRoleTeam Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // cards goes through ArrayConfNewRoleTeam_CardSerializer and memberids through
            // ArrayInt32Serializer, so leaderid is read wherever the card array's encoding ends.
            return new ConfNewRoleTeam(){cards = ArrayConfNewRoleTeam_CardSerializer.Read(o), leaderid = o.ReadInt32(), memberids = ArrayInt32Serializer.Read(o), name = StringSerializer.Read(o), tip = StringSerializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfNewRoleTeam d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            ArrayConfNewRoleTeam_CardSerializer.Write(o, d.cards);
            o.Write(d.leaderid);
            ArrayInt32Serializer.Write(o, d.memberids);
            StringSerializer.Write(o, d.name);
            StringSerializer.Write(o, d.tip);
        }
    }
}
