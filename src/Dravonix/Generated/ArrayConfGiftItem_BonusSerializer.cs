/*
 * Converts ConfGiftItem.Bonus arrays to and from binary as a null flag, an Int32 length and the
 * bonuses one after another via ConfGiftItem_BonusSerializer.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ArrayConfGiftItem_BonusSerializer
    {
        public static ConfGiftItem.Bonus[] Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) {
                return null;
            }
            ConfGiftItem.Bonus[] rt = null;
            var l = o.ReadInt32();
            rt = new ConfGiftItem.Bonus[l];

            for (var i = 0; i < l; i++) {
                rt[i] = ConfGiftItem_BonusSerializer.Read(o);
            }

            return rt;
        }

        public static void Write(BinaryWriter o, ConfGiftItem.Bonus[] s)
        {
            o.Write(s != null);
            if (s == null) {
                return;
            }

            var l = s.Length;
            o.Write(l);

            // Elements go out in index order, which Read relies on to rebuild the array in the
            // same order.
            for (var i = 0; i < l; i++) {
                ConfGiftItem_BonusSerializer.Write(o, s[i]);
            }
        }
    }
}
