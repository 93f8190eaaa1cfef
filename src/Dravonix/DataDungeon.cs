/*
 * Holds the result of one dungeon run as serializable data: dungeon and fight ids, a seed, each
 * battle's monsters and optional drop, the award, and a partner card. The config-backed properties
 * look up ConfDungeon by dungeonId on each access and return null, 0 or "-" when the dungeon is
 * unknown. AssetValid checks the id and the battle list, while FormatSimpleAward and ToString turn
 * the data into localized and debug text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dravonix
{
    [Serializable]
    public class DataDungeon
    {
        [Serializable]
        public class Drop
        {
            public int monsterIndex;
            public long serial;
            public int cardId;
            public int cardLevel;
            public int itemId;
            public int itemCount;
        }

        [Serializable]
        public class BattleAndDrop
        {
            public int battleId;
            public List<int> monsters;
            public Drop drop;
        }

        [Serializable]
        public class Award
        {
            public int fullClearCashAward;
            public int fullClearItemAwardId;
            public int fullClearItemAwardCount;
            public int fullClearCardAwardId;
            public long fullClearCardAwardSerial;
            public int fullClearCardAwardLevel;
            public int money;
            public int exp;
            public int card_exp;
            public int friendpoint;
        }

        public int dungeonId;
        public int fightId;
        public int seed;
        public List<BattleAndDrop> battleAndDrops;
        public Award award;
        public DataCard partner;

        /// <summary>
        /// Looked up again on every access, so each derived property below fetches it once into a
        /// local before testing it for null.
        /// </summary>
        public ConfDungeon ConfDungeon { get { return Config.Get<ConfDungeon>(dungeonId); } }
        public ConfDungeonScene Scene { get { var conf = ConfDungeon; return conf != null ? conf.ConfScene : null; } }
        public int BattleCount { get { return battleAndDrops != null ? battleAndDrops.Count : 0; } }
        public int BoardId { get { var conf = ConfDungeon; return conf != null ? conf.board_id : 0; } }
        public int[] ResetBoardIds { get { var conf = ConfDungeon; return conf != null ? conf.reset_board_ids : null; } }

        public string DungeonName
        {
            get
            {
                var conf = ConfDungeon;
                return conf != null ? Locale.L(conf.name) : "-";
            }
        }

        /// <summary>
        /// The dungeon is tested first, so an unknown id is reported as DungeonNotExist even when
        /// battleAndDrops is also null.
        /// </summary>
        public void AssetValid()
        {
            if (ConfDungeon == null)
            {
                throw new DravonixException(Result.DungeonNotExist);
            }
            else if (battleAndDrops == null)
            {
                throw new DravonixException(Result.ReplayInvalid_BattleAndDropsIsNull);
            }
        }

        public bool HasAnyDrop()
        {
            // A drop counts when it has any non-zero cardId, or a positive itemId with a positive
            // itemCount. Because && binds tighter than ||, a card drop needs no item. A null list
            // returns false.
            return battleAndDrops != null && battleAndDrops.Any(d => d.drop != null && (d.drop.cardId != 0 || d.drop.itemId > 0 && d.drop.itemCount > 0));
        }

        public string FormatSimpleAward()
        {
            // Lists only drops whose cardId resolves to a ConfCard, each as its localized name
            // followed by "Lv" and the level, e.g. "<name>Lv3". Expects battleAndDrops and award
            // to be non-null.
            var allCardResults = String.Join(", ", battleAndDrops.Select(o => o.drop).Where(o => null != o && (null != Config.Get<ConfCard>(o.cardId))).Select(o => String.Format("{0}Lv{1}", Locale.L(Config.Get<ConfCard>(o.cardId).name), o.cardLevel)).ToArray());

            string result;
            // The item line is built only for a positive count. Otherwise null is passed, and
            // String.Format renders a null argument as empty text.
            if (award.fullClearItemAwardCount > 0)
            {
                result = Locale.L("mainmenu.dungeonwin.simpleformat.item", Config.Get<ConfItem>(award.fullClearItemAwardId).Name);
            }
            else
            {
                result = null;
            }

            // Template arguments 0 to 6 are, in order: dungeon name, exp, money, cash award,
            // friend points, item line and card list.
            return String.Format(Locale.L("mainmenu.dungeonwin.simpleformat"), DungeonName, award.exp, award.money, award.fullClearCashAward, award.friendpoint, result, allCardResults);
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("dungeon : {0}", dungeonId);

            sb.AppendFormat("battles: ");
            // Each battle is written as "{id=..., monsters=[...],drop=...}," and needs a non-null
            // monsters list.
            foreach (var battle in battleAndDrops)
            {
                sb.Append("{");
                sb.AppendFormat("id={0}, monsters=[{1}],",
                    battle.battleId,
                    String.Join(",", battle.monsters.Select(o => o.ToString()).ToArray()));

                if (battle.drop != null)
                {
                    sb.AppendFormat("drop={{monster{0}, drop {1} lv{2}}}",
                        battle.drop.monsterIndex,
                        battle.drop.cardId,
                        battle.drop.cardLevel);
                }
                else
                {
                    sb.Append("drop=null");
                }
                sb.Append("},");
            }

            if (award != null)
            {
                // The item name is looked up only when the count is positive; otherwise the item
                // column is blank.
                sb.AppendFormat(" gem:{0}, money:{1}, exp:{2}, item:{3}",
                    award.fullClearCashAward,
                    award.money,
                    award.exp,
                    award.fullClearItemAwardCount > 0 ? Config.Get<ConfItem>(award.fullClearItemAwardId).Name : String.Empty);
            }
            else
            {
                sb.Append("award = null");
            }

            return sb.ToString();
        }

        public ConfTeamMemberReplace GetTeamMemberReplace()
        {
            var conf = ConfDungeon;
            // A team_member_replace of 0 means no replacement, so null is returned without a
            // config lookup.
            return (null != conf) && (0 != conf.team_member_replace) ? Config.Get<ConfTeamMemberReplace>(conf.team_member_replace) : null;
        }
    }
}
