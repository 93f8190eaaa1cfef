/*
 * Serializes ConfTeamMemberReplace.Member arrays as a null flag, an Int32 length and each member
 * via ConfTeamMemberReplace_MemberSerializer, Read consuming them in the order Write emitted them.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfTeamMemberReplace_MemberSerializer
    {
        public static ConfTeamMemberReplace.Member[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfTeamMemberReplace.Member[] rt = null;
            var l = o.ReadInt32();
            // The array exists at full length before the loop, so every slot up to the stored
            // count is assigned by the element reader.
            rt = new ConfTeamMemberReplace.Member[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfTeamMemberReplace_MemberSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfTeamMemberReplace.Member[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfTeamMemberReplace_MemberSerializer.Write(o, s[i]);
            }
        }
    }
}
