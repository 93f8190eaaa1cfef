/*
 * Stores one ConfRandomNames.NameConstituteRule as a presence flag followed by its pos array,
 * encoded by ArrayNameConstitutePosSerializer.
 */
namespace Dravonix.Generated {
    public class ConfRandomNames_NameConstituteRuleSerializer {
        public ConfRandomNames_NameConstituteRuleSerializer() {
        }
        public static ConfRandomNames.NameConstituteRule Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // A false flag returns null before the array serializer runs, so a null rule costs one
            // byte and a non-null rule costs one byte plus the array.
            return new ConfRandomNames.NameConstituteRule(){pos = ArrayNameConstitutePosSerializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfRandomNames.NameConstituteRule d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            ArrayNameConstitutePosSerializer.Write(o, d.pos);
        }
    }
}
