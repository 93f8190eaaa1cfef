/*
 * Converts ConfDungeon.AwardFirst arrays to and from binary: a flag for null, an Int32 count, then
 * elements encoded one after another by ConfDungeon_AwardFirstSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfDungeon_AwardFirstSerializer
    {
        public static ConfDungeon.AwardFirst[] Read(BinaryReader o)
        {
            // No count is stored for a null array, so this early return reads only the single flag
            // byte.
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfDungeon.AwardFirst[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfDungeon.AwardFirst[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfDungeon_AwardFirstSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfDungeon.AwardFirst[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfDungeon_AwardFirstSerializer.Write(o, s[i]);
            }
        }
    }
}
