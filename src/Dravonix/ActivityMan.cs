/*
 * Tracks game activities and rewards. It answers UI queries about which dungeons and regions have
 * a running activity, builds bonus tips for fight results, and sends award, invite-code,
 * gift-code, activity-list and market requests through NetworkMan. Each time GameData raises
 * OnLoaded, the config activity tables are indexed into three dictionaries. The dungeon queries
 * read those dictionaries together with the server records in data.net.activities.awards, and a
 * server record overrides the config schedule. Each request pairs a task with a private Recv
 * handler, which applies the result to GameData and role resources, writes user data through
 * UserMan and, in most cases, raises OnActivityDataChange.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
    public class ActivityMan : Bean<ActivityMan>
    {
        /// <summary>
        /// Caches the GameData and NetworkMan instances and hooks OnDataLoaded. Until GameData
        /// raises OnLoaded the lookup dictionaries stay empty, so dungeon flag and description
        /// queries return NONE or an empty string.
        /// </summary>
        public override void OnInit()
        {
            data = Bean<GameData>.Instance;
            net = Bean<NetworkMan>.Instance;
            data.OnLoaded += OnDataLoaded;

            this.ActivtyAwardGoing = false;
        }

        /// <summary>
        /// Raised through NotifyActivityDataChange after handlers here change activity, award, gift
        /// or market data, or clear gallery-group new flags.
        /// </summary>
        [LeakCheck]
        public Action OnActivityDataChange;

        public bool ActivtyAwardGoing { get; set; }

        public bool NeedSyncActivities()
        {
            return this.data.net.serial.NeedSyncActivity();
        }

        /// <summary>
        /// Sums the new-award counts of sign-in days, login days and chapter awards. A sum of zero
        /// or below yields 0, so callers always get a non-negative count.
        /// </summary>
        public int NumOfAwardNew()
        {
            int total = this.data.net.signindays.NumOfAwardNew() + this.data.net.logindays.NumOfAwardNew() + this.data.net.chapterawards.NumOfAwardNew();
            if (total > 0)
            {
                return total;
            }
            return 0;
        }

        public int NumOfAwardGalleryGroupNew()
        {
            return this.data.local.newState.GalleryGroupNewTotal();
        }

        /// <summary>
        /// Touches state only when at least one gallery group is flagged new, so a call with
        /// nothing flagged neither saves nor raises the change event.
        /// </summary>
        public void ClearAwardFlagNewCountAndSaveIfNeed()
        {
            if (this.NumOfAwardGalleryGroupNew() > 0)
            {
                this.data.local.newState.ClearAllGalleryGroupNew();
                Bean<UserMan>.Instance.WriteData();
                this.NotifyActivityDataChange();
            }
        }

        /// <summary>
        /// Marks a region for activity display when any of its dungeons has an open activity, and
        /// stops at the first such dungeon. An unknown region id, or a region whose dungeons have
        /// no open activity, yields NONE.
        /// </summary>
        public MapReginFlag GetRegionUIFlag(int regionId)
        {
            ConfRegion conf = Config.Get<ConfRegion>(regionId, true);
            if (conf == null)
            {
                return MapReginFlag.MAP_REGION_FLAG_NONE;
            }
            foreach (int dungeonId in conf.dungeon_ids)
            {
                MapReginFlag dungeonUIFlag = this.GetDungeonUIFlag(dungeonId);
                if (dungeonUIFlag == MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW)
                {
                    return MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW;
                }
            }
            return MapReginFlag.MAP_REGION_FLAG_NONE;
        }

        /// <summary>
        /// Resolves the dungeon to its linked activity id. Openness comes from the server record in
        /// activities.awards when one exists, otherwise from the battle-drop or group-weight config
        /// schedule. Because of the else-if chain, a closed server record hides an open config
        /// entry, and a battle-drop entry is checked before a group-weight entry with the same id.
        /// </summary>
        public MapReginFlag GetDungeonUIFlag(int dungeonId)
        {
            if (this.dungeonRelatedActivitySet.ContainsKey(dungeonId))
            {
                int key = this.dungeonRelatedActivitySet[dungeonId];
                if (this.data.net.activities.awards.ContainsKey(key))
                {
                    DataDungeonActivity dataDungeonActivity = this.data.net.activities.awards[key];
                    if (dataDungeonActivity.IsOpen())
                    {
                        return MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW;
                    }
                }
                else if (this.activityBattleDrop.ContainsKey(key))
                {
                    ConfActivity confActivity = this.activityBattleDrop[key];
                    if (confActivity.IsOpen())
                    {
                        return MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW;
                    }
                }
                else if (this.activityBattleGroupWeight.ContainsKey(key))
                {
                    ConfActivity confActivity = this.activityBattleGroupWeight[key];
                    if (confActivity.IsOpen())
                    {
                        return MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW;
                    }
                }
            }
            return MapReginFlag.MAP_REGION_FLAG_NONE;
        }

        /// <summary>
        /// Returns the localized info text of the dungeon's battle-drop activity, or of its
        /// group-weight activity when no battle-drop has that id. It does not check whether the
        /// activity is open. A dungeon with no linked activity gets an empty string.
        /// </summary>
        public string GetDungeonActivityAwardDesc(int dungeonId)
        {
            if (this.dungeonRelatedActivitySet.ContainsKey(dungeonId))
            {
                int key = this.dungeonRelatedActivitySet[dungeonId];
                if (this.activityBattleDrop.ContainsKey(key))
                {
                    ConfActivityBattleDrop confActivityBattleDrop = this.activityBattleDrop[key];
                    return Locale.L(confActivityBattleDrop.info);
                }
                if (this.activityBattleGroupWeight.ContainsKey(key))
                {
                    ConfActivityBattleGroupWeight confActivityBattleGroupWeight = this.activityBattleGroupWeight[key];
                    return Locale.L(confActivityBattleGroupWeight.info);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Collects the open lottery-weight activities of the given type. A server record decides
        /// when present: a closed record excludes the activity even if its config schedule is open.
        /// Only activities without a record fall back to activity.IsOpen().
        /// </summary>
        public List<ConfActivityLotteryWeight> GetLotteryWeightActivities(LotteryType type)
        {
            List<ConfActivityLotteryWeight> result = new List<ConfActivityLotteryWeight>(); 
            foreach (ConfActivityLotteryWeight activity in Config.activitylotteryweights.Values)
            {
                if (activity.lotteryType != (int)type)
                {
                    continue;
                }
                if (this.data.net.activities.awards.ContainsKey(activity.id))
                {
                    DataDungeonActivity dataDungeonActivity = this.data.net.activities.awards[activity.id];
                    if (!dataDungeonActivity.IsOpen())
                    {
                        continue;
                    }
                    result.Add(activity);
                }
                else if (activity.IsOpen())
                {
                    result.Add(activity);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the exp and money multiplier strings for a fight result and returns true when
        /// there is something to show. The VIP bonus is the VIP level's add_money_ratio minus 1, so
        /// a ratio of 1.5 adds 0.5. A missing VIP config leaves the bonus at 0.
        /// </summary>
        public bool RetrieveFightResultActivityTip(int dungeonId, out string expTip, out string moneyTip)
        {
            expTip = string.Empty;
            moneyTip = string.Empty;
            float vipMoneyBonus = 0f;
            int vipLevel = Bean<GameData>.Instance.net.vip.VipLevel;
            ConfVip confVip = Config.Get<ConfVip>(vipLevel, false);
            if (confVip != null)
            {
                vipMoneyBonus = confVip.add_money_ratio - 1f;
            }
            // An open battle-drop activity on this dungeon wins. With exp_factor 0.2 the exp tip
            // shows 1.2, and with money_factor 0.3 plus a VIP bonus of 0.5 the money tip shows
            // 1.8. A factor of 0 or less leaves that tip empty. Group-weight activities give no
            // tip here and fall through to the VIP case.
            if (this.dungeonRelatedActivitySet.ContainsKey(dungeonId))
            {
                int key = this.dungeonRelatedActivitySet[dungeonId];
                if (this.activityBattleDrop.ContainsKey(key))
                {
                    bool hasServerRecord = false;
                    bool serverRecordOpen = false;
                    // The config schedule is used only when the server has no record.
                    if (this.data.net.activities.awards.ContainsKey(key))
                    {
                        hasServerRecord = true;
                        DataDungeonActivity dataDungeonActivity = this.data.net.activities.awards[key];
                        if (dataDungeonActivity.IsOpen())
                        {
                            serverRecordOpen = true;
                        }
                    }
                    ConfActivityBattleDrop confActivityBattleDrop = this.activityBattleDrop[key];
                    if (serverRecordOpen || (!hasServerRecord && confActivityBattleDrop.IsOpen()))
                    {
                        expTip = ((confActivityBattleDrop.exp_factor > 0f) ? string.Format(Locale.L("mainmenu.activity.dungeon.exp"), 1f + confActivityBattleDrop.exp_factor) : string.Empty);
                        moneyTip = ((confActivityBattleDrop.money_factor > 0f) ? string.Format(Locale.L("mainmenu.activity.dungeon.money"), 1f + confActivityBattleDrop.money_factor + vipMoneyBonus) : string.Empty);
                        return true;
                    }
                }
            }
            // Without an open battle-drop activity, a money tip appears only for a VIP bonus of 1
            // or more. A ratio of 2.0 gives a bonus of 1.0 and a tip of 2.0. A ratio of 1.5 gives
            // 0.5, so the method returns false with both tips empty.
            if (vipMoneyBonus >= 1f)
            {
                expTip = string.Empty;
                moneyTip = string.Format(Locale.L("mainmenu.activity.dungeon.money"), 1f + vipMoneyBonus);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds all three lookup tables from config on every OnLoaded. Battle-drop entries are
        /// indexed first and group-weight entries second. A dungeon listed in several entries
        /// therefore keeps the id of the last one written, and group-weight ids override
        /// battle-drop ids.
        /// </summary>
        private void OnDataLoaded()
        {
            this.dungeonRelatedActivitySet.Clear();
            this.activityBattleDrop.Clear();
            foreach (ConfActivityBattleDrop battleDrop in Config.activitybattledrops.Values)
            {
                this.activityBattleDrop[battleDrop.id] = battleDrop;
                foreach (int dungeonId in battleDrop.dungeons)
                {
                    this.dungeonRelatedActivitySet[dungeonId] = battleDrop.id;
                }
            }
            this.activityBattleGroupWeight.Clear();
            foreach (ConfActivityBattleGroupWeight groupWeight in Config.activitybattlegroupweights.Values)
            {
                this.activityBattleGroupWeight[groupWeight.id] = groupWeight;
                foreach (int dungeonId in groupWeight.dungeons)
                {
                    this.dungeonRelatedActivitySet[dungeonId] = groupWeight.id;
                }
            }
        }

        /// <summary>
        /// RecvSignAward applies the result before the caller's optional onFinish runs, so onFinish
        /// sees the updated sign-in data, currencies and inventory.
        /// </summary>
        public WaitResult<CommitResult> CommitSignAward(int day, Action<TaskSignAward.Result> onFinish = null)
        {
            return this.net.CommitWithLocalChangeAndSync<TaskSignAward.Result>(new TaskSignAward(day), delegate(TaskSignAward.Result r)
            {
                this.RecvSignAward(r);
                if (onFinish != null)
                {
                    onFinish(r);
                }
            }, null);
        }

        public WaitResult<CommitResult> CommitInviteCodeGenerate()
        {
            // The matching Recv handler is passed as the result callback, as in the other award
            // requests.
            return this.net.CommitWithLocalChangeAndSync<TaskInviteCodeGenerate.Result>(new TaskInviteCodeGenerate(), new Action<TaskInviteCodeGenerate.Result>(this.RecvInviteCode), null);
        }

        public WaitResult<CommitResult> CommitLoginDayAward(int dayId)
        {
            return this.net.CommitWithLocalChangeAndSync<TaskLoginDayAward.Result>(new TaskLoginDayAward(dayId), new Action<TaskLoginDayAward.Result>(this.RecvLoginDayAward), null);
        }

        public WaitResult<CommitResult> CommitChapterAward(int chapterId)
        {
            return this.net.CommitWithLocalChangeAndSync<TaskChapterAward.Result>(new TaskChapterAward(chapterId), new Action<TaskChapterAward.Result>(this.RecvChapterAward), null);
        }

        /// <summary>
        /// RecvGiftCodeVerify adds any granted card or item first; onFinish then receives the raw
        /// result.
        /// </summary>
        public WaitResult<CommitResult> CommitGiftCodeVerify(string code, Action<TaskGiftCodeVerify.Result> onFinish = null)
        {
            return this.net.CommitWithLocalChangeAndSync<TaskGiftCodeVerify.Result>(new TaskGiftCodeVerify(code), delegate(TaskGiftCodeVerify.Result r)
            {
                this.RecvGiftCodeVerify(r);
                if (onFinish != null)
                {
                    onFinish(r);
                }
            }, null);
        }

        public WaitResult<CommitResult> CommitSyncActivityList()
        {
            // The sync flag is cleared before the request is sent, and nothing in this method sets
            // it back if the request fails.
            Bean<GameData>.Instance.net.serial.need_sync_activity = false;
            return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskGetActivities.Result>(new TaskGetActivities(), new Action<TaskGetActivities.Result>(this.RecvGetActivityList), null);
        }

        /// <summary>
        /// With no subscribers the delegate is null and the call does nothing.
        /// </summary>
        public void NotifyActivityDataChange()
        {
            if (this.OnActivityDataChange != null)
            {
                this.OnActivityDataChange();
            }
        }

        /// <summary>
        /// Applies a sign-in award: updates the signed day count and the derived award state, adds
        /// cash, money, friend points, cards and items as new, then saves user data and raises the
        /// change event. The assertion requires a loaded role when the result arrives.
        /// </summary>
        private void RecvSignAward(TaskSignAward.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");
            this.data.net.signindays.OnSetSignedAndGainedDayCount(re.signedAndGainedCount);
            this.data.net.signindays.RefreshAwardType();
            this.data.net.signindays.RefreshNumOfAwardsNew();
            Bean<RoleMan>.Instance.AddCash(re.cash);
            Bean<RoleMan>.Instance.AddMoney(re.money);
            Bean<RoleMan>.Instance.AddFriendPoint(re.friendpoint);
            foreach (DataCard card in re.cards)
            {
                Bean<CardMan>.Instance.AddCardAsNew(card);
            }
            foreach (DataItem item in re.items)
            {
                Bean<ItemMan>.Instance.AddItemAsNew(item.id, item.count);
            }
            Bean<UserMan>.Instance.WriteData();
            this.NotifyActivityDataChange();
        }

        private void RecvInviteCode(TaskInviteCodeGenerate.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");
            this.data.net.inviteCode.OnSetInviteCode(re.code);
            Bean<UserMan>.Instance.WriteData();
            this.NotifyActivityDataChange();
        }

        /// <summary>
        /// Records the claimed login day and refreshes its new-award count, then adds the granted
        /// currencies, cards and items and saves user data.
        /// </summary>
        private void RecvLoginDayAward(TaskLoginDayAward.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");
            this.data.net.logindays.OnAddGotAwardDay(re.awardDayId);
            this.data.net.logindays.RefreshNumOfAwardsNew();
            Bean<RoleMan>.Instance.AddCash(re.cash);
            Bean<RoleMan>.Instance.AddMoney(re.money);
            Bean<RoleMan>.Instance.AddFriendPoint(re.friendpoint);
            foreach (DataCard card in re.cards)
            {
                Bean<CardMan>.Instance.AddCardAsNew(card);
            }
            foreach (DataItem item in re.items)
            {
                Bean<ItemMan>.Instance.AddItemAsNew(item.id, item.count);
            }
            Bean<UserMan>.Instance.WriteData();
        }

        /// <summary>
        /// Records the claimed chapter and refreshes its new-award count, then adds the granted
        /// currencies, cards and items and saves user data.
        /// </summary>
        private void RecvChapterAward(TaskChapterAward.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");
            this.data.net.chapterawards.OnAddGotAwardChapter(re.chapterId);
            this.data.net.chapterawards.RefreshNumOfAwardsNew();
            Bean<RoleMan>.Instance.AddCash(re.cash);
            Bean<RoleMan>.Instance.AddMoney(re.money);
            Bean<RoleMan>.Instance.AddFriendPoint(re.friendpoint);
            foreach (DataCard card in re.cards)
            {
                Bean<CardMan>.Instance.AddCardAsNew(card);
            }
            foreach (DataItem item in re.items)
            {
                Bean<ItemMan>.Instance.AddItemAsNew(item.id, item.count);
            }
            Bean<UserMan>.Instance.WriteData();
        }

        /// <summary>
        /// A gift-code result can carry one card and one item, and each is added only when it is
        /// present.
        /// </summary>
        private void RecvGiftCodeVerify(TaskGiftCodeVerify.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");
            if (re.card != null)
            {
                Bean<CardMan>.Instance.AddCardAsNew(re.card);
            }
            if (re.item != null)
            {
                Bean<ItemMan>.Instance.AddItemAsNew(re.item.id, re.item.count);
            }
            Bean<UserMan>.Instance.WriteData();
            this.NotifyActivityDataChange();
        }

        /// <summary>
        /// Hands the whole result to activities.OnSetDungeonActivities. GetDungeonUIFlag,
        /// GetLotteryWeightActivities and RetrieveFightResultActivityTip consult those records
        /// before the config schedule.
        /// </summary>
        private void RecvGetActivityList(TaskGetActivities.Result result)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");
            this.data.net.activities.OnSetDungeonActivities(result);
            Bean<UserMan>.Instance.WriteData();
            this.NotifyActivityDataChange();
        }

        public bool NeedRefreshMarketList
        {
            get
            {
                return this.data.net.market.NeedRefreshMarketList();
            }
        }

        /// <summary>
        /// Uses Commit rather than CommitWithLocalChangeAndSync. onResult takes no argument and
        /// runs after RecvMarketList has stored the list.
        /// </summary>
        public WaitResult<CommitResult> CommitRequireMarketListData(bool normalRefresh, Action onResult = null)
        {
            return this.net.Commit<TaskMarketList.Result>(new TaskMarketList(normalRefresh), delegate(TaskMarketList.Result re)
            {
                this.RecvMarketList(re);
                if (onResult != null)
                {
                    onResult();
                }
            }, null);
        }

        /// <summary>
        /// Stores the refresh time and today's refresh count, and deducts the refresh's cash cost
        /// by adding its negative. The goods are stored sorted by ascending SalePosition, so the
        /// stored order follows sale positions.
        /// </summary>
        private void RecvMarketList(TaskMarketList.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");
            this.data.net.market.last_refresh_market_time = re.last_refresh_market_time;
            this.data.net.market.today_refresh_market_count = re.today_refresh_market_count;
            this.data.net.market.ForceRefreshNextTime();
            Bean<RoleMan>.Instance.AddCash(-re.cash_cost);
            re.goods.Sort(new Comparison<DataMarketItem>(CompareMarketPositionFunc));
            this.data.net.market.OnResetMarketList(re.goods);
            this.NotifyActivityDataChange();
            Bean<UserMan>.Instance.WriteData();
        }

        /// <summary>
        /// Comparison for List.Sort that places the lower SalePosition first.
        /// </summary>
        private static int CompareMarketPositionFunc(DataMarketItem a, DataMarketItem b)
        {
            if (a.SalePosition < b.SalePosition)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Buys the good at market position pos. onResult runs after RecvMarketBuy has applied the
        /// purchase.
        /// </summary>
        public WaitResult<CommitResult> CommitMarketBuy(int pos, Action onResult = null)
        {
            return net.Commit<TaskMarketBuy.Result>(new TaskMarketBuy(pos), delegate (TaskMarketBuy.Result re)
            {
                this.RecvMarketBuy(re);
                if (onResult != null)
                {
                    onResult();
                }
            }, null);
        }

        /// <summary>
        /// Adds the bought card or item and subtracts each cost only when it is positive, so a zero
        /// cost leaves that currency untouched. It then marks the bought position through
        /// OnSellMarketItemBuyPosition, notifies and saves.
        /// </summary>
        private void RecvMarketBuy(TaskMarketBuy.Result re)
        {
            Global.Assert(this.data.HasRole, "GameData.HasRole");

            if (re.card != null)
            {
                Bean<CardMan>.Instance.AddCardAsNew(re.card);
            }
            if (re.item != null)
            {
                Bean<ItemMan>.Instance.AddItemAsNew(re.item.id, re.item.count);
            }
            if (re.cashCost > 0)
            {
                Bean<RoleMan>.Instance.AddCash(-re.cashCost);
            }
            if (re.moneyCost > 0)
            {
                Bean<RoleMan>.Instance.AddMoney(-re.moneyCost);
            }
            if (re.friendpointCost > 0)
            {
                Bean<RoleMan>.Instance.AddFriendPoint(-re.friendpointCost);
            }
            if (re.medalCost > 0)
            {
                Bean<RoleMan>.Instance.AddMedal(-re.medalCost);
            }
            this.data.net.market.OnSellMarketItemBuyPosition(re.pos);
            this.NotifyActivityDataChange();
            Bean<UserMan>.Instance.WriteData();
        }

        /// <summary>
        /// Set in OnInit; every member that reads data needs OnInit to have run first.
        /// </summary>
        private GameData data;

        private NetworkMan net;

        /// <summary>
        /// Battle-drop config entries keyed by activity id, rebuilt in OnDataLoaded.
        /// </summary>
        private readonly Dictionary<int, ConfActivityBattleDrop> activityBattleDrop = new Dictionary<int, ConfActivityBattleDrop>(Int32EqualityComparer.Instance);

        /// <summary>
        /// Group-weight config entries keyed by activity id, rebuilt in OnDataLoaded.
        /// </summary>
        private readonly Dictionary<int, ConfActivityBattleGroupWeight> activityBattleGroupWeight = new Dictionary<int, ConfActivityBattleGroupWeight>(Int32EqualityComparer.Instance);

        /// <summary>
        /// Maps a dungeon id to the single activity id linked to it. That id is then looked up in
        /// activities.awards and in both config dictionaries.
        /// </summary>
        private readonly Dictionary<int, int> dungeonRelatedActivitySet = new Dictionary<int, int>(Int32EqualityComparer.Instance);
    }
}
