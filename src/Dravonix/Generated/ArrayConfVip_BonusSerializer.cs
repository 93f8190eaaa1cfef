/*
 * Moves ConfVip.Bonus arrays into and out of a binary stream as a presence bool, an Int32 count
 * and each bonus via ConfVip_BonusSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfVip_BonusSerializer
    {
        public static ConfVip.Bonus[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfVip.Bonus[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfVip.Bonus[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfVip_BonusSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfVip.Bonus[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            // Length is stored as an Int32 ahead of the bonuses to let Read allocate before
            // decoding.
            var l = s.Length;
            o.Write(l);

            for (var i = 0; i < l; i++) {
                ConfVip_BonusSerializer.Write(o, s[i]);
            }
        }
    }
}
