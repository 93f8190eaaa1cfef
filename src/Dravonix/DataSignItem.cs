/*
 * Holds one day of the sign-in table, either copied from a ConfAwardSign row or built as an empty
 * placeholder, with a state computed from the signed and claimed day counts. GetAwardIcon and
 * GetAwardNum each pick a single reward to show, using the same priority of cash, then money, then
 * friend points, with items and cards after those. ConfSignItem and ConfSignCard fetch config rows
 * only for positive ids.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable]
    public class DataSignItem
    {
        public SignAwardType type; // 领取状态

        public int day;
        public bool  show_real_icon; // 显示真实物品图标
        public int cash;  // 钻石
        public int money; // 金币
        public int friendpoint; // 友情点
        public int itemId; // 道具
        public int itemCount;
        public int card_id; // 卡牌id
        public int card_level; // 卡牌进化等级

        public DataSignItem() { ; }

        public DataSignItem(int _day, bool _show_real_icon)
        {
            day = _day;
            show_real_icon = _show_real_icon;
            cash = 0;
            money = 0;
            friendpoint = 0;
            itemId = 0;
            // Every reward id and currency is zero, so for a placeholder GetAwardNum returns 0 and
            // GetAwardIcon returns null.
            itemCount = 1;
            card_id = 0;
            card_level = 1;
            type = SignAwardType.AwardInvaild;
        }

        public DataSignItem(ConfAwardSign confSign, bool _show_real_icon)
        {
            day = confSign.day;
            show_real_icon = _show_real_icon;
            cash = confSign.cash;
            money = confSign.money;
            friendpoint = confSign.friendpoint;
            itemId = confSign.item_id;
            itemCount = confSign.item_count;
            card_id = confSign.card_id;
            card_level = confSign.card_level;
            type = SignAwardType.AwardInvaild;
        }

        public void RefreshSignAwardType(int signedDays, int signedAndGainedDays)
        {
            // A day is claimed once both counts reach it, unclaimed when only the signed count
            // does, and invalid otherwise. For example, day 5 with 5 signed and 4 claimed is
            // unclaimed.
            type = (signedDays >= day) ? ((signedAndGainedDays >= day) ? SignAwardType.AwardGot : SignAwardType.AwardUnGot) : SignAwardType.AwardInvaild;
        }

        public String GetAwardIcon()
        {
            if (cash > 0)
            {
                return Config.systemicons[SystemIconType.ICON_LARGE_CASH];
            }
            else if (money > 0)
            {
                return Config.systemicons[SystemIconType.ICON_LARGE_MONEY];
            }
            else if (friendpoint > 0)
            {
                return Config.systemicons[SystemIconType.ICON_LARGE_FRIEND_POINT];
            }

            // Items and cards have no icon here and give null, as does an empty day.
            return null;
        }

        public int GetAwardNum()
        {
            // Only the first nonzero reward in priority order is reported. A day with 0 cash and
            // 500 money returns 500, even if it also carries an item.
            int count = 0;
            if (cash > 0)
            {
                count = cash;
            }
            else if (money > 0)
            {
                count = money;
            }
            else if (friendpoint > 0)
            {
                count = friendpoint;
            }
            else if (itemId > 0)
            {
                count = itemCount;
            }
            else if (card_id > 0)
            {
                count = 1;
            }

            return count;
        }

        public ConfItem ConfSignItem
        {
            get
            {
                return itemId > 0 ? Config.Get<ConfItem>(itemId) : null;
            }
        }

        public ConfCard ConfSignCard
        {
            get
            {
                return card_id > 0 ? Config.Get<ConfCard>(card_id) : null;
            }
        }

        public enum SignAwardType
        {
            AwardInvaild = 0, // 无效
            AwardGot, // 已经领取
            AwardUnGot, // 没有领取
        }
    }
}
