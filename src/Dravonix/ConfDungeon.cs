/*
 * Holds one dungeon's configuration as a serializable record. Field attributes tie ids to other
 * config tables, set value floors and mark localized, icon and music strings, while properties
 * look up the scene, localized name and begin tip through Config and Locale. The local debug
 * methods build a dungeon run without a server: GenerateBattleAndDropsLocalDebug turns each
 * battles entry into generated battle data and advances a caller-owned serial counter, and
 * GenerateAwardLocalDebug builds the award, taking its first-clear part from GetFirstClearAward.
 * Both read, and GenerateAwardLocalDebug also changes, the shared GameData net state, so results
 * depend on the player's cleared dungeons, initial card and card serial counter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
    [XmlType("dungeon")]
    [System.Serializable]
    public class ConfDungeon {
        /// <summary>
        /// Category of the dungeon. The serializer stores it as its Int32 value, so reordering
        /// these members changes what already stored data decodes to.
        /// </summary>
        public enum DungeonType {
            [Comment("一般副本")]
            DUNGEON_TYPE_NORMAL,
            [Comment("新手教学关")]
            DUNGEON_TYPE_TUTORIAL,
            [Comment("小BOSS")]
            DUNGEON_TYPE_LITTLEBOSS,
            [Comment("大BOSS")]
            DUNGEON_TYPE_BIGBOSS
        }
        [ID]
        public int id;
        [RefID(dict = typeof(ConfDungeon), ignoreZero = true)]
        public int pre_dungeon_id;
        [Locale]
        public string name;
        [Icon]
        public string icon;
        public CellType icon_cell_type;
        [Locale]
        public string description;
        [Optional, RefID(dict = typeof(Dravonix.ConfTeamMemberReplace), ignoreZero = true)]
        public int team_member_replace;
        [RefID(dict = typeof(ConfDungeonBeginTip), ignoreZero = true)]
        public int begin_tip_id;
        public DungeonType dungeon_type;
        public Mode mode;

        /// <summary>
        /// Looked up through Config from scene_id on each access; nothing is cached on the
        /// instance.
        /// </summary>
        public ConfDungeonScene ConfScene { get { return Config.Get<ConfDungeonScene>(scene_id, true); } }

        /// <summary>
        /// The name field holds a locale key, and Locale.L turns it into display text on each get.
        /// </summary>
        public string Name { get { return Locale.L(name); } }
 
        /// <summary>
        /// 开始副本前的引导提示
        /// </summary>
        public ConfDungeonBeginTip BeginTips { get { return Config.Get<ConfDungeonBeginTip> (begin_tip_id, false); } }

        /// <summary>
        /// Builds one BattleAndDrop per battles entry, in array order. The same ref counter goes to
        /// every ConfBattle.GenerateBattleLocalDebug call in turn, so serials keep counting across
        /// battles and stay advanced for the caller. A null group, battle or result trips
        /// Global.Assert.
        /// </summary>
        public System.Collections.Generic.List<DataDungeon.BattleAndDrop> GenerateBattleAndDropsLocalDebug(ref long nextserial)
        {
            // Capacity equals the entry count because each entry adds exactly one item.
            var list = new System.Collections.Generic.List<DataDungeon.BattleAndDrop>(battles.Length);
            foreach (var battle in battles)
            {
                // First-clear drops apply only while this dungeon is still uncleared and the entry
                // opts in. For example, once the dungeon is cleared this is false whatever
                // first_clear_always_drop says.
                bool firstClear = !Bean<GameData>.Instance.net.dungeons.IsDungeonCleared(id) && battle.first_clear_always_drop;
                ConfBattle conf;
                // A nonzero battle_id wins over battle_group_id. Only when battle_id is 0 is a
                // battle drawn from the group, so repeated calls can pick different battles.
                if (battle.battle_id != 0)
                {
                    conf = Config.Get<ConfBattle>(battle.battle_id, true);
                }
                else
                {
                    var group = Config.Get<ConfBattleGroup>(battle.battle_group_id, true);
                    Global.Assert(group != null);
                    var selected = Rand.RandomSelectByWeight(group.battles, x => x.weight);
                    conf = Config.Get<ConfBattle>(selected.battle_id, true);
                }
                Global.Assert(conf != null);
                var data = conf.GenerateBattleLocalDebug(ref nextserial, firstClear);
                Global.Assert(data != null);
                list.Add(data);
            }
            return list;
        }

        /// <summary>
        /// Base exp, money and card exp are always copied from this dungeon. The first-clear item,
        /// card and cash fields are filled only when firstClear is true.
        /// </summary>
        public DataDungeon.Award GenerateAwardLocalDebug(bool firstClear)
        {
            var data = new DataDungeon.Award();
            if (firstClear)
            {
                #region 第一次通关额外几个奖励,根据卡片进行选择

                // When no entry matches, this is an all-zero AwardFirst, so every field copied
                // below is zero.
                var _firstClearAward = this.GetFirstClearAward();

                data.fullClearItemAwardId = _firstClearAward.award_first_clear_item_id;
                data.fullClearItemAwardCount = _firstClearAward.award_first_clear_item_count;
                // The post-increment takes the current shared card serial for the awarded card and
                // advances the counter. Each call with firstClear true uses up one serial, even
                // when the card id is 0.
                data.fullClearCardAwardSerial = Bean<GameData>.Instance.net.card.nextserial++;
                data.fullClearCardAwardId = _firstClearAward.award_first_clear_card_id;
                data.fullClearCardAwardLevel = _firstClearAward.award_first_clear_card_level;
                data.fullClearCashAward = _firstClearAward.award_first_clear_coin;

                #endregion
            }
            data.exp = award_exp;
            data.money = award_money;
            data.card_exp = award_card_exp;
            return data;
        }

        /// <summary>
        /// 首次通关奖励：取第一个不限卡片或与玩家初始卡片相符的配置，没有则返回空奖励
        /// </summary>
        public AwardFirst GetFirstClearAward()
        {
            // Entries are tried in array order and the first match wins, so an entry with
            // init_cardid 0 placed before card-specific ones hides them. For example, with entries
            // {init_cardid 5} then {init_cardid 0}, a player whose initial card is 5 gets the
            // first entry and a player with 7 gets the second.
            AwardFirst _awardFirst = this.award_firsts != null ? this.award_firsts.FirstOrDefault(clearaward => clearaward.init_cardid == 0 || clearaward.init_cardid == Bean<GameData>.Instance.net.role.init_cardId) : null;
            if (_awardFirst == null)
            {
                // Callers never get null: a null array or no match yields a fresh award whose
                // fields are all zero.
                _awardFirst = new AwardFirst();
            }
            return _awardFirst;
        }

        /// <summary>
        /// True only for the dungeon whose id equals dungeon_where_everything_begins in the dungeon
        /// constant table.
        /// </summary>
        public bool WhereEverythingBegins { get { return this.id == Config.dungeonconst.dungeon_where_everything_begins; } }

        [Min(0)]
        public int cost_item_count = 1;
        [RefID(dict = typeof(ConfItem), ignoreZero = true)]
        public int cost_item_id;
        [RefID(dict = typeof(ConfDungeonScene))]
        public int scene_id;

        [Min(0)]
        public int enter_level;

        /// <summary>
        /// 一般性的最大进入次数
        /// </summary>
        [Min(-1)]
        public int daily_enter_count;
        [Min(-1)]
        public int daily_fight_count;

        /// <summary>
        /// Starts empty, but GetFirstClearAward also copes with a null array here.
        /// </summary>
        public AwardFirst[] award_firsts = new AwardFirst[0];

        [Min(0)]
        public int sp_cost;
        [Min(0)]
        public int award_money;
        [Min(0)]
        public int award_exp;
        [Min(0)]
        public int award_card_exp;

        /// <summary>
        /// 金色类型多出来的金币
        /// </summary>
        [Min(0)]
        public int award_money_each_gold_type;

        /// <summary>
        /// 金色格子多出来的金币
        /// </summary>
        [Min(0)]
        public int award_money_each_gold_state;

        [RefID(dict = typeof(ConfBoard)), Optional]
        public int[] reset_board_ids;
        [RefID(dict = typeof(ConfBoard))]
        public int board_id;

        [Optional]
        public TargetRemoveCook target_remove_cook;
        [Optional]
        public TargetTotalDamage target_total_damage;

        [Music(IgnoreNullAndEmpty = true)]
        public string bgm;
        [Music(IgnoreNullAndEmpty = true)]
        public string boss_bgm;

        public bool disable_friend;
        public bool disable_skill;
        public bool disable_leader_skill;
        public bool disable_global_style_action;
        public bool disable_revive;
        public bool enable_skills_at_first_round;
        public bool enable_restart;

        public ScoreTarget score_target;

        [Min(1)]
        public int team_id;

        [RefID(dict = typeof(ConfBuff)), Optional]
        public int[] env_buffs;
        [RefID(dict = typeof(ConfDungeonStarRequirement), ignoreZero = true)]
        public int[] stars;

        public enum ScoreTarget {
            [Comment("更少的通关回合")]
            DUNGEON_SCORE_TARGET_LESS_ROUND,
            [Comment("消除厨子数")]
            DUNGEON_SCORE_TARGET_REMOVE_COOK,
            [Comment("总伤害")]
            DUNGEON_SCORE_TARGET_TOTAL_DAMAGE,
            DUNGEON_SCORE_TARGET_WIN,
            DUNGEON_SCORE_TARGET_NONE,
            DUNGEON_SCORE_TARGET_INCOME
        }
        /// <summary>
        /// Stored as its Int32 position, like the other nested enums here, so new members keep old
        /// data meaning the same only if they are appended.
        /// </summary>
        public enum Mode {
            [Comment("杀死敌人胜利")]
            DUNGEON_MODE_KILL,
            [Comment("生存模式，任一方死亡，总是胜利")]
            DUNGEON_MODE_SURVIVAL,
            [Comment("回满血胜利")]
            DUNGEON_MODE_FULLRECOVERY
        }
        [XmlType("target_remove_cook")]
        [System.Serializable]
        public class TargetRemoveCook {
            public float factor;
            public float power_over_cook;
        }
        [XmlType("target_total_damage")]
        [System.Serializable]
        public class TargetTotalDamage {
            public float factor;
            public float power_over_100damage;
        }
        [XmlType("award_first")]
        [System.Serializable]
        public class AwardFirst {
            [RefID(dict = typeof(ConfCard), ignoreZero = true)]
            public int init_cardid;
            [RefID(dict = typeof(ConfItem), ignoreZero = true)]
            public int award_first_clear_item_id;
            [Min(0)]
            public int award_first_clear_item_count;
            [RefID(dict = typeof(ConfCard), ignoreZero = true)]
            public int award_first_clear_card_id;
            [Min(1)]
            public int award_first_clear_card_level;
            [Min(0)]
            public int award_first_clear_coin;
        }

        [XmlType("battle")]
        [System.Serializable]
        public class BattleWithFirstClearDrop
        {
            [RefID(dict = typeof(ConfBattle), ignoreZero = true)]
            public int battle_id;
            [RefID(dict = typeof(ConfBattleGroup), ignoreZero = true), Optional]
            public int battle_group_id;
            public bool first_clear_always_drop;
        }
        /// <summary>
        /// Each entry yields exactly one generated battle in GenerateBattleAndDropsLocalDebug.
        /// </summary>
        public BattleWithFirstClearDrop[] battles = new BattleWithFirstClearDrop[0];

        [Optional, RefID(dict = typeof(ConfCardSuite))]
        public int[] recommend_card_suites = new int[0];


    } // ConfDungeon
}
