/*
 * Integer codes naming transaction kinds, grouped by feature.
 */
using LANRAREL.Common;

namespace Dravonix
{
    public class TransactionType
    {
        /// <summary>
        /// The fields are static readonly rather than const, so they cannot be used as case labels
        /// in a switch; compare them with equality instead.
        /// </summary>
        public static readonly int ROLE_CREATE      = 1;   
        public static readonly int ROLE_DELETE      = 2;   
        public static readonly int CARD_UPGRADE     = 3;   
        public static readonly int CARD_SUMMON      = 4;   
        public static readonly int CARD_EVOLVE      = 5;   
        public static readonly int CARD_EQUIP_EVOLVE= 6;   
        public static readonly int CARD_LOTTERY     = 7;   
        public static readonly int BUY_SOME_VALUE   = 8;   
        /// <summary>
        /// Dungeon codes are not contiguous: later dungeon actions take 18, 30 and 33.
        /// </summary>
        public static readonly int DUNGEON_ENTER    = 9;   
        public static readonly int DUNGEON_LEAVE    = 10;
        public static readonly int DUNGEON_OVER     = 11;
        public static readonly int FRIEND_LIST      = 12;
        public static readonly int FRIEND_FIND      = 13;
        public static readonly int FRIEND_APPLY     = 14;
        public static readonly int FRIEND_AGREE     = 15;
        public static readonly int FRIEND_DELETE    = 16;
        public static readonly int FRIEND_RECOMMEND = 17;
        public static readonly int DUNGEON_WIPE     = 18;
        public static readonly int MAIL_LIST        = 19;
        public static readonly int MAIL_SEND        = 20;
        public static readonly int MAIL_DELETE      = 21;
        public static readonly int MAIL_READ        = 22;
        public static readonly int MAIL_GET_ATTACHMENT= 23;
        public static readonly int EQUIP_FORGE      = 24;
        public static readonly int ITEM_USE         = 25;
        public static readonly int MUCH_AWARD       = 26;
        public static readonly int EQUIP_EQUIP      = 27;
        public static readonly int BILLING          = 28;
        public static readonly int ITEM_SELL        = 29;
        public static readonly int DUNGEON_RESURGE  = 30;
        public static readonly int TASK_ACCEPT      = 31;
        public static readonly int TASK_FINISH      = 32;
        public static readonly int SIMULATE_DUNGEON_OVER    = 33;
        public static readonly int ACTIVITY_GET     = 34;
        public static readonly int GIFT_CODE_VERIFY = 35;
        public static readonly int INVITE_CODE_GENERATE = 36;
        public static readonly int BROADCAST_GET    = 37;
        public static readonly int TUTORIAL_SET     = 39;
        public static readonly int TOP_LIST         = 40;
        public static readonly int MARKET_LIST      = 41;
        public static readonly int MARKET_BUY       = 42;
        /// <summary>
        /// The debug code sits far above the feature range, well clear of codes added in sequence.
        /// </summary>
        public static readonly int DEBUG_COMMAND    = 10001;
        /// <summary>
        /// DATA_GET takes 0 and is listed last even though it is the lowest code.
        /// </summary>
        public static readonly int DATA_GET         = 0;
    }
}
