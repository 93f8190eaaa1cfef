/*
 * Moves ConfRandomNames.NameConstituteRule arrays into and out of binary form: a presence bool, an
 * Int32 length, then every rule through ConfRandomNames_NameConstituteRuleSerializer on the same
 * stream.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfRandomNames_NameConstituteRuleSerializer
    {
        public static ConfRandomNames.NameConstituteRule[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfRandomNames.NameConstituteRule[] rt = null;
            var l = o.ReadInt32();
            // A stored length of 0 skips the loop and returns an empty array, which stays distinct
            // from the null case above.
            rt = new ConfRandomNames.NameConstituteRule[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfRandomNames_NameConstituteRuleSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfRandomNames.NameConstituteRule[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfRandomNames_NameConstituteRuleSerializer.Write(o, s[i]);
            }
        }
    }
}
