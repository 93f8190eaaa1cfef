/*
 * Stores one ConfNewRoleTeam.Card as a presence byte, id and lv.
 */
namespace Dravonix.Generated {
    public class ConfNewRoleTeam_CardSerializer {
        public ConfNewRoleTeam_CardSerializer() {
        }
        public static ConfNewRoleTeam.Card Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // A card with id 7 and lv 3 becomes nine bytes: 01, 07 00 00 00, 03 00 00 00; a null
            // card is the single byte 00.
            return new ConfNewRoleTeam.Card(){id = o.ReadInt32(), lv = o.ReadInt32()};
        }
        public static void Write(System.IO.BinaryWriter o, ConfNewRoleTeam.Card d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.id);
            o.Write(d.lv);
        }
    }
}
