/*
 * Converts ConfTask.Bonus arrays to and from binary with a presence flag, an Int32 length and each
 * bonus through ConfTask_BonusSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfTask_BonusSerializer
    {
        public static ConfTask.Bonus[] Read(BinaryReader o)
        {
            // A false flag returns null without reading a count, since Write stores none for a
            // null array.
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfTask.Bonus[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfTask.Bonus[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfTask_BonusSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfTask.Bonus[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfTask_BonusSerializer.Write(o, s[i]);
            }
        }
    }
}
