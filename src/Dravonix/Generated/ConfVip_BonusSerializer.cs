/*
 * Converts a ConfVip.Bonus to and from a binary stream as a presence flag followed by five 32-bit
 * values, one of them a BonusType stored as an int.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfVip_BonusSerializer
    {
        public static ConfVip.Bonus Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfVip.Bonus
            {
                bonusid = o.ReadInt32(),
                card_level = o.ReadInt32(),
                count = o.ReadInt32(),
                gift_item_bonus_type = (BonusType) o.ReadInt32(),
                id = o.ReadInt32(),
            };
        }

        public static void Write(BinaryWriter o, ConfVip.Bonus d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.bonusid);
            o.Write(d.card_level);
            o.Write(d.count);
            // Writing the enum as int makes a present Bonus a fixed 1 + 5 × 4 = 21 bytes. Read
            // casts the int back without checking that it names a BonusType member.
            o.Write((int) d.gift_item_bonus_type);
            o.Write(d.id);
        }
    }
}
