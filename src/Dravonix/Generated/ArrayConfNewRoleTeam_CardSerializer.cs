/*
 * Serializes ConfNewRoleTeam.Card arrays with a leading null flag, an Int32 count and then each
 * card through ConfNewRoleTeam_CardSerializer, in index order both ways.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfNewRoleTeam_CardSerializer
    {
        public static ConfNewRoleTeam.Card[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfNewRoleTeam.Card[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfNewRoleTeam.Card[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfNewRoleTeam_CardSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfNewRoleTeam.Card[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            // A null array stops after the false flag; otherwise the count written here tells Read
            // how many cards to decode.
            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfNewRoleTeam_CardSerializer.Write(o, s[i]);
            }
        }
    }
}
