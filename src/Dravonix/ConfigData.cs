/*
 * Declares config record types, each mapped to an XML element name through XmlType, with public
 * fields holding one row's values. Fields carry ID, RefID, Locale and Icon attributes, and RefID
 * names through dict the config type an id points at. The activity records inherit the date,
 * weekday and time window from ConfActivity and add their own payload.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
    #region access

    /// <summary>
    /// The ID field here is the ModuleName enum, not an int.
    /// </summary>
    [Serializable]
    [XmlType("access")]
    public class ConfAccess
    {
        [ID]
        public ModuleName module;
        
        [RefID(dict = typeof(ConfDungeon))]
        public int dungeon_id;
    }
    #endregion

    /// <summary>
    /// Adds a dungeon list plus experience and money factors to the shared activity schedule.
    /// </summary>
    [Serializable]
    [XmlType("activitybattledrop")]
    public class ConfActivityBattleDrop : ConfActivity {
        [Locale]
        public string info;
        [RefID(dict = typeof(ConfDungeon))]
        public int[] dungeons;
        public float exp_factor;
        public float money_factor;
    }

    [Serializable]
    [XmlType("activitybattlegroupweight")]
    public class ConfActivityBattleGroupWeight : ConfActivity {
        [Serializable]
        [XmlType("battle_group")]
        public class ConfActivityBattleGroup {
            public int id; // 识别号
            [RefID(dict = typeof(ConfBattle))]
            public int battle_id;
            public int battle_weight; // 权值
        }
        [Locale]
        public string info;
        [RefID(dict = typeof(ConfDungeon))]
        public int[] dungeons;
        /// <summary>
        /// Kept as a List, so the XML entries stay in file order.
        /// </summary>
        public List<ConfActivityBattleGroup> battle_groups;
    }

    [Serializable]
    [XmlType("activitydungeon")]
    public class ConfActivityDungeon : ConfActivity {
        public const int ALLIANCE_INDEX = 0;
        public const int ENDLESS_INDEX = 1;
        public const int PETCHIPS_INDEX = 2;
        public const int PUZZLE_INDEX = 3;
        public const int PVP_INDEX = 4;
        public const int RANKING_INDEX = 5;

        [RefID(dict = typeof(ConfRegion))]
        public int region_id;  //活动的region

        public int activity_map_id; //和RegionConfig里的activity_map_id对应

        /// <summary>
        /// Returns activity_map_id unchanged; region_id plays no part in it.
        /// </summary>
        public int GetRegionIndex() {
            return activity_map_id;
        }
    }

    [Serializable]
    [XmlType("activitylotteryweight")]
    public class ConfActivityLotteryWeight : ConfActivity {
        /// <summary>
        /// Members have no explicit values, so they number 0 to 4 in declaration order; the blank
        /// line leaves no gap, LOTTERY_ITEM_BONUS_EQUIPE is 3, and inserting a member shifts every
        /// later value.
        /// </summary>
        public enum LotteryItemBonusType {
            LOTTERY_ITEM_BONUS_CARD,
            LOTTERY_ITEM_BONUS_SPECIAL_ITEM,
            LOTTERY_ITEM_BONUS_GIFT_ITEM,

            LOTTERY_ITEM_BONUS_EQUIPE,
            LOTTERY_ITEM_BONUS_EQUIPE_MATERIAL
        }
        [Serializable]
        [XmlType("lottery_weight")]
        public class LotteryWeight {
            public LotteryItemBonusType bonus_type;
            public int bonusid;
            public int weight;
        }

        [Locale]
        public string info; // 活动说明

        [Icon]
        public string icon;

        public int lotteryType;  //抽卡类型

        public List<LotteryWeight> lottery_weights;

        public string show_cards_desc; //特殊卡片的说明
        [RefID(dict = typeof(ConfCard))]
        public int[] show_cards;
    }

    #region addcash
    [Serializable]
    [XmlType("addcash")]
    public class ConfAddCash
    {
        [ID]
        public int id;
        
        public int sale;
        public int cash;
        public int discount;
        [Icon]
        public string icon;

        public int first_return;
        public int normal_return;
        
    }
    #endregion

    #region awardchapter
    [Serializable]
    [XmlType("awardchapter")]
    public class ConfAwardChapter
    {
        [ID]
        public int id;
        
        [RefID(dict = typeof(ConfDungeon))]
        public int dungeon_id;
        
        public int cash;
        public int money;
        public int friendpoint;
        
        /// <summary>
        /// ignoreZero is set on item_id and card_id but not on dungeon_id.
        /// </summary>
        [RefID(dict = typeof(ConfItem), ignoreZero = true)]
        public int item_id;
        
        public int item_count;
        
        [RefID(dict = typeof(ConfCard), ignoreZero = true)]
        public int card_id;
        
        public int card_level;
    }
    #endregion

    #region awardday
    /// <summary>
    /// Same reward fields as ConfAwardChapter, but tied to a day number instead of a dungeon.
    /// </summary>
    [Serializable]
    [XmlType("awardday")]
    public class ConfAwardDay
    {
        [ID]
        public int id;
        
        public int day;
        public int cash;
        public int money;
        public int friendpoint;
        
        [RefID(dict = typeof(ConfItem), ignoreZero = true)]
        public int item_id;
        
        public int item_count;
        
        [RefID(dict = typeof(ConfCard), ignoreZero = true)]
        public int card_id;
        
        public int card_level;
    }
    #endregion
}
