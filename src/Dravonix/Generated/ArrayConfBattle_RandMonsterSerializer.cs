/*
 * Reads and writes ConfBattle.RandMonster arrays as a bool presence flag, an Int32 length and the
 * elements in index order, each handled by ConfBattle_RandMonsterSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfBattle_RandMonsterSerializer
    {
        public static ConfBattle.RandMonster[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfBattle.RandMonster[] rt = null;
            var l = o.ReadInt32();
            // A stored count of zero yields an empty array rather than null; only the leading flag
            // distinguishes the two.
            rt = new ConfBattle.RandMonster[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfBattle_RandMonsterSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfBattle.RandMonster[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfBattle_RandMonsterSerializer.Write(o, s[i]);
            }
        }
    }
}
