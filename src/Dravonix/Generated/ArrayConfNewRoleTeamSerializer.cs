/*
 * Encodes ConfNewRoleTeam arrays as a bool presence marker, an Int32 length and each team via
 * ConfNewRoleTeamSerializer, and decodes that same sequence.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfNewRoleTeamSerializer
    {
        public static ConfNewRoleTeam[] Read(BinaryReader o)
        {
            // Returning before ReadInt32 matters: a null array was written without any count.
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfNewRoleTeam[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfNewRoleTeam[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfNewRoleTeamSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfNewRoleTeam[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfNewRoleTeamSerializer.Write(o, s[i]);
            }
        }
    }
}
