/*
 * Holds one cumulative-login reward copied from its ConfAwardDay entry, plus a claim state derived
 * from the player's total login days. The state starts invalid, and RefreshType recomputes it from
 * scratch each time, so the claimed flag must be passed again or it is lost. ConfItem and ConfCard
 * fetch config rows only for positive ids.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable]
    public class DataLoginAward
    {
        public LoginAwardType type; // 领取状态

        public int id;
        public int day; // 累积登陆天数
        public int cash;  // 钻石
        public int money; // 金币
        public int friendpoint; // 友情点
        public int itemId; // 道具
        public int itemCount;
        public int cardId; // 卡牌id
        public int cardLevel; // 卡牌进化等级

        public DataLoginAward() { ; }

        public DataLoginAward(ConfAwardDay confAward)
        {
            id = confAward.id;
            day = confAward.day;
            cash = confAward.cash;
            money = confAward.money;
            friendpoint = confAward.friendpoint;
            itemId = confAward.item_id;
            itemCount = confAward.item_count;
            cardId = confAward.card_id;
            cardLevel = confAward.card_level;
            type = LoginAwardType.AwardInvaild;
        }

        public void RefreshType(int totalDays, bool containThisDay = false)
        {
            // For example, an award with day 3 is claimable at 5 total days, or claimed if
            // containThisDay is set. At 2 days it is invalid, whatever its earlier state.
            if (totalDays >= day)
            {
                type = containThisDay ? LoginAwardType.AwardValidAndGot : LoginAwardType.AwardValidAndUnGot;
            }
            else
            {
                type = LoginAwardType.AwardInvaild;
            }
        }

        public ConfItem ConfItem
        {
            get
            {
                return itemId > 0 ? Config.Get<ConfItem>(itemId) : null;
            }
        }

        public ConfCard ConfCard
        {
            get
            {
                return cardId > 0 ? Config.Get<ConfCard>(cardId) : null;
            }
        }

        public enum LoginAwardType
        {
            AwardInvaild = 0, // 无效
            AwardValidAndUnGot, // 有效并且没有领取
            AwardValidAndGot, // 有效并且已经领取
        }
    }
}
