/*
 * Converts one ConfTeamMemberReplace.Member to and from a binary stream as a presence flag
 * followed by four 32-bit integers in a fixed order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfTeamMemberReplace_MemberSerializer
    {
        public static ConfTeamMemberReplace.Member Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfTeamMemberReplace.Member
            {
                card_id = o.ReadInt32(),
                card_level = o.ReadInt32(),
                target_card_id = o.ReadInt32(),
                team_index = o.ReadInt32(),
            };
        }

        /// <summary>
        /// A present member takes 17 bytes: one flag byte plus 4 × 4 for card_id, card_level,
        /// target_card_id and team_index. A null member takes only the flag byte.
        /// </summary>
        public static void Write(BinaryWriter o, ConfTeamMemberReplace.Member d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.card_id);
            o.Write(d.card_level);
            o.Write(d.target_card_id);
            o.Write(d.team_index);
        }
    }
}
