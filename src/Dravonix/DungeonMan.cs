/*
 * Decides whether dungeons can be entered and keeps the player's dungeon progress in step with the
 * server. DungeonStatusHelper reads star flags out of a DungeonStatus bitmask. DungeonMan combines
 * config rows, role data and daily counters in data.net to gate entry; CanStart runs its checks in
 * a fixed order and returns the first failing Result. The start, finish, leave, wipe-out and
 * revive requests go through NetworkMan, and their Recv* callbacks apply the server result to
 * GameData: they charge items and cash, add drops, bump counters and tasks, then call WriteData
 * and broadcast change events. OnInit must run before any method that touches data, net or
 * rankMan.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dravonix
{
	public static class DungeonStatusHelper
	{
		/// <summary>
		/// Star index 0 maps to the Cleared flag, 1 to Star2 and 2 to Star3, so clearing counts as
		/// the first star. Any other index, including negatives, gives false.
		/// </summary>
		public static bool HasStar(this DungeonStatus status, int i)
		{
			switch (i)
			{
				case 0:
				return (status & DungeonStatus.Cleared) > 0;

				case 1:
				return (status & DungeonStatus.Star2) > 0;

				case 2:
				return (status & DungeonStatus.Star3) > 0;

				default:
				return false;
			}
		}

		/// <summary>
		/// True only when every bit of AllStar is set; a status that has only some of those bits
		/// gives false.
		/// </summary>
		public static bool IsFullCleared(this DungeonStatus status)
		{
			return (status & DungeonStatus.AllStar) == DungeonStatus.AllStar;
		}

        /// <summary>
        /// Performs the same test as IsFullCleared, so the two can be used interchangeably.
        /// </summary>
        public static bool HasAllStar(this DungeonStatus status)
        {
            return (status & DungeonStatus.AllStar) == DungeonStatus.AllStar;
        }

        /// <summary>
        /// Tests the three flags as a union, so any single one of them is enough to return true.
        /// </summary>
        public static bool HasAnyStar(this DungeonStatus status)
        {
            return (status & (DungeonStatus.Cleared | DungeonStatus.Star2 | DungeonStatus.Star3)) > 0;
        }

        /// <summary>
        /// Counts each of the three flags once. For example, Cleared|Star3 gives 1 + 0 + 1 = 2.
        /// </summary>
        public static int CountStar(this DungeonStatus status)
        {
            return ((status & DungeonStatus.Cleared) != 0 ? 1 : 0) +
                ((status & DungeonStatus.Star2) != 0 ? 1 : 0) +
				((status & DungeonStatus.Star3) != 0 ? 1 : 0);
        }
	}

	/// <summary>
	/// Keeps no per-dungeon state of its own. Every status and counter it reads or changes lives in
	/// GameData (data.net, data.local, data.localfight).
	/// </summary>
	public class DungeonMan : Bean<DungeonMan>
	{
		// 这个 event 表示： Dungeon 相关数据发生变动。
		// 如果有界面需要依赖于Dungeon新旧状态数据运行，用这个事件监听来刷新；Dungeon状态变化立刻刷新，

		[LeakCheck]
		public Action OnDungeonStateChanged;

		[LeakCheck]
		public Action OnTopStatusButtonClick; // 任何时候关闭战斗界面的 TOP STATUS 的时候出发，用来刷新战斗页面 Upper 登动界面

		/// <summary>
		/// These three fields are assigned in OnInit and stay null until it has run.
		/// </summary>
		GameData data;
		NetworkMan net;
		RankMan rankMan;

		public DungeonMan () : base ()
		{
		}

		public override void OnInit ()
		{
			data = GameData.Instance;
			net = NetworkMan.Instance;
			rankMan = RankMan.Instance;
		}

		public bool IsAccessible(ConfDungeon dungeon)
		{
			// && binds tighter than ||, so this reads as (activity dungeon in block mode) || no
			// prerequisite (pre_dungeon_id 0) || prerequisite cleared. A null dungeon is never
			// accessible.
			return (dungeon != null && 
               (IsActivityDungeon(dungeon.id) && UserMan.Instance.IsInBlockMode || 
                dungeon.pre_dungeon_id == 0 || IsCleared (dungeon.pre_dungeon_id)));				
		}

		/// 活动关在活动未开始时不可见
		public bool IsActivityAccessible(ConfDungeon dungeon)
		{
			// dungeon must be non-null. A dungeon with no region, or a region with no activity
			// config, counts as available; only an activity that is not open blocks it, and block
			// mode lifts even that.
			MapRegion region = MapMan.Instance.GetRegionByDungeon (dungeon.id);
			bool activityAvailable = true;
			if (region != null) {
				ConfActivityDungeon actDungeon = MapMan.Instance.GetActivity (region.regionid);
				if (actDungeon != null && !UserMan.Instance.IsInBlockMode && !actDungeon.IsOpen ()) {
					activityAvailable = false;
				}
			}
			return activityAvailable;
		}

		public bool IsAccessible(int dungeonId)
		{
			// If the lookup yields null, the overload above reports the dungeon as not accessible.
			var dungeon = Config.Get<ConfDungeon>(dungeonId, true);
			return IsAccessible(dungeon);
		}

		public bool IsAchieveLevel(ConfDungeon dungeon)
		{
			// Block mode bypasses the level gate. Otherwise a role level equal to enter_level
			// passes: level 10 with enter_level 10 gives true.
			return UserMan.Instance.IsInBlockMode || !(data.net.role.level < dungeon.enter_level);
		}

		public bool IsAchieveLevel(int dungeonId)
		{
			var dungeon = Config.Get<ConfDungeon>(dungeonId, true);
			return IsAchieveLevel(dungeon);
		}

		/// <summary>
		/// This method and the next four delegate straight to data.net.dungeons and add no logic of
		/// their own.
		/// </summary>
		public bool IsCleared(int dungeonId)
		{
			return data.net.dungeons.IsDungeonCleared(dungeonId);
		}

		public bool IsFullCleared(int dungeonId)
		{
			return data.net.dungeons.IsDungeonFullCleared(dungeonId);
		}

		public bool IsNew (int dungeonId)
		{
			return data.net.dungeons.IsNewDungeon(dungeonId);
		}

		public bool HasGotStar(int dungeonId, int star)
		{
			return data.net.dungeons.HasGotStar(dungeonId, star);
		}

        public DungeonStatus GetDungeonStatus(int dungeonId)
        {
            return data.net.dungeons.GetDungeonStatus(dungeonId);
        }

		public int GetDungeonMaxFightCount(int dungeonid)
		{
			ConfDungeon dungeon = Config.Get<ConfDungeon>(dungeonid, true);
			if (dungeon != null) {
				// 负数代表无次数限制
				return dungeon.daily_fight_count;
			}
			// With no config row, -1 is returned, which callers treat as no daily limit.
			return -1;
		}

		public int GetDungeonMaxEnterCount(int dungeonid)
		{
			ConfDungeon dungeon = Config.Get<ConfDungeon>(dungeonid, true);
			if (dungeon != null) {
				// 负数代表无次数限制
				return dungeon.daily_enter_count;
			}
			return -1;
		}

		/// <summary>
		/// Reads the region's daily_enter_count. In CanStart, 0 closes the region, a negative value
		/// means no limit, and a positive value caps today's entries.
		/// </summary>
		public int GetRegionMaxFightCount(int regionid)
		{
			ConfRegion region = Config.Get<ConfRegion>(regionid, true);
			if (region != null) {
				return region.daily_enter_count;
			}
			return -1;
		}

		public bool IsModuleOpened(ModuleName module)
		{
			// The module's enum value is used as the ConfAccess id. With no access row the module
			// is open; otherwise it opens once access.dungeon_id is cleared, or in block mode.
			ConfAccess access = Config.Get<ConfAccess> ((int)module, false);

			return UserMan.Instance.IsInBlockMode || access == null || IsCleared (access.dungeon_id);
		}

		public bool IsSpEnough (ConfDungeon dungeon)
		{
			// Needs a role. The cost is the final cost, which is 0 for dungeons whose awards the
			// top list ignores, so those always pass while a role exists.
			return (dungeon != null && data.hasRole && CalculateFinalSpCost (dungeon) <= data.net.role.sp);
		}

		public bool IsActivityDungeon (int dungeonId)
		{
			// A dungeon counts as an activity dungeon only when its region has an activity config.
			var region = MapMan.Instance.GetRegionByDungeon (dungeonId);
			if (region == null) {
				return false;
			}
			return MapMan.Instance.GetActivity (region.regionid) != null;
		}

		public Result CanStart (ConfDungeon dungeon)
		{
			// The checks run from cheapest to most specific. The first failure decides the Result,
			// so reordering them changes which error a player sees.
			if (dungeon == null) {
				return Result.DungeonNotExist;
			}
			if (!IsAccessible (dungeon)) {
				return Result.DungeonNotAccessible;
			}
			// The item check only applies when cost_item_id is positive.
			if (dungeon.cost_item_id > 0 && data.net.items.Count (dungeon.cost_item_id) < dungeon.cost_item_count) {
				return Result.DungeonMissItem;
			}
			if (!IsAchieveLevel (dungeon)) {
				return Result.DungeonNeedHigherLevel;
			}
			MapRegion region = MapMan.Instance.GetRegionByDungeon (dungeon.id);
			if (region == null) {
				return Result.RegionNotExist;
			}
			ConfRegion confRegion = region.Conf;
			if (confRegion == null) {
				return Result.RegionNotExist;
			}
			int regionMaxFightCount = GetRegionMaxFightCount (confRegion.id);
			// A limit of 0 closes the region outright. A positive limit is reached once today's
			// region entries equal it: with limit 3 and 3 entries the result is
			// RegionMaxFightCount. A negative limit skips this check.
			if (regionMaxFightCount == 0) {
				return Result.RegionNotAllowIn;
			}
			else if (regionMaxFightCount > 0 && regionMaxFightCount <= GetRegionTodayEnterCount (confRegion.id)) {
				return Result.RegionMaxFightCount;
			}

			int maxFightCount = GetDungeonMaxFightCount (dungeon.id);
			// 购买次数可以重新开启
			int buyCount = GetDungeonTodayCashCount (dungeon.id);

			// Paid entries are added to today's entry count. With daily_fight_count 5, 3 entries
			// and 2 bought, 5 <= 5 fails; a negative limit skips the check.
			if (maxFightCount >= 0 && maxFightCount <= GetDungeonTodayEnterCount (dungeon.id) + buyCount) {
				return Result.DungeonMaxFightCount;
			}
			// The cash cost stays 0 until today's free entries are used up; see
			// GetDungeonEnterCostCash.
			if (data.net.role.cash < GetDungeonEnterCostCash (dungeon.id)) {
				return Result.NotEnoughCash;
			}
			if (!IsSpEnough (dungeon)) {
				return Result.NotEnoughSp;
			}
			// A full card store is checked last, after every cost check has passed.
			if (CardMan.Instance.IsFull ()) {
				return Result.CardIsFull;
			}
			return Result.Success;
		}

		/// <summary>
		/// Applies only the region-level subset of the dungeon overload's checks.
		/// </summary>
		public Result CanStart (MapRegion region)
		{
			if (region == null) {
				return Result.RegionNotExist;
			}
			ConfRegion confRegion = region.Conf;
			if (confRegion == null) {
				return Result.RegionNotExist;
			}
			int regionMaxFightCount = GetRegionMaxFightCount (confRegion.id);
			if (regionMaxFightCount == 0) {
				return Result.RegionNotAllowIn;
			}
			else if (regionMaxFightCount > 0 && regionMaxFightCount <= GetRegionTodayEnterCount (confRegion.id)) {
				return Result.RegionMaxFightCount;
			}
			return Result.Success;
		}

		/// <summary>
		/// Builds a dungeon run locally, without a server round trip. nextserial is passed by ref
		/// so the battle generator can advance the caller's serial counter.
		/// </summary>
		public DataDungeon GenerateDungeonLocalDebug (DungeonCreateParam createParam, ref long nextserial)
		{
			Global.Assert (createParam != null);

			ConfDungeon confDungeon = createParam.Dungeon;

			Global.Assert (confDungeon != null);

			List<DataDungeon.BattleAndDrop> battleAndDrops = confDungeon.GenerateBattleAndDropsLocalDebug (ref nextserial);

			Global.Assert (battleAndDrops != null);

			// The id comes from createParam.dungeon, while the battles and award come from the
			// config row createParam.Dungeon.
			return new DataDungeon () {
				dungeonId = createParam.dungeon.dungeonid,
				battleAndDrops = battleAndDrops,
				award = AwardOnClearLocalDebug (createParam)
			};
		}

		public void BroadCastChangeEvents ()
		{
			// Subscribers run synchronously inside this call, so they see the state as it was just
			// written.
			if (OnDungeonStateChanged != null) {
				OnDungeonStateChanged ();
			}
		}

		/// <summary>
		/// 通知关闭战斗页面按钮
		/// </summary>
		public void NotifyTopStatusButtonClick()
		{
			if(null != OnTopStatusButtonClick)
			{
				OnTopStatusButtonClick();
			}
		}

		// 战前静态视频
		public ConfFightFaceToFaceAnim GetFightFaceToFaceAnim (FightFaceToFaceTrigger trigger, int dungeonId)
		{
			// Returns the first matching entry in config order. An entry marked show_once is
			// skipped once the dungeon is cleared, letting a later entry match; null means no
			// animation.
			foreach (ConfFightFaceToFaceAnim confAnim in Config.fightfacetofaceanims) {
				if (confAnim.trigger == trigger && confAnim.dungeon_id == dungeonId) {
					if (!confAnim.show_once || !IsCleared (dungeonId)) {
						return confAnim;
					}
				}
			}
			return null;
		}

		public FirstClearAward FormatFirstClearAward (ConfDungeon confDungeon)
		{
			FirstClearAward award = new FirstClearAward ();
			award.FormatByDungeon (confDungeon);
			return award;
		}

        public int CountOfNewActivityDungeon()
        {
            int count = 0;
            // Adds up the counts for the region sets returned for arguments 1, 2 and 3.
            var activeRegions = MapMan.Instance.GetActiveActivityRegions(1);
            count += CountOfNewActivityDungeon(activeRegions);
            activeRegions = MapMan.Instance.GetActiveActivityRegions(2);
            count += CountOfNewActivityDungeon(activeRegions);
            activeRegions = MapMan.Instance.GetActiveActivityRegions(3);
            count += CountOfNewActivityDungeon(activeRegions);
            return count;
        }

        public int CountOfNewActivityDungeon(IEnumerable<MapRegion> regions)
        {
            int count = 0;
            // A dungeon counts when it is new, accessible, meets the level gate and its details
            // page has not been visited; regions that are not activities are skipped.
            foreach (MapRegion region in regions) {
                if (region.IsActivity) {
                    foreach (int id in region.Conf.dungeon_ids) {
                        if (IsNew(id) && IsAccessible(id) && IsAchieveLevel(id) 
                            && !data.local.newState.IsDungeonDetailsVisited(id)) {
                            count++;
                        }
                    }
                }
            }                       
            return count;
        }

		// 新标记是否已经阅读
        public void SetActivityDungeonDetailsVisited(int dungeonId)
        {
            // Only activity dungeons are marked, and the mark is saved at once through WriteData.
            if (IsActivityDungeon(dungeonId)) {
            	data.local.newState.SetDungeonDetailsVisited (dungeonId);
            	UserMan.Instance.WriteData ();
            }
        }

        /// <summary>
        /// cards and items must be non-null. Entries are appended, existing entries are kept, and
        /// ids already present are not added again.
        /// </summary>
        public void CollectDungeonPossibleGainAward(ConfDungeon confDungeon,
            ref List<int> cards, ref List<int> items)
        {
            List<int> monsterIds = new List<int>();
            // A positive battle_id names a single battle; otherwise the entry's battle_group_id is
            // expanded.
            foreach (ConfDungeon.BattleWithFirstClearDrop battleWithDrop in confDungeon.battles) {
                if (battleWithDrop.battle_id > 0) {
                    CollectBattleRelatedMonsters(battleWithDrop.battle_id, ref monsterIds);
                } else {
                    CollectBattleGroupRelatedMonsters(battleWithDrop.battle_group_id, ref monsterIds);
                }
            }
            // monsterIds can hold duplicates when monsters repeat across battles; de-duplication
            // happens only when awards are added.
            CollectMonstersRelatedAwards(monsterIds, ref cards, ref items);
        }

        private void CollectBattleGroupRelatedMonsters(int battleGroupId, ref List<int> monsterList)
        {
            ConfBattleGroup battleGroup = Config.Get<ConfBattleGroup>(battleGroupId, true);
            if (battleGroup != null) {
                foreach (ConfBattleGroup.WeightedBattle weightedBattle in battleGroup.battles) {
                    // Battles with zero or negative weight can never be picked, so they are left
                    // out.
                    if (weightedBattle.weight > 0) {
                        CollectBattleRelatedMonsters(weightedBattle.battle_id, ref monsterList);
                    }
                }
            }
        }

        private void CollectBattleRelatedMonsters(int battleId, ref List<int> monsterList)
        {
            ConfBattle battle = Config.Get<ConfBattle>(battleId, true);
            // Battles with a drop_chance of 0.001 or less are treated as dropping nothing. All
            // fixed monsters are included, but random ones only when their weight is positive.
            if (battle != null && battle.drop_chance > 0.001) {
                foreach (int monsterId in battle.fix_monster_ids) {
                    monsterList.Add(monsterId);
                }
                foreach (ConfBattle.RandMonster randMonster in battle.rand_monster_ids) {
                    if (randMonster.weight > 0) {
                        monsterList.Add(randMonster.id);
                    }
                }
            }
        }

        private void CollectMonstersRelatedAwards(List<int> monsters, 
            ref List<int> cards, ref List<int> items)
        {
            foreach (int monsterId in monsters) {
                ConfMonster confMonster = Config.Get<ConfMonster>(monsterId, true);
                // A monster needs a positive drop weight and a drop table id to contribute
                // anything.
                if (confMonster != null && confMonster.drop_weight > 0 && confMonster.drop_table_id > 0) {
                    ConfDropTable dropTable = Config.Get<ConfDropTable>(confMonster.drop_table_id, true);
                    if (dropTable != null) {
                        foreach (ConfDropTable.Cell cell in dropTable.cells) {
                            // Because of the else-if, a cell that has both a card and an item
                            // contributes only its card. Items also need a positive count.
                            if (cell.card_id > 0) {
                                if (!cards.Contains(cell.card_id)) {
                                    cards.Add(cell.card_id);
                                }
                            } else if (cell.item_id > 0 && cell.item_count > 0 && !items.Contains(cell.item_id)) {
                                items.Add(cell.item_id);
                            }
                        }
                    }
                }
            }
        }

        public int GetScrollBarPosOfLongDungeonListDataChanged(MapRegion region,
            float linesOnePageShow, int maxScrollValue)
        {
            // Returns 0 for a null region, a non-positive maxScrollValue, 7 or fewer dungeons, or
            // when at most one dungeon is cleared from the start of the list.
            if (region == null || maxScrollValue <= 0) {
                return 0;
            }
            int total = region.Conf.dungeon_ids.Count;
            if (total <= 7) {
                return 0;
            }
            int lastClearAt = 0;
            // Counts only the unbroken run of cleared dungeons from the top of the list; the first
            // uncleared one ends the count.
            foreach (int id in region.Conf.dungeon_ids) {
                if (IsCleared(id)) {
                    lastClearAt++;
                } else {
                    break;
                }
            }
            if (lastClearAt <= 1) {
                return 0;
            }
            // Once the run reaches total - 4, the list is scrolled fully to the end.
            if (lastClearAt >= total - 4) {
                return maxScrollValue;
            }
            float lines = MathUtil.Clamp(linesOnePageShow, 5.0f, 7.0f);
            // Example: total 20, 10 cleared, 6 lines per page (clamped to 5..7), max 100. That
            // gives (10 - 1) / (20 - 6) = 0.643, which truncates to 64.
            float percent = ((float) lastClearAt - 1.0f) / ((float) total - lines);
            return ((int) (percent * maxScrollValue));
        }

        public void ApplyRoleSp(int incomeSp, long incomeLastSpUpdate)
        {
            // Overwrites the values with the server's figures rather than adding to them.
            data.net.role.sp = incomeSp;
            data.net.role.last_sp_update = incomeLastSpUpdate;
        }

		public int GetDungeonEnterCostCash (int dungeonid)
		{
			ConfDungeon dungeon = Config.Get<ConfDungeon> (dungeonid, true);
			// Entry is free until today's entry count reaches a non-negative daily_enter_count.
			// After that the price is looked up by the next purchase number: with limit 2, 2
			// entries and 0 bought, GetCashByCount(1).
			if (dungeon != null && dungeon.daily_enter_count >= 0 
				&& GetDungeonTodayEnterCount (dungeonid) >= dungeon.daily_enter_count) {
				return Config.dungeonconst.GetCashByCount (GetDungeonTodayCashCount (dungeonid) + 1);
			}
			return 0;
		}

		/// <summary>
		/// Must run before this run's entry is counted, because the cash price is read from the
		/// current counters.
		/// </summary>
		public void CostDungeonEnterItemAndCash (DataDungeon dungeon)
		{
			ConfDungeon confDungeon = dungeon.ConfDungeon;
			if (confDungeon != null) {
				if (confDungeon.cost_item_id > 0) {
					data.net.items.RemoveItems (confDungeon.cost_item_id, confDungeon.cost_item_count);
					// After the removal, the remaining count is passed to LimitNewCountTo for this
					// item's local new-state.
					data.local.newState.LimitNewCountTo (confDungeon.cost_item_id, data.net.items.Count (confDungeon.cost_item_id));
				}
				int costCash = GetDungeonEnterCostCash (dungeon.dungeonId);
				// A paid entry raises the cash count and lowers the entry count. The later entry
				// increment then brings the entry count back to the limit, so every further entry
				// is paid too, at the next price.
				if (costCash > 0) {
					RoleMan.Instance.AddCash (-costCash);
					AddDungeonTodayCashCount(dungeon.dungeonId);
					DecDungeonTodayEnterCount(dungeon.dungeonId);
				}
			}
		}

		/// 根据Score Target 记录的值来判断排名
		public long CalcFightScore (ConfDungeon dungeon, DataFightStatistics statistics)
		{
			// The score is the raw statistic for the dungeon's target; any other target scores 0.
			// dungeon must be non-null.
			switch (dungeon.score_target) {
			case ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_LESS_ROUND:
				return statistics.rounds;
			case ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_REMOVE_COOK:
				return statistics.cookRemoved;
			case ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_TOTAL_DAMAGE:
				return statistics.totalDamage;
			}
			return 0;
		}

        public int CalcAwardMoneyByTargetScore(ConfDungeon dungeon, DataFightStatistics statistics)
        {
            // LESS_ROUND pays no money, and a missing target config pays 0. Damage is scaled by
            // integer division first: 25099 damage becomes 250.
            switch (dungeon.score_target) {
                case ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_LESS_ROUND:
                    return 0;
                case ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_REMOVE_COOK:
                    return dungeon.target_remove_cook == null ? 0 :
                        CalcAwardMoneyOfEndlessMode(statistics.cookRemoved, dungeon.target_remove_cook.factor,
                            dungeon.target_remove_cook.power_over_cook);
                case ConfDungeon.ScoreTarget.DUNGEON_SCORE_TARGET_TOTAL_DAMAGE:
                    return dungeon.target_total_damage == null ? 0 :
                        CalcAwardMoneyOfEndlessMode(statistics.totalDamage / 100, dungeon.target_total_damage.factor, 
                            dungeon.target_total_damage.power_over_100damage);
            }
            return 0;
        }

        private int CalcAwardMoneyOfEndlessMode(long value, float factor, float power)
        {
            // Example: value 250, power 0.5, factor 2 gives sqrt(250) * 2 = 31.6, and the int cast
            // truncates it to 31.
            return (int) (Math.Pow(value, power) * factor);
        }

		public WaitResult<CommitResult> CommitStartDungeon (MapDungeon dungeon, long partnerid, DataRoleTeam team, 
			Action<Result, DataDungeon> onResult)
		{
			// The task is built before the assert, so onResult must be non-null before this method
			// is called.
			var t = new TaskDungeonStart (new DungeonCreateParam (dungeon, FriendMan.Instance.GetRecommandPartner(partnerid), team));
			Global.Assert (onResult != null);
			return net.CommitAfterLocalChangeAndSync<TaskDungeonStart.Result> (t, delegate (TaskDungeonStart.Result re) {
				// Local state is applied before onResult runs, so the callback sees the updated
				// data. Any failure reports Failed with a null dungeon.
				RecvTaskStartDungeon (re);
				onResult (Result.Success, re.dungeon);
			}, delegate(CommitResult result, TaskDungeonStart.Result re) {
				onResult (Result.Failed, null);
			});
		}

        public WaitResult<CommitResult> CommitFinishDungeon(int dungeonid, int fightid, bool win, bool isDebug,
            DataFightLog log, DataFightResult fightresult, Action<TaskDungeonFinish.Result> onResult)
		{
			var t = new TaskDungeonFinish (dungeonid, fightid, win, isDebug, log, fightresult);
			return net.CommitWithLocalChangeAndSync<TaskDungeonFinish.Result> (t, delegate (TaskDungeonFinish.Result re) {
				// onResult is optional. It runs before RecvFinishDungeon, so it sees the fight
				// state before awards are added and before localfight is cleared.
				if (onResult != null) {
					onResult (re);
				}
				RecvFinishDungeon (re);
			}, null);
		}

		public WaitResult<CommitResult> CommitDebugFightValidate (DataFightReplay replay)
		{
			var t = new TaskDebugFightValidate (replay);
			// Only logs the validation outcome; no game state changes.
			return net.CommitWithLocalChangeAndSync<TaskDebugFightValidate.Result> (t, delegate (TaskDebugFightValidate.Result re) {
				if (re.validationSuccess) {
					LogMan.Log ("Remote validation {0} Successed", replay.dungeon.fightId);
				} else {
					LogMan.Warning ("Remote validation {0} failed. result: {1}, error: {2}", replay.dungeon.fightId,
						re.validationFlags, re.validationMessage);
				} 
			}, null);
		}

		public WaitResult<CommitResult> CommitLeaveDungeon (int dungeonid)
		{
			var t = new TaskDungeonLeave (dungeonid);
			return net.CommitWithLocalChangeAndSync<TaskDungeonLeave.Result> (t, RecvLeaveDungeonSuccess, null);
		}

        public WaitResult<CommitResult> CommitBuyRevive()
        {
            TaskBuyRevive buyRevive = new TaskBuyRevive();
            // Uses plain Commit rather than the local-change variants used by the other requests.
            return net.Commit<TaskBuyRevive.Result>(buyRevive, this.RecvBuyRevive, null);
        }

        public WaitResult<CommitResult> CommitDungeonWipeOut(int dungeonId, int regionId, Action<DataDungeon> onFinish)
        {
            TaskDungeonWipeOut task = new TaskDungeonWipeOut(dungeonId, regionId);
            // onFinish is not null-checked, so callers must pass one. It runs after the wipe-out
            // has been applied.
            return net.CommitWithLocalChangeAndSync<TaskDungeonWipeOut.Result>(task, delegate(TaskDungeonWipeOut.Result result) {
                RecvDungeonWipeOut(result);
                onFinish(result.dungeon);
            }, null);
        }

		private void RecvDungeonWipeOut(TaskDungeonWipeOut.Result result)
		{
			// Requires a role.
			Global.Assert(this.data.HasRole, "GameData.HasRole");
			
			int dungeonId = result.dungeon.dungeonId;

			// Charging comes first because the cash price depends on the entry count, which is
			// raised a few lines further down.
			this.CostDungeonEnterItemAndCash(result.dungeon);
			
			foreach (DataDungeon.BattleAndDrop battleAndDropDrop in result.dungeon.battleAndDrops)
			{
				if (battleAndDropDrop.drop != null)
				{
					// A card drop takes precedence; an item drop needs a positive id and count.
					if (battleAndDropDrop.drop.cardId > 0)
					{
						DataCard card = new DataCard(battleAndDropDrop.drop.serial, battleAndDropDrop.drop.cardId, battleAndDropDrop.drop.cardLevel, 0, 0, 0, 0, 0, 0);
						CardMan.Instance.AddCardAsNew(card);
					}
					else if (battleAndDropDrop.drop.itemId > 0 && battleAndDropDrop.drop.itemCount > 0)
					{
						ItemMan.Instance.AddItemAsNew(battleAndDropDrop.drop.itemId, battleAndDropDrop.drop.itemCount);
					}
				}
			}

			this.SetDungeonVisited(dungeonId);
			this.AddDungeonTodayEnterCount(dungeonId);
			this.AddRegionTodayEnterCountBuyDungeon(dungeonId);
			
			TaskMan.Instance.RefreshOrUpdateTaskFinishValue(TaskFinishType.TASK_FINISH_DUNGEON_NUM, dungeonId, 1);
			
			MapRegion mapRegion = MapMan.Instance.GetRegionByDungeon(dungeonId);
			if (mapRegion != null)
			{
				TaskMan.Instance.RefreshOrUpdateTaskFinishValue(TaskFinishType.TASK_FINISH_REGION_NUM, mapRegion.regionid, 1);
			}
			
			// Passes award.card_exp * 5 in the argument that the finish path fills with
			// extraMoney, and false for the first-clear flag.
			RoleMan.Instance.AddDungeonAward(result.dungeon.award, result.dungeon.award.card_exp * 5, false);
			this.ApplyRoleSp(result.sp_now, result.last_sp_update);
			
			CardMan.Instance.SetMonsterCardAsSeen(result.dungeon);
			
			// Clears the server and local fight markers, the same way finish and leave do.
			this.data.net.server_in_fight_dungeon_id = 0;
			this.data.localfight.Clear();
			UserMan.Instance.WriteData();
			ItemMan.Instance.BroadCastChangeEvent();
			CardMan.Instance.BroadCastChangeEvent();
			RoleMan.Instance.BroadCastChangeEvent();
			ActivityMan.Instance.NotifyActivityDataChange();
			this.BroadCastChangeEvents ();
		}

		void RecvTaskStartDungeon (TaskDungeonStart.Result result)
		{
			// The entry count is not raised here; that happens in RecvFinishDungeon, and only on a
			// win.
			SetDungeonVisited (result.dungeon.dungeonId);
            this.data.localfight.ApplyStartDungeon(result.dungeon, result.friend);
            this.ApplyRoleSp(result.sp_now, result.last_sp_update);
            // This runs after the server SP has been applied, and it charges items and cash using
            // the counters as they stand before this run is counted.
            CostDungeonEnterItemAndCash (result.dungeon);
			CardMan.Instance.SetMonsterCardAsSeen (result.dungeon);
			FriendMan.Instance.ClearFightRecommand ();
            this.data.net.team.SetTeam(result.team);
            UserMan.Instance.WriteData ();
			BroadCastChangeEvents ();
		}

		void RecvFinishDungeon (TaskDungeonFinish.Result result)
		{
			// Requires a role and an active local fight with a dungeon.
			Global.Assert (this.data.HasRole && this.data.localfight.IsInFight ());
			Global.Assert (this.data.localfight.dungeon != null);
			
			DataDungeon dungeon = this.data.localfight.dungeon;
			// The replay must be taken before localfight is cleared further down.
			SaveAsLastReplay (this.data.localfight.SaveReplay());
			if (result.win) {
				// Daily dungeon and region entries are counted only on a win, so a loss uses up no
				// entry.
				this.AddDungeonTodayEnterCount(dungeon.dungeonId);
				this.AddRegionTodayEnterCountBuyDungeon(dungeon.dungeonId);
                var ignoredByTopList = this.rankMan.IsDungeonAwardsIgnoredByTopList(dungeon.dungeonId);
                if (!ignoredByTopList) {
                    foreach (DataDungeon.BattleAndDrop battleAndDropDrop in dungeon.battleAndDrops) {
                        if (battleAndDropDrop.drop != null) {
                            if (battleAndDropDrop.drop.cardId > 0) {
                                DataCard card = new DataCard(battleAndDropDrop.drop.serial, battleAndDropDrop.drop.cardId, battleAndDropDrop.drop.cardLevel, 0, 0, 0, 0, 0, 0);
                                CardMan.Instance.AddCardAsNew(card);
                            } else if (battleAndDropDrop.drop.itemId > 0 && battleAndDropDrop.drop.itemCount > 0) {
                                ItemMan.Instance.AddItemAsNew(battleAndDropDrop.drop.itemId, battleAndDropDrop.drop.itemCount);
                            }
                        }
                    }
                }
                // For dungeons that the top list ignores, drops are skipped and the award fields
                // are zeroed; AddDungeonAward then receives all zeros.
                if (ignoredByTopList) {
                    dungeon.award.card_exp = 0;
                    dungeon.award.money = 0;
                    dungeon.award.exp = 0;
                    dungeon.award.friendpoint = 0;
                    result.extraMoney = 0;
                }

				TaskMan.Instance.RefreshOrUpdateTaskFinishValue(TaskFinishType.TASK_FINISH_DUNGEON_NUM, dungeon.dungeonId, 1);
				
				MapRegion mapRegion = MapMan.Instance.GetRegionByDungeon(dungeon.dungeonId);
				if (mapRegion != null)
				{
					TaskMan.Instance.RefreshOrUpdateTaskFinishValue(TaskFinishType.TASK_FINISH_REGION_NUM, mapRegion.regionid, 1);
					
					ConfActivityDungeon activityDungeon = MapMan.Instance.GetActivity(mapRegion.regionid);
					if (activityDungeon != null)
					{
						TaskMan.Instance.RefreshOrUpdateTaskFinishValue(TaskFinishType.TASK_FINISH_ACTIVITY_NUM, activityDungeon.activity_map_id, 1);
					}
				}
                
				RoleMan.Instance.AddDungeonAward(dungeon.award, result.extraMoney, result.canGetFirstClearAward);
                // Uses card_exp after any zeroing above, so ignored dungeons give no team
                // experience.
                TeamMan.Instance.AddTeamCardExp(dungeon.ConfDungeon.team_id, dungeon.award.card_exp);

				// The server's status is stored before the chapter-award refreshes, which run
				// after it.
				SetDungeonStatus(dungeon.dungeonId, result.status);
				this.data.net.chapterawards.RefreshWhenDungeonPass();
				this.data.net.chapterawards.RefreshNumOfAwardsNew();
			}
			else {
				// On a loss part or all of the SP is refunded; see CalcSpFailRefond.
				RoleMan.Instance.AddDungeonSpOnFail(CalcSpFailRefond(dungeon.dungeonId));
			}

            this.data.net.server_in_fight_dungeon_id = 0;
            this.data.localfight.Clear();

			// The ranking is updated after both wins and losses.
			this.data.net.ranking.OnDungeonOver(new DataRankingItem(result.rank));

            UserMan.Instance.WriteData ();
			ItemMan.Instance.BroadCastChangeEvent ();
			CardMan.Instance.BroadCastChangeEvent ();
			RoleMan.Instance.BroadCastChangeEvent ();
			ActivityMan.Instance.NotifyActivityDataChange();
			BroadCastChangeEvents ();
		}

		void SaveAsLastReplay (DataFightReplay replay)
		{
			// A null replay is skipped.
			if (replay != null) {
				ReplayFileSystem.SaveAsLastReplay (replay);
			}
		}

		void RecvLeaveDungeonSuccess (TaskDungeonLeave.Result result)
		{
            // The SP refund depends on result.success, but the fight state is cleared either way.
            if (result.success) {
                RoleMan.Instance.AddDungeonSpOnFail(this.CalcSpFailRefond(result.dungeonid));
            }
            this.data.net.server_in_fight_dungeon_id = 0;
            this.data.localfight.Clear();

            UserMan.Instance.WriteData ();
			BroadCastChangeEvents ();
		}

        private void RecvBuyRevive(TaskBuyRevive.Result result)
        {
            Global.Assert(result != null);
            // The revive cost is deducted locally. Unexpected cost types reach Global.Fail, and
            // only WriteData follows; no change event is broadcast.
            switch (result.costType) {
                case TaskBuyRevive.TaskBuyReviveCost.COIN:
                    Global.Assert(this.data.net.role.cash >= result.costCount);
                    this.data.net.role.cash -= result.costCount;
                    break;
                case TaskBuyRevive.TaskBuyReviveCost.ITEM:
                    Global.Assert(this.data.net.items.Count(result.costItemId) >= result.costCount);
                    this.data.net.items.RemoveItems(result.costItemId, result.costCount);
                    break;
                default:
                    Global.Fail("Unexpected cost type: " + result.costType);
                    break;
            }
            UserMan.Instance.WriteData();
        }

		public int CalculateFinalSpCost (ConfDungeon dungeon)
		{
			Global.Assert (dungeon != null);
            // Dungeons whose awards the top list ignores cost no SP.
            var ignoredByTopList = this.rankMan.IsDungeonAwardsIgnoredByTopList(dungeon.id);
            return ignoredByTopList ? 0 : dungeon.sp_cost;
		}

		private DataDungeon.Award AwardOnClearLocalDebug (DungeonCreateParam createParam)
		{
			// A clear counts as first until the dungeon is full-cleared. The method returns null
			// if the config row is missing.
			bool isFirstClear = !this.data.net.dungeons.IsDungeonFullCleared(createParam.dungeon.dungeonid);
			ConfDungeon confDungeon = createParam.Dungeon;
			return (confDungeon == null) ? null : confDungeon.GenerateAwardLocalDebug (isFirstClear);
		}

		private void SetDungeonStatus (int dungeonid, DungeonStatus status)
		{
			data.net.dungeons.SetDungeonStatus(dungeonid, status);
		}

		private void SetDungeonClear (int dungeonid)
		{
			data.net.dungeons.SetDungeonCleared(dungeonid);
		}

		private void SetDungeonVisited (int dungeonid)
		{
			data.net.dungeons.SetDungeonVisited(dungeonid);
		}

		/// <summary>
		/// Dec is used by CostDungeonEnterItemAndCash to offset entries that were paid for.
		/// </summary>
		public void AddDungeonTodayEnterCount (int dungeonid)
		{
			data.net.dungeons.AddDungeonTodayEnterCount(dungeonid);
		}

		public void DecDungeonTodayEnterCount (int dungeonid)
		{
			data.net.dungeons.DecDungeonTodayEnterCount(dungeonid);
		}

		public void AddDungeonTodayCashCount (int dungeonid)
		{
			data.net.dungeons.AddDungeonTodayCashCount(dungeonid);
		}

		public int GetDungeonTodayEnterCount (int dungeonid)
		{
			return data.net.dungeons.GetDungeonTodayEnterCount(dungeonid);
		}

		public int GetDungeonTodayCashCount (int dungeonid)
		{
			return data.net.dungeons.GetDungeonTodayCashCount(dungeonid);
		}

		public int GetRegionTodayEnterCount (int regionid)
		{
			return data.net.regions.GetRegionTodayEnterCount(regionid);
		}

		public void AddRegionTodayEnterCount (int regionid)
		{
			data.net.regions.AddRegionTodayEnterCount(regionid);
		}
		/// <summary>
		/// Resolves the dungeon's region; if the region or its config is missing, it does nothing.
		/// </summary>
		public void AddRegionTodayEnterCountBuyDungeon (int dungeonid)
		{
			MapRegion region = MapMan.Instance.GetRegionByDungeon(dungeonid);
			if (region != null) {
				ConfRegion confRegion = region.Conf;
				if (confRegion != null)
				{
					AddRegionTodayEnterCount (confRegion.id);
				}
			}
		}

        private int CalcSpFailRefond(int dungeonId)
        {
            ConfDungeon dungeon = Config.Get<ConfDungeon>(dungeonId, true);
            Global.Assert(dungeon != null);
            // Requires the config row. A role flagged for full refunds gets back the whole final
            // cost; otherwise a percentage of it.
            if (this.data.HasRole && this.data.net.role.IsFullRefondSpOnDungeonFail) {
                return CalculateFinalSpCost(dungeon);
            }
            return CalcSpPartialRefond(CalculateFinalSpCost(dungeon));
        }

        private static int CalcSpPartialRefond(int sp)
        {
            // The multiplication happens before the division, and the result truncates: with 15 SP
            // at 50 percent, 750 / 100 gives 7.
            return sp * Config.roleconst.partial_refond_sp_percentage / 100;
        }

		/// <summary>
		/// A public form of SetDungeonStatus that neither saves nor broadcasts.
		/// </summary>
		public void DebugSetDungeonStatus (int dungeonId, DungeonStatus status)
		{
			data.net.dungeons.SetDungeonStatus (dungeonId, status);
		}

        public DataFightTeam GetDungeonReplacedTeam(int dungeonid, DataRoleTeam localTeam, DataCard partner)
        {
            // With no config row, or a team_member_replace of 0, the team is returned unchanged.
            var ret = DataFightTeam.CreateFromRoleTeam(localTeam, partner);
            var dungeon = Config.Get<ConfDungeon>(dungeonid, true);
            if (dungeon != null && dungeon.team_member_replace != 0) {
                ret.ReplaceMember(Config.Get<ConfTeamMemberReplace>(dungeon.team_member_replace, true));
            }
            return ret;
        }
	}
}
