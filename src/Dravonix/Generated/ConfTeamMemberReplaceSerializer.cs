/*
 * Converts a ConfTeamMemberReplace to and from a binary stream: a presence flag, the id, then the
 * replace array, read in the same order Write emits them.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfTeamMemberReplaceSerializer
    {
        public static ConfTeamMemberReplace Read(BinaryReader o)
        {
            // A false flag means Write was given null, so no more bytes of this record follow.
            if (!o.ReadBoolean())
                return null;
            else return new ConfTeamMemberReplace
            {
                id = o.ReadInt32(),
                replace = ArrayConfTeamMemberReplace_MemberSerializer.Read(o),
            };
        }

        public static void Write(BinaryWriter o, ConfTeamMemberReplace d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.id);
            ArrayConfTeamMemberReplace_MemberSerializer.Write(o, d.replace);
        }
    }
}
