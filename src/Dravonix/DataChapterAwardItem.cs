/*
 * Holds one chapter reward copied from its ConfAwardChapter entry, together with a claim state
 * that starts invalid. The state moves forward when the linked dungeon is cleared, through
 * RefreshWhenDungeonPass, or is set outright by RefreshAwardType. Both read dungeon clearance from
 * the GameData singleton. ConfItem and ConfCard look up the configured item and card only when
 * their ids are positive.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable]
    public class DataChapterAwardItem
    {
        public ChapterAwardType type; // 领取状态

        public int id;
        public int dungeon_id; // 活动副本
        public int cash;  // 钻石
        public int money; // 金币
        public int friendpoint; // 友情点
        public int itemId; // 道具
        public int itemCount;
        public int card_id; // 卡牌id
        public int card_level; // 卡牌进化等级

        public DataChapterAwardItem() { ; }

        public DataChapterAwardItem(ConfAwardChapter confChapter)
        {
            id = confChapter.id;
            dungeon_id = confChapter.dungeon_id;
            cash = confChapter.cash;
            money = confChapter.money;
            friendpoint = confChapter.friendpoint;
            itemId = confChapter.item_id;
            itemCount = confChapter.item_count;
            card_id = confChapter.card_id;
            card_level = confChapter.card_level;
            // Every item built from config starts invalid, and the first refresh decides whether
            // it can be claimed.
            type = ChapterAwardType.AwardInvaild;
        }

        public void RefreshWhenDungeonPass()
        {
            // Only an invalid award whose dungeon is cleared is promoted. Awards that are already
            // claimable or claimed keep their state, so repeated calls never undo a claim.
            if ((type == ChapterAwardType.AwardInvaild) && (Bean<GameData>.Instance.net.dungeons.IsDungeonCleared(dungeon_id)))
            {
                type = ChapterAwardType.AwardValidAndUnGot;
            }
        }

        public void RefreshAwardType(bool containThisChapter = false)
        {
            if (containThisChapter)
            {
                type = ChapterAwardType.AwardValidAndGot;
            }
            else
            {
                // Without the claimed flag, the state is recomputed from clearance alone, so a
                // previously claimed award drops back to claimable or invalid.
                type = (Bean<GameData>.Instance.net.dungeons.IsDungeonCleared(dungeon_id) ? ChapterAwardType.AwardValidAndUnGot : ChapterAwardType.AwardInvaild);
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
                return card_id > 0 ? Config.Get<ConfCard>(card_id) : null;
            }
        }

        public enum ChapterAwardType
        {
            AwardInvaild = 0, // 无效
            AwardValidAndUnGot, // 有效并且没有领取
            AwardValidAndGot, // 有效并且已经领取
        }
    }
}
