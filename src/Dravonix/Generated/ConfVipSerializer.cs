/*
 * Converts a ConfVip to and from a binary stream: a presence flag, then floats, integers, strings,
 * a string array, a single Bonus and a Bonus array, all in one shared order.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfVipSerializer
    {
        /// <summary>
        /// Reads follow the initializer's written order, which must match Write line for line. A
        /// mismatch between a float and an int read doesn't throw, because both are four bytes; it
        /// just yields wrong values.
        /// </summary>
        public static ConfVip Read(BinaryReader o)
        {
            if (!o.ReadBoolean())
                return null;
            else return new ConfVip
            {
                add_exp_ratio = o.ReadSingle(),
                add_friend_num = o.ReadInt32(),
                add_money_ratio = o.ReadSingle(),
                add_pve_money_ratio = o.ReadSingle(),
                buy_money_count = o.ReadInt32(),
                buy_spirit_count = o.ReadInt32(),
                cash_lottery_free_roll_count = o.ReadInt32(),
                cash_lottery_free_roll_time = StringSerializer.Read(o),
                enter_dungeon_count = o.ReadInt32(),
                id = o.ReadInt32(),
                needCash = o.ReadInt32(),
                refresh_market_count = o.ReadInt32(),
                vipRights = ArrayStringSerializer.Read(o),
                vip_bonus_show = ConfVip_BonusSerializer.Read(o),
                vip_bonus_show_name = StringSerializer.Read(o),
                vip_bonuses = ArrayConfVip_BonusSerializer.Read(o),
            };
        }

        public static void Write(BinaryWriter o, ConfVip d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            // The three ratio fields are floats, written and read as four-byte singles with
            // BinaryWriter.Write(float) and ReadSingle.
            o.Write(d.add_exp_ratio);
            o.Write(d.add_friend_num);
            o.Write(d.add_money_ratio);
            o.Write(d.add_pve_money_ratio);
            o.Write(d.buy_money_count);
            o.Write(d.buy_spirit_count);
            o.Write(d.cash_lottery_free_roll_count);
            // This string sits between two integers, so any change to how it is encoded shifts
            // enter_dungeon_count and everything after it.
            StringSerializer.Write(o, d.cash_lottery_free_roll_time);
            o.Write(d.enter_dungeon_count);
            o.Write(d.id);
            o.Write(d.needCash);
            o.Write(d.refresh_market_count);
            ArrayStringSerializer.Write(o, d.vipRights);
            // vip_bonus_show is one Bonus with its own flag. vip_bonuses goes through the array
            // serializer, and both can be null independently.
            ConfVip_BonusSerializer.Write(o, d.vip_bonus_show);
            StringSerializer.Write(o, d.vip_bonus_show_name);
            ArrayConfVip_BonusSerializer.Write(o, d.vip_bonuses);
        }
    }
}
