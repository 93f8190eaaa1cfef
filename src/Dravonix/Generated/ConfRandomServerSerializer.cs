/*
 * Stores a ConfRandomServer as a presence flag, the address string and the random_port int array,
 * in that order on both sides.
 */
namespace Dravonix.Generated {
    public class ConfRandomServerSerializer {
        public ConfRandomServerSerializer() {
        }
        public static ConfRandomServer Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // random_port is read only after address, since its bytes start where the string's
            // encoding ends.
            return new ConfRandomServer(){address = StringSerializer.Read(o), random_port = ArrayInt32Serializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfRandomServer d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            StringSerializer.Write(o, d.address);
            ArrayInt32Serializer.Write(o, d.random_port);
        }
    }
}
