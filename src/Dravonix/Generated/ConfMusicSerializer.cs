/*
 * Serializes ConfMusic as a presence flag followed by five strings: fight_result, login,
 * main_menu, new_card and start_film.
 */
namespace Dravonix.Generated {
    public class ConfMusicSerializer {
        public ConfMusicSerializer() {
        }
        public static ConfMusic Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // All five fields share one type, so only their position tells them apart; reordering
            // a call on one side would silently swap values between fields.
            return new ConfMusic(){fight_result = StringSerializer.Read(o), login = StringSerializer.Read(o), main_menu = StringSerializer.Read(o), new_card = StringSerializer.Read(o), start_film = StringSerializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMusic d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            StringSerializer.Write(o, d.fight_result);
            StringSerializer.Write(o, d.login);
            StringSerializer.Write(o, d.main_menu);
            StringSerializer.Write(o, d.new_card);
            StringSerializer.Write(o, d.start_film);
        }
    }
}
