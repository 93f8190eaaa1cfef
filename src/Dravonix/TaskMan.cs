/*
 * Works out which configured tasks the player may accept and keeps accepted tasks' progress and
 * award state current. It also sends accept and finish requests to the server. Update counts calls
 * and periodically runs RefreshTasks. RefreshTasks collects acceptable task ids, refreshes
 * progress of going tasks and commits an accept request. The taskAcceptGoing flag blocks further
 * refreshes until the accept or reject callback clears it. After a successful accept or finish,
 * the callback refreshes again, so tasks unlocked by that reply are picked up in a chain, and
 * listeners learn of changes through OnTaskDataChanged.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
    public class TaskMan : Bean<TaskMan>
    {
        /// <summary>
        /// Must run before any other member, since every method dereferences these cached
        /// singletons; clearing taskAcceptGoing here lets the first refresh proceed.
        /// </summary>
        public override void OnInit()
        {
            taskAcceptGoing = false;
            this.data = Bean<GameData>.Instance;
            this.net = Bean<NetworkMan>.Instance;
            this.dungeonMan = Bean<DungeonMan>.Instance;
            this.timeMan = Bean<TimeMan>.Instance;
            this.cardMan = Bean<CardMan>.Instance;
            this.roleMan = Bean<RoleMan>.Instance;
        }

        public void NotifyTaskDataChange()
        {
            if (OnTaskDataChanged != null)
            {
                OnTaskDataChanged();
            }
        }

        public int NumOfAwardNew()
        {
            return this.data.net.task.NumOfAwardNew();
        }

        /// <summary>
        /// Throttles refreshes by call count: values 0 to 199 only increment, so from 0 the 201st
        /// call refreshes. The initial value of 100 makes the first refresh come after 101 calls.
        /// </summary>
        public void Update()
        {
            if (this.refreshTick < 200)
            {
                ++this.refreshTick;
                return;
            }

            this.refreshTick = 0;

            this.RefreshTasks(false);
        }

        /// <summary>
        /// Early return while an accept request is pending means no new id list is built and no
        /// mail or friend sync runs until RecvTaskAccept or RecvTaskReject clears the flag.
        /// </summary>
        public void RefreshTasks(bool forceUpdateUI = false)
        {
            if (this.taskAcceptGoing)
            {
                // 防止重入
                return;
            }

            // Resetting the tick here also delays Update's next automatic refresh when this is
            // called directly.
            this.refreshTick = 0;
            // A fresh list each pass; the pending-request guard above keeps it from being replaced
            // while a commit built from it is in flight.
            this.taskIdsNeedAccept = new List<int>();
            foreach (ConfTask confTask in Config.tasks.Values)
            {
                // The three checks below are applied in order, so only ids that are neither
                // blacklisted, finished nor already going reach the trigger test.
                if (this.data.net.task.taskIdsBlackList.Contains(confTask.id))
                {
                    // 需严格要求后续接受任务，故跳过之前接受过的任务Id
                    continue;
                }

                if (this.data.net.task.finishedTaskIds.Contains(confTask.id))
                {
                    // 已结束任务，无需接受
                    continue;
                }

                if (this.data.net.task.goingAcceptTasks.ContainsKey(confTask.id))
                {
                    // 已经在接受任务列表中...
                    continue;
                }

                if (this.CanAcceptTask(confTask))
                {
                    this.taskIdsNeedAccept.Add(confTask.id);
                }
            }

            // Runs on every pass, whether or not new ids were found, and its result only matters
            // when no accept commit is sent.
            bool needUpdateUi = this.RefreshGoingTasksAwardType();
            // Setting taskAcceptGoing here is what makes later refreshes return early until the
            // server replies.
            if (this.taskIdsNeedAccept.Count > 0)
            {
                // 有任务需要接受
                this.syncTaskAcceptNeed = true;
                this.taskAcceptGoing = true;
            }
            // 刷新可领取任务数量
            this.data.net.task.RefreshNumOfAwardsNew();

            // When a commit is sent, the UI notification is skipped here; it comes later through
            // RecvTaskAccept, which calls RefreshTasks(true).
            if (this.syncTaskAcceptNeed)
            {
                // 和服务器同步
                this.CommitTaskAccept();
            }
            else if (forceUpdateUI || needUpdateUi)
            {
                this.NotifyTaskDataChange();
            }

            // Mail and friend list syncs ride on the same refresh cycle, independent of task
            // state.
            if (Bean<MailMan>.Instance.NeedSyncMail())
            {
                Bean<MailMan>.Instance.CommitSyncMailList();
            }

            if (Bean<FriendMan>.Instance.NeedSyncFriend())
            {
                Bean<FriendMan>.Instance.CommitSyncFriendList();
            }
        }

        /// <summary>
        /// Builds the localized task text for a finish type. The key is a dungeon, region,
        /// activity, suite or star id depending on the type, and value is the target count. The
        /// result stays empty for unhandled types, and for dungeon types whose dungeon or map
        /// region is not found.
        /// </summary>
        public string GetTaskDescription(TaskFinishType finishType, int key, int value)
        {
            string desc = string.Empty;
            switch (finishType)
            {
                case TaskFinishType.TASK_FINISH_LEVEL_UP:
                    {
                        desc = Locale.L("mainmenu.task.desc.levelup", value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_DUNGEON:
                    {
                        ConfDungeon confDungeon = Config.Get<ConfDungeon>(key, false);
                        if (confDungeon != null)
                        {
                            MapRegion region = Bean<MapMan>.Instance.GetRegionByDungeon(confDungeon.id);
                            if (region != null)
                            {
                                // The place label is the 1-based region number for world areas
                                // (regionIndex 2 shows as region 3) or the activity label
                                // otherwise, joined to the dungeon name with a hyphen.
                                desc = Locale.L(
                                    "mainmenu.task.desc.finishdungeon",
                                    (region.area.IsWorld ? Locale.L("mainmenu.cardlink.region", region.regionIndex + 1) : Locale.L("mainmenu.map.switch.activity")) + "-" + confDungeon.Name);
                            }
                        }

                        break;
                    }

                case TaskFinishType.TASK_FINISH_DUNGEON_FULL_STAR:
                    {
                        ConfDungeon confDungeon = Config.Get<ConfDungeon>(key, false);
                        if (confDungeon != null)
                        {
                            MapRegion region = Bean<MapMan>.Instance.GetRegionByDungeon(confDungeon.id);
                            if (region != null)
                            {
                                desc = Locale.L(
                                    "mainmenu.task.desc.finishdungeonfullstar",
                                    (region.area.IsWorld ? Locale.L("mainmenu.cardlink.region", region.regionIndex + 1) : Locale.L("mainmenu.map.switch.activity")) + "-" + confDungeon.Name);
                            }
                        }

                        break;
                    }

                case TaskFinishType.TASK_FINISH_DUNGEON_NUM:
                    {
                        // Key 0 selects the "any dungeon" wording, so only the target count is
                        // shown.
                        if (key == 0)
                        {
                            desc = Locale.L("mainmenu.task.desc.finishdungeonnum.any", value.ToString());
                        }
                        else
                        {
                            ConfDungeon confDungeon = Config.Get<ConfDungeon>(key, false);
                            if (confDungeon != null)
                            {
                                MapRegion region = Bean<MapMan>.Instance.GetRegionByDungeon(confDungeon.id);
                                if (region != null)
                                {
                                    desc = Locale.L("mainmenu.task.desc.finishdungeonnum", (region.area.IsWorld ? Locale.L("mainmenu.cardlink.region", region.regionIndex + 1) : Locale.L("mainmenu.map.switch.activity")) + "-" + confDungeon.Name, value.ToString());
                                }
                            }
                        }

                        break;
                    }

                case TaskFinishType.TASK_FINISH_REGION_NUM:
                    {
                        ConfRegion confRegion = Config.Get<ConfRegion>(key, false);
                        desc = Locale.L(
                            "mainmenu.task.desc.finishregionnum",
                            confRegion != null ? confRegion.Name : "***",
                            value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_ACTIVITY_NUM:
                    {
                        // The text is set only if some activity dungeon uses this map id; each
                        // match writes the same string, and the key itself forms the suffix of the
                        // activity name lookup.
                        foreach (ConfActivityDungeon activityDungeon in Config.activitydungeons.Values)
                        {
                            if (activityDungeon.activity_map_id == key)
                            {
                                desc = Locale.L("mainmenu.task.desc.finishactivitynum", Locale.L("mainmenu.task.activity.name." + key), value.ToString());
                            }
                        }

                        break;
                    }

                case TaskFinishType.TASK_FINISH_CARD_UPGRADE_NUM:
                    {
                        desc = Locale.L("mainmenu.task.desc.upgradecard", value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_CASH_LOTTERY_NUM:
                    {
                        desc = Locale.L("mainmenu.task.desc.cashlottery", value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_FRIEND_LOTTERY_NUM:
                    {
                        desc = Locale.L("mainmenu.task.desc.friendlottery", value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_BUY_SPRITE_NUM:
                    {
                        desc = Locale.L("mainmenu.task.desc.buysp", value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_BUY_CASH_NUM:
                    {
                        desc = Locale.L("mainmenu.task.desc.buymoney", value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_EXTEND_FRIEND_SLOT_NUM:
                    {
                        desc = Locale.L("mainmenu.task.desc.buyfriendslot", value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_CARD_MAX_NUM:
                    {
                        desc = Locale.L("mainmenu.task.desc.hascards", value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_CARD_STAR_MAX_NUM:
                    {
                        // Here the count is the first argument and the star level from key the
                        // second.
                        desc = Locale.L("mainmenu.task.desc.hascardswithstar", value.ToString(), key.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_CARD_SUITE_AND_STAR:
                    {
                        ConfCardSuite confCardSuite = Config.Get<ConfCardSuite>(key, true);
                        // A missing suite config falls back to "***" rather than leaving the
                        // description empty.
                        desc = Locale.L("mainmenu.task.desc.suitestar", confCardSuite != null ? confCardSuite.GetBaseCardName() : "***", value.ToString());
                        break;
                    }

                case TaskFinishType.TASK_FINISH_LOGIN:
                    {
                        desc = Locale.L("mainmenu.task.desc.login", value.ToString());
                        break;
                    }
            }

            return desc;
        }

        /// <summary>
        /// Copies live game state into now_finish_value for going tasks whose award type is still
        /// AwardInvaild, then lets each task recompute its award type. Counted types such as
        /// lotteries or purchases are not recomputed here; RefreshOrUpdateTaskFinishValue feeds
        /// them. Returns true if any value or award type changed, which RefreshTasks uses to decide
        /// on a UI update.
        /// </summary>
        public bool RefreshGoingTasksAwardType()
        {
            bool needUpdateUI = false;

            foreach (DataTaskItem goingTask in this.data.net.task.goingAcceptTasks.Values)
            {
                // Tasks whose award type has already left AwardInvaild are skipped entirely, so
                // their progress is frozen from then on.
                if (goingTask.awardType == DataTaskItem.TaskAwardType.AwardInvaild)
                {
                    switch (goingTask.finish_type)
                    {
                        case TaskFinishType.TASK_FINISH_LEVEL_UP:
                            {
                                if (goingTask.now_finish_value != this.data.net.role.level)
                                {
                                    needUpdateUI |= true;
                                    goingTask.now_finish_value = this.data.net.role.level;
                                }

                                break;
                            }

                        case TaskFinishType.TASK_FINISH_DUNGEON:
                            {
                                // Dungeon progress is a one-way 0 to 1 flag: once set, it is never
                                // re-checked or reset.
                                if (goingTask.now_finish_value == 0 && this.dungeonMan.IsCleared(goingTask.finish_key))
                                {
                                    needUpdateUI |= true;
                                    goingTask.now_finish_value = 1;
                                }

                                break;
                            }

                        case TaskFinishType.TASK_FINISH_DUNGEON_FULL_STAR:
                            {
                                if (goingTask.now_finish_value == 0 && this.dungeonMan.IsFullCleared(goingTask.finish_key))
                                {
                                    goingTask.now_finish_value = 1;
                                    needUpdateUI |= true;
                                }

                                break;
                            }

                        case TaskFinishType.TASK_FINISH_EXTEND_FRIEND_SLOT_NUM:
                            {
                                if (goingTask.now_finish_value != this.data.net.role.friend_max_by_cash)
                                {
                                    goingTask.now_finish_value = this.data.net.role.friend_max_by_cash;
                                    needUpdateUI |= true;
                                }

                                break;
                            }

                        case TaskFinishType.TASK_FINISH_CARD_MAX_NUM:
                            {
                                int count = this.data.net.card.Count;
                                if (goingTask.now_finish_value != count)
                                {
                                    goingTask.now_finish_value = count;
                                    needUpdateUI |= true;
                                }

                                break;
                            }

                        case TaskFinishType.TASK_FINISH_CARD_STAR_MAX_NUM:
                            {
                                // finish_key is the star level here, so the value is the number of
                                // cards at that star.
                                int count = this.data.net.card.CountCardNumWithStar(goingTask.finish_key);
                                if (goingTask.now_finish_value != count)
                                {
                                    goingTask.now_finish_value = count;
                                    needUpdateUI |= true;
                                }

                                break;
                            }

                        case TaskFinishType.TASK_FINISH_CARD_SUITE_AND_STAR:
                            {
                                // finish_key is a suite id, and the value tracked is a star level
                                // rather than a count.
                                int star = this.cardMan.GetSuiteRelatedCardStar(goingTask.finish_key);
                                if (goingTask.now_finish_value != star)
                                {
                                    goingTask.now_finish_value = star;
                                    needUpdateUI |= true;
                                }

                                break;
                            }

                        case TaskFinishType.TASK_FINISH_LOGIN:
                            {
                                int count = this.data.net.logindays.loginTotalDays;
                                if (goingTask.now_finish_value != count)
                                {
                                    goingTask.now_finish_value = count;
                                    needUpdateUI |= true;
                                }

                                break;
                            }
                    }

                    // Runs even when no value above changed, since award type may depend on more
                    // than the progress value.
                    if (goingTask.RefreshTaskAwardType())
                    {
                        needUpdateUI |= true;
                    }
                }
            }

            return needUpdateUI;
        }

        /// <summary>
        /// Every requirement must pass, and the loop stops at the first failure; a task with no
        /// requirements is always acceptable.
        /// </summary>
        public bool CanAcceptTask(ConfTask confTask)
        {
            foreach (ConfTask.Trigger_Requirement tr in confTask.task_trigger_requirements)
            {
                if (!this.TriggerRequirementFullfilled(tr))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true when one trigger requirement is met. Level and VIP ranges are inclusive:
        /// min 10 and max 20 pass at level 20. Set-based types need every id in param_set to pass,
        /// so an empty set passes. Unhandled types and failed range checks fall through to false.
        /// </summary>
        private bool TriggerRequirementFullfilled(ConfTask.Trigger_Requirement triggerRequirement)
        {
            switch (triggerRequirement.trigger_type)
            {
                case TaskTriggerType.TASK_TRIGGER_LEVEL_UP:
                    {
                        if (this.data.net.role.level >= triggerRequirement.min_value && this.data.net.role.level <= triggerRequirement.max_value)
                        {
                            return true;
                        }

                        break;
                    }

                case TaskTriggerType.TASK_TRIGGER_DUNGEON:
                    {
                        foreach (int dungeonId in triggerRequirement.param_set)
                        {
                            if (!this.dungeonMan.IsCleared(dungeonId))
                            {
                                return false;
                            }
                        }

                        return true;
                    }

                case TaskTriggerType.TASK_TRIGGER_DUNGEON_FULL_STAR:
                    {
                        foreach (int dungeonId in triggerRequirement.param_set)
                        {
                            if (!this.dungeonMan.IsFullCleared(dungeonId))
                            {
                                return false;
                            }
                        }

                        return true;
                    }

                case TaskTriggerType.TASK_TRIGGER_TASK:
                    {
                        foreach (int taskId in triggerRequirement.param_set)
                        {
                            if (!this.IsTaskFinished(taskId))
                            {
                                return false;
                            }
                        }

                        return true;
                    }

                case TaskTriggerType.TASK_TRIGGER_VIP:
                    {
                        if (this.data.net.vip.VipLevel >= triggerRequirement.min_value && this.data.net.vip.VipLevel <= triggerRequirement.max_value)
                        {
                            return true;
                        }

                        break;
                    }

                // Both ends are exclusive and narrowed by 20 seconds: a window from 10:00:00 to
                // 12:00:00 passes only strictly between 10:00:20 and 11:59:40.
                case TaskTriggerType.TASK_TRIGGER_DATE:
                    {
                        var now = this.timeMan.CurTimeDate();
                        var extraSecond = new TimeSpan(0, 0, 20);
                        if (now > (triggerRequirement.min_date + extraSecond) && now < (triggerRequirement.max_date - extraSecond))
                        {
                            return true;
                        }

                        break;
                    }

                case TaskTriggerType.TASK_TRIGGER_WEEK:
                    {
                        var now = this.timeMan.CurTimeDate();
                        // param is matched against the current weekday through ConfActivity's
                        // rule, the same one activities use.
                        if (ConfActivity.DayOfWeekCompatible(triggerRequirement.param, now.DayOfWeek))
                        {
                            return true;
                        }

                        break;
                    }

                case TaskTriggerType.TASK_TRIGGER_SELECT_ROLE:
                    {
                        if (this.data.net.role.init_cardId == triggerRequirement.param)
                        {
                            return true;
                        }

                        break;
                    }

                // A suite id with no config fails the requirement rather than being skipped.
                case TaskTriggerType.TASK_TRIGGER_CARD_SUITE:
                    {
                        foreach (int cardSuiteId in triggerRequirement.param_set)
                        {
                            ConfCardSuite confSuite = Config.Get<ConfCardSuite>(cardSuiteId, true);
                            if (confSuite == null)
                            {
                                return false;
                            }

                            DataCard matchCard = confSuite.TryFindCardInBag(this.data.net.card);
                            if (matchCard == null)
                            {
                                return false;
                            }
                        }

                        return true;
                    }

                // Compares time of day only, with the same 20-second inset: min 08:00 and max
                // 12:00 pass strictly between 08:00:20 and 11:59:40 on any date.
                case TaskTriggerType.TASK_TRIGGER_TIME:
                    {
                        var extraSecond = new TimeSpan(0, 0, 20);
                        var now = this.timeMan.CurTimeDate();
                        if ((TimeUtil.TimeToSpan(triggerRequirement.min_time) + extraSecond) < now.TimeOfDay && now.TimeOfDay < (TimeUtil.TimeToSpan(triggerRequirement.max_time) - extraSecond))
                        {
                            return true;
                        }

                        break;
                    }
            }

            return false;
        }

        /// <summary>
        /// Applies a reported progress event to task data and recounts new awards. The first group
        /// updates by count alone; the second also passes id so only tasks with a matching key are
        /// affected. Other finish types are ignored because RefreshGoingTasksAwardType derives them
        /// from game state.
        /// </summary>
        public void RefreshOrUpdateTaskFinishValue(TaskFinishType finishType, int id, int count)
        {
            switch (finishType)
            {
                case TaskFinishType.TASK_FINISH_CASH_LOTTERY_NUM:
                case TaskFinishType.TASK_FINISH_FRIEND_LOTTERY_NUM:
                case TaskFinishType.TASK_FINISH_BUY_SPRITE_NUM:
                case TaskFinishType.TASK_FINISH_BUY_CASH_NUM:
                    {
                        this.data.net.task.RefreshOrUpdateTaskFinishValue(finishType, count);
                        this.data.net.task.RefreshNumOfAwardsNew();
                        break;
                    }

                case TaskFinishType.TASK_FINISH_DUNGEON_NUM:
                case TaskFinishType.TASK_FINISH_CARD_UPGRADE_NUM:
                case TaskFinishType.TASK_FINISH_REGION_NUM:
                case TaskFinishType.TASK_FINISH_ACTIVITY_NUM:
                    {
                        this.data.net.task.RefreshOrUpdateTaskFinishValue(finishType, id, count);
                        this.data.net.task.RefreshNumOfAwardsNew();
                        break;
                    }
            }
        }

        private bool IsTaskFinished(int taskId)
        {
            return this.data.net.task.finishedTaskIds.Contains(taskId);
        }

        /// <summary>
        /// 提交任务接受结果
        /// </summary>
        /// <returns>The <see cref="WaitResult{CommitResult}"/>.</returns>
        public WaitResult<CommitResult> CommitTaskAccept()
        {
            // Cleared before sending, so a later RefreshTasks does not commit again;
            // taskAcceptGoing stays set until one of the two callbacks runs.
            this.syncTaskAcceptNeed = false;
            return this.net.Commit<TaskAcceptTask.Result>(
                                                          new TaskAcceptTask(this.taskIdsNeedAccept), 
                                                          this.RecvTaskAccept, 
                                                          this.RecvTaskReject);
        }

        /// <summary>
        /// Recvs the task accept.
        /// </summary>
        /// <param name="re">Re.</param>
        private void RecvTaskAccept(TaskAcceptTask.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");

            // Stores the newly accepted items and the server's blacklist, so the next RefreshTasks
            // skips these ids instead of requesting them again.
            this.data.net.task.OnAcceptTasks(re.justAcceptedTaskItems);
            this.data.net.task.OnRefreshBlackList(re.blackList);
            Bean<TaskMan>.Instance.RefreshGoingTasksAwardType();

            // The save is written before refreshing, so it reflects the accepted tasks even if the
            // refresh below sends another request.
            Bean<UserMan>.Instance.WriteData();
            // Must be cleared before RefreshTasks, which would otherwise return immediately due to
            // its re-entry guard.
            this.taskAcceptGoing = false;
            this.RefreshTasks(true);
        }

        /// <summary>
        /// Recvs the task reject.
        /// </summary>
        /// <param name="re">Re.</param>
        private void RecvTaskReject(CommitResult commitRe, TaskAcceptTask.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");
            // Only releases the guard; the id list is rebuilt on the next refresh, so a rejected
            // accept is simply retried on a later Update cycle.
            this.taskAcceptGoing = false;
        }

        /// <summary>
        /// Commits the task finish.
        /// </summary>
        /// <returns>The task finish.</returns>
        /// <param name="taskId">Task identifier.</param>
        public WaitResult<CommitResult> CommitTaskFinish(int taskId)
        {
            // No reject handler is given, so a rejected finish leaves task data untouched.
            return this.net.Commit<TaskFinishTask.Result>(new TaskFinishTask(taskId), this.RecvTaskFinish, null);
        }

        /// <summary>
        /// Recvs the task finish.
        /// </summary>
        /// <param name="re">Re.</param>
        private void RecvTaskFinish(TaskFinishTask.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");

            // Finished ids are recorded first so the refresh below can unlock tasks gated by
            // TASK_TRIGGER_TASK on them.
            this.data.net.task.OnFinishTasks(re.finishedTaskIds);

            this.roleMan.AddCash(re.cash);
            this.roleMan.AddMoney(re.money);
            this.roleMan.AddFriendPoint(re.friendpoint);
            this.roleMan.AddExp(re.exp);
            this.roleMan.AddSp(re.spirit);
            foreach (DataCard card in re.cards)
            {
                Bean<CardMan>.Instance.AddCardAsNew(card);
            }

            foreach (DataItem item in re.items)
            {
                Bean<ItemMan>.Instance.AddItemAsNew(item.id, item.count);
            }

            // Here the refresh comes before the save, unlike RecvTaskAccept; it may start an
            // accept request for newly unlocked tasks.
            this.RefreshTasks(true);
            Bean<UserMan>.Instance.WriteData();
        }

        /// <summary>
        /// Outputs the task data.
        /// </summary>
        /// <param name="headerStr">Header string.</param>
        public void OutputTaskData(string headerStr = "")
        {
            // Builds one log line with the accept flags, blacklist, finished ids and the ids of
            // going tasks.
            string str = headerStr;
            str += " taskAcceptGoing:";
            str += this.taskAcceptGoing.ToString();

            str += " syncTaskAcceptNeed";
            str += this.syncTaskAcceptNeed.ToString();

            str += " data.net.task.taskIdsBlackList:";
            str += this.data.net.task.taskIdsBlackList.ToStringEx();

            str += " data.net.task.finishedTaskIds:";
            str += this.data.net.task.finishedTaskIds.ToStringEx();

            string taskIdStr = string.Empty;
            foreach (DataTaskItem dti in this.data.net.task.goingAcceptTasks.Values)
            {
                taskIdStr += string.Format(" {0} ", dti.taskId.ToString());
            }

            str += " data.net.task.goingAcceptTasks: ";
            str += taskIdStr;

            LogMan.Log(str);
        }

        private GameData data;
        private NetworkMan net;
        private DungeonMan dungeonMan;
        private TimeMan timeMan;
        private CardMan cardMan;
        private RoleMan roleMan;

        [LeakCheck] public Action OnTaskDataChanged;

        /// <summary>
        /// True from the moment an accept commit is queued until its accept or reject callback
        /// runs; it guards RefreshTasks against re-entry.
        /// </summary>
        private bool taskAcceptGoing;
        /// <summary>
        /// Set when RefreshTasks found ids to accept, cleared by CommitTaskAccept.
        /// </summary>
        private bool syncTaskAcceptNeed;
        private List<int> taskIdsNeedAccept;

        /// <summary>
        /// Starts halfway to the 200 threshold so the first automatic refresh comes sooner than
        /// later ones.
        /// </summary>
        private int refreshTick = 100;
    }
}
