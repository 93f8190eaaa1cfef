/*
 * Stores a ConfRace as a presence flag, the id integer and the name string.
 */
namespace Dravonix.Generated {
    public class ConfRaceSerializer {
        public ConfRaceSerializer() {
        }
        public static ConfRace Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // id is fixed-size and comes first; name is read last, so the record ends wherever
            // StringSerializer stops.
            return new ConfRace(){id = o.ReadInt32(), name = StringSerializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfRace d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            o.Write(d.id);
            StringSerializer.Write(o, d.name);
        }
    }
}
