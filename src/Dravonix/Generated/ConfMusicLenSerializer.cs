/*
 * Wraps a ConfMusicLen, whose only field len goes through
 * SerializableDictionary_String_SingleSerializer, in a presence flag.
 */
namespace Dravonix.Generated {
    public class ConfMusicLenSerializer {
        public ConfMusicLenSerializer() {
        }
        public static ConfMusicLen Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            return new ConfMusicLen(){len = SerializableDictionary_String_SingleSerializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfMusicLen d) {
            // A null ConfMusicLen writes one false byte; a non-null one writes true and leaves len
            // to the dictionary serializer.
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            SerializableDictionary_String_SingleSerializer.Write(o, d.len);
        }
    }
}
