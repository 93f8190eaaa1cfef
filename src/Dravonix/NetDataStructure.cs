/*
 * Holds the client-side game data that is built from config rows and server values. Task and VIP
 * entries copy fields out of their config rows and then derive a claim state from current
 * progress; DataVip works out the VIP level from experience and pushes it into every DataVipItem.
 * Teams store only card serials, with 0 meaning an empty slot, and resolve them through the shared
 * GameData card store whenever totals or the leader are read. DataVip caches its level and its
 * count of claimable awards, filling each on first read. DataVip.OnInit must run before award
 * states are refreshed, or there are no items to update.
 */
#region using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;
#endregion

namespace Dravonix
{
	#region data botst
	[Serializable]
	public class DataTaskItem
	{
		public int taskId;
		public string icon;
		public string taskName;
		public TaskType taskType;
		public TaskFinishType finish_type;
		public int finish_key;
		public int finish_value;
		public int now_finish_value;
		/// <summary>
		/// Set by RefreshTaskAwardType: 0 once the award is claimable or has left the invalid
		/// state, 1 while it is still out of reach.
		/// </summary>
		public int orderValue = 1;
		public List<ConfTask.Bonus> taskBonuses = new List<ConfTask.Bonus>();

		public enum TaskAwardType
		{
			AwardInvaild,//! 奖励不可领取
			AwardValidButUnGot,//! 奖励可领取但未领取
		}
		public TaskAwardType awardType;
		public DataTaskItem()
		{
		}



		/// <summary>
		/// Copies the config row into plain fields; the bonus list is a new list, though the bonus
		/// objects in it are the config's own.
		/// </summary>
		public DataTaskItem(ConfTask confTask)
		{
			now_finish_value = 0;

			taskId = confTask.id;
			icon = confTask.icon;
			taskName = confTask.name;
			taskType = confTask.task_type;

			this.finish_type = confTask.task_finish_requirement.finish_type;
			finish_key = confTask.task_finish_requirement.key;
			finish_value = confTask.task_finish_requirement.value;

			// Dungeon tasks need one clear whatever the configured value, so a configured value of
			// 3 becomes 1.
			if (finish_type == TaskFinishType.TASK_FINISH_DUNGEON || finish_type == TaskFinishType.TASK_FINISH_DUNGEON_FULL_STAR)
			{
				finish_value = 1;
			}

			foreach (var bonus in confTask.task_bonuses)
			{
				taskBonuses.Add(bonus);
			}
		}

		/// <summary>
		/// 每天刷新就会执行
		/// </summary>
		public bool RefreshTaskAwardType()
		{
			// Once the state leaves AwardInvaild it is never recomputed here, and the call returns
			// false, so true comes back only on the call that makes the award claimable.
			if (awardType != DataTaskItem.TaskAwardType.AwardInvaild)
			{
				orderValue = 0;
				return false;
			}
			
			// A finish type whose value is zero has no progress to check, so the award is
			// claimable straight away.
			if(finish_type != 0)
			{
				// For example, with finish_value 5, a progress of 3 stays invalid and a progress
				// of 5 becomes claimable.
				awardType = (now_finish_value >= finish_value) ? DataTaskItem.TaskAwardType.AwardValidButUnGot : DataTaskItem.TaskAwardType.AwardInvaild;
			}
			else
			{
				awardType = DataTaskItem.TaskAwardType.AwardValidButUnGot;
			}
			
			if (awardType == DataTaskItem.TaskAwardType.AwardValidButUnGot)
			{
				orderValue = 0;
                return true;
			}
			else
			{
				orderValue = 1;
                return false;
			}
		}
	}

	public class DataRoleTeam
	{
		public const int MEMBER_COUNT = 5;
		public const int LEADER_POS = 0;
		public int id;
		/// <summary>
		/// Holds card serials by slot, with 0 for an empty slot; CheckValid asserts it has exactly
		/// MEMBER_COUNT entries.
		/// </summary>
		public List<long> member = new List<long>(MEMBER_COUNT);

		public DataRoleTeam(int id = 1)
		{
			this.id = id;
			TypeUtil.ResizeGenericList(member, MEMBER_COUNT);
		}

    	public static bool IsValidIndex(int index)
		{
			return index >= 0 && index < MEMBER_COUNT;
		}

		public void CheckValid()
		{
			Global.Assert(member.Count == MEMBER_COUNT);
		}

		public DataRoleTeam Clone()
		{
			// The constructor with the default id sizes a list that is then replaced by a copy of
			// this team's serials.
			return new DataRoleTeam { id = this.id, member = new List<long>(member) };
		}

		public DataCard Member(int index)
		{
			// Returns null for a null list or an out-of-range index; any other index is looked up
			// in the global card store.
			if (member == null)
				return null;

			if (index < 0 || index >= member.Count)
				return null;

			return Bean<GameData>.Instance.net.card.FindCard(member[index]);
		}

		public long SerialOfMember(int index)
		{
			var r = Member(index);
			// Gives 0 when no card can be resolved for the slot.
			return r != null ? r.serial : 0;
		}

		/// <summary>
		/// Always yields MEMBER_COUNT entries, with null in any slot that resolves to no card.
		/// </summary>
		public IEnumerable<DataCard> Members()
		{
			for (int i = 0; i < MEMBER_COUNT; ++i)
				yield return Member(i);
		}

		public bool Contains(DataCard card)
		{
			return card != null ? member.Any(o => o == card.serial) : false;
		}

		public bool Contains(long serial)
		{
			// Serial 0 marks an empty slot, so it never counts as a member.
			return serial != 0 ? member.Any(o => o == serial) : false;
		}

		public bool ContainsRestrictType(int type)
		{
			return false;
		}

		public int IndexOf(long serial)
		{
			if (serial == 0)
				return -1;
			// Returns the first slot that holds the serial.
			return member.IndexOf(serial);
		}

    	public bool IsNotEmpty(int index)
		{
			return IsValidIndex(index) && member[index] != 0;
		}

		/// <summary>
		/// leader
		/// </summary>
		public DataCard Leader
		{
			get { return Member(LEADER_POS); }
		}

		/// <summary>
		/// Asserts that the index is a valid slot; the list is written only when the serial
		/// actually changes.
		/// </summary>
		public void SetMember(int index, long serial)
		{
			Global.Assert(IsValidIndex(index), "IsValidIndex(index)");
			if (member[index] != serial)
			{
				member[index] = serial;
			}
		}

		/// <summary>
		/// Reads the first MEMBER_COUNT entries of the list, so a shorter list makes the indexer
		/// throw.
		/// </summary>
		public void SetMembers(List<long> members)
		{
			for (int k = 0; k < DataRoleTeam.MEMBER_COUNT; ++k)
			{
				SetMember(k, members[k]);
			}
		}

		/// <summary>
		/// Only the first slot holding oldserial is replaced.
		/// </summary>
		public void ReplaceMember(long oldserial, long income)
		{
			if (Contains(oldserial))
			{
				member[IndexOf(oldserial)] = income;
			}
		}

		/// <summary>
		/// 队伍花费
		/// </summary>
		public int Cost
		{
			get
			{
				// The long sum is cast to int.
				return (int)Sum((DataCard c) => { return c.Cost; });
			}
		}

		//! 队伍攻击
		public long Atk(CellType color)
		{
			// Only cards whose Type matches the colour add their attack; the others add 0.
			return Sum((c) => { return c.Type == color ? c.Atk : 0; });
		}

		//! 队伍战力
		public long FightPower
		{
			get
			{
				return Sum((c) => { return c.FightPower; });
			}
		}

		//! 队伍生命
		public long Hp
		{
			get { return Sum((c) => { return c.Hp; }); }
		}

		//! 队伍回复力
		public long Heal
		{
			get { return Sum((c) => { return c.Heal; }); }
		}

		//! 团长技能
		public ConfLeaderSkill LeaderSkill
		{
			get
			{
				var leader = Leader;
				return leader != null ? leader.LeaderSkill : null;
			}
		}

		public string LeaderSkillName
		{
			get
			{
				var leader = Leader;
				return leader != null ? leader.LeaderSkillName : null;
			}
		}

		public string LeaderSkillDesc
		{
			get
			{
				var leader = Leader;
				return leader != null ? leader.LeaderSkillDesc : null;
			}
		}

		/// <summary>
		/// Skips null members, so empty or unresolved slots add nothing to any total.
		/// </summary>
		long Sum(Func<DataCard, long> GetValue)
		{
			long sum = 0;
			foreach (var card in Members())
			{
				if(card !=null)
					sum += GetValue(card);
			}
			return sum;
		}
	}

	public class DataTeamSystem
	{
		public const int DEFAULT_TEAM_ID = 1;
		/// <summary>
		/// Maps a team id to its team; the constructor always creates the default team with id 1.
		/// </summary>
		public Dictionary<int, DataRoleTeam> teams = new Dictionary<int, DataRoleTeam>();
		public DataTeamSystem()
		{
			teams[DEFAULT_TEAM_ID] = new DataRoleTeam(DEFAULT_TEAM_ID);
		}

		public DataRoleTeam this[int id]
		{
			get
			{
				// Ids below 1 are clamped, so this[0] and this[-3] both return team 1; an unknown
				// id gives null.
				id = Math.Max(id, DEFAULT_TEAM_ID);
				return teams != null && teams.ContainsKey(id) ? teams[id] : null;
			}
		}

		public DataRoleTeam DefaultTeam
		{
			get { return this[DEFAULT_TEAM_ID]; }
		}

		public void CheckValid()
		{
			foreach (var team in teams.Values)
			{
				if (team != null)
				{
					team.CheckValid();
				}
			}
		}

		public void ReplaceMember(long oldserial, long income)
		{
			foreach (var team in teams.Values)
			{
				if (team != null)
				{
					team.ReplaceMember(oldserial, income);
				}
			}
		}

		public void SetTeam(DataRoleTeam team)
		{
			// Changes the id on the team passed in and replaces any team already stored under that
			// id.
			team.id = Math.Max(team.id, DEFAULT_TEAM_ID);
			teams[team.id] = team;
		}
	}

	[Serializable]
	public class DataTutorialHistory
	{
		public List<int> visitedTutorials = new List<int>();

		public DataTutorialHistory()
		{
		}

		public bool Contains(ConfTutorial tutorial)
		{
			return visitedTutorials.Contains(tutorial.id);
		}

		public void Add(ConfTutorial tutorial)
		{
			// Does not check for duplicates, unlike AddAll.
			visitedTutorials.Add(tutorial.id);
		}

		public void AddAll(DataTutorialHistory other)
		{
			foreach (var tutorialId in other.visitedTutorials)
			{
				if (!visitedTutorials.Contains(tutorialId))
					visitedTutorials.Add(tutorialId);
			}
		}

		public DataTutorialHistory Clone()
		{
			return new DataTutorialHistory { visitedTutorials = new List<int>(visitedTutorials) };
		}

		/// <summary>
		/// Compares in order, so [1,2] and [2,1] count as different; a null history and an empty
		/// one count as equal.
		/// </summary>
		public bool Different(DataTutorialHistory other)
		{
			if (visitedTutorials.Count == 0 && (other == null || other.visitedTutorials.Count == 0))
				return false;
			if (other == null)
				return true;

			if (visitedTutorials.Count != other.visitedTutorials.Count)
				return true;

			for (int i = 0; i < visitedTutorials.Count; ++i)
			{
				if (visitedTutorials[i] != other.visitedTutorials[i])
					return true;
			}
			return false;
		}
	}

	/*VIP系统所有的Data*/
	#region VIP
	[Serializable]
	public class DataVip
	{
		public int vip_exp;
		public int vip_gain_level;
		public SerializableDictionary<int, DataVipItem> vipItems = new SerializableDictionary<int, DataVipItem>();

		public long month_card_expired_time;
		[XmlIgnore]
		public int monthly_card_left_day;

		//vip 每日免费抽奖的操作
		public long last_vip_free_lottery_time;
		public int last_vip_free_lottery_count;

		//vip 每日的购买次数操作
		public int today_buy_money_count;
		public int today_buy_spirit_count;

		[XmlIgnore]
		public IEnumerable<DataVipItem> All
		{
			get { return vipItems.Values; }
		}

		/// <summary>
		/// Measures from midnight of the current day and stores the result in monthly_card_left_day
		/// as a side effect.
		/// </summary>
		public bool ShowMonthlyCardExpiredTimeLeft()
		{
			if (month_card_expired_time == 0)
				return false;

			var date = Bean<TimeMan>.Instance.CurTimeDate();
			DateTime date2 = new DateTime(date.Year, date.Month, date.Day);
			long month_card_left_second = month_card_expired_time - TimeUtil.DateToCTime(date2);
			if (month_card_left_second > 0)
			{
				// One day is subtracted, so 3.5 days of seconds (302400) gives 3 whole days and
				// then a stored value of 2.
				monthly_card_left_day = (int)(month_card_left_second / 86400L);
				monthly_card_left_day = Math.Max(0, monthly_card_left_day - 1);
			}
			else
			{
				monthly_card_left_day = 0;
			}

			return monthly_card_left_day > 0;
		}
		
		bool hasRefreshedVipLevelWhenGameInit = false;
		int vipLevel = 0;
		public int VipLevel
		{
			get
			{
				// The level is computed from vip_exp on the first read if no refresh has happened
				// yet.
				if (!hasRefreshedVipLevelWhenGameInit)
					RefreshVipExp(vip_exp);
				return vipLevel;
			}
		}
		
		public int VipMaxLevel
		{
			// Counts the level-0 row in the config as a level, so it subtracts one.
			get { return Config.vips.Count - 1; }
		}

		public ConfVip CurrentVip
		{
			get { return Config.Get<ConfVip>(VipLevel, false); }
		}

		/// <summary>
		/// Resets the claimable-award cache and builds one item for every VIP config row except id
		/// 0.
		/// </summary>
		public void OnInit()
		{
			hasRefreshNumOfAwardsNew = false;
			numOfAwardsNew = 0;
			foreach (var i in Config.vips.Values)
			{
				if (i.id == 0)
					continue;

				var dataVipItem = new DataVipItem(i);
				vipItems[i.id] = dataVipItem;
			}
		}

		public void RefreshVipInfo(int vip_exp, int vip_gain_level, long last_vip_free_lottery_time,
								   int last_vip_free_lottery_count, int today_buy_money_count, int today_buy_spirit_count)
		{
			this.vip_gain_level = vip_gain_level;
			this.last_vip_free_lottery_time = last_vip_free_lottery_time;
			this.last_vip_free_lottery_count = last_vip_free_lottery_count;
			this.today_buy_money_count = today_buy_money_count;
			this.today_buy_spirit_count = today_buy_spirit_count;
			RefreshVipExp(vip_exp);
			Bean<VipMan>.Instance.NotifyVipDataChange();
		}
		
		/// <summary>
		/// Keeps the id of the last row, in enumeration order, whose needCash is at or below the
		/// experience. With rows needing 0, 100 and 500, an experience of 300 gives the row needing
		/// 100. If no row matches, the previous level stays.
		/// </summary>
		public void RefreshVipExp(int vip_exp)
		{
			this.vip_exp = vip_exp;
			hasRefreshedVipLevelWhenGameInit = true;
			foreach (var confVip in Config.vips.Values)
			{
				if (this.vip_exp >= confVip.needCash)
					vipLevel = confVip.id;
			}

			// A claimed level can never be above the current level.
			if (vip_gain_level > vipLevel)
				vip_gain_level = vipLevel;
			RefreshAwardType();
		}
		
		public void RefreshAwardType()
		{
			// Reading VipLevel here does not recurse, because RefreshVipExp sets the refresh flag
			// before it calls this method.
			foreach (var item in vipItems.Values)
			{
				item.RefreshVipAwardType(VipLevel, vip_gain_level);
			}
		}

		bool hasRefreshNumOfAwardsNew = false;
		int numOfAwardsNew = 0;
		/// <summary>
		/// The count is cached; NumOfAwardNew computes it only on the first call after OnInit, and
		/// RefreshAwardType does not update it.
		/// </summary>
		public void RefreshNumOfAwardsNew()
		{
			hasRefreshNumOfAwardsNew = true;
			numOfAwardsNew = 0;
			foreach (var item in vipItems.Values)
			{
				if (item.awardType == DataVipItem.VipAwardType.AwardValidButUnGot)
					numOfAwardsNew++;
			}
		}
		
		public int NumOfAwardNew()
		{
			if (!hasRefreshNumOfAwardsNew) RefreshNumOfAwardsNew();
			return numOfAwardsNew;
		}

		public TimeSpan FreeLotteryTime(long curTime)
		{
			// Returns zero when no countdown is running; otherwise returns the span from now until
			// the next free lottery.
			if (!FreeLotteryCountDown(curTime))
				return TimeSpan.Zero;

			return TimeUtil.Span(last_vip_free_lottery_time + (long)CurrentVip.FreeLotteryInterval.TotalSeconds, curTime);
		}

		public bool FreeLotteryCountDown(long curTime)
		{
			// A countdown runs only when a past lottery time is recorded. For example, with a last
			// time of 1000, an interval of 600 seconds and a current time of 1300, it runs until
			// 1600.
			return last_vip_free_lottery_time > 0 && curTime < last_vip_free_lottery_time + (long)CurrentVip.FreeLotteryInterval.TotalSeconds;
		}
		
		public bool ExistFreeChance
		{
			get
			{
				var vipItem = CurrentVip;
				if (vipItem == null)
					return false;
				
				return vipItem.FreeLotteryInterval != TimeSpan.Zero;
			}
		}

		public int LeftFreeLotteryCount
		{
			// Clamped at 0 once more free rolls have been used than the current level allows.
			get { return Math.Max(CurrentVip.cash_lottery_free_roll_count - last_vip_free_lottery_count, 0); }
		}
	}

	//VIP 数据的baby们
	[Serializable]
	public class DataVipItem
	{
		public enum VipAwardType
		{
			AwardInvaild = 0,//! 奖励不可领取
			AwardValidAndGot = 1,//! 奖励可领取且已领取
			AwardValidButUnGot = 2,//! 奖励可领取但未领取
		}

		/// <summary>
		/// 配置表会预处理顺序
		/// </summary>
		public int level;
		public int needCash;
		public List<string> vipRights = new List<string>();
		public ConfVip.Bonus vipBonusShow;
		public List<ConfVip.Bonus> vipBonuses = new List<ConfVip.Bonus>();
		public string vipBonusShowName;

		//! 领取类型
		public VipAwardType awardType;

		public DataVipItem()
		{
			
		}

		/// <summary>
		/// Copies the rights into a new list, keeps the shown bonus, and leaves that bonus's id out
		/// of vipBonuses; with no shown bonus, -1 is used as the id to skip.
		/// </summary>
		public DataVipItem(ConfVip confVip)
		{
			this.level = confVip.id;
			this.needCash = confVip.needCash;
			foreach (var str in confVip.vipRights)
			{
				this.vipRights.Add(str);
			}
			this.vipBonusShow = confVip.vip_bonus_show;
			var bonusShowId = vipBonusShow != null ? vipBonusShow.id : -1;
			foreach (var bonus in confVip.vip_bonuses)
			{
				//! vip表 里奖励列表会包含奖励显示……所以为了不使奖励重复，
				//! 那么奖励显示会在vipBonuses里剔除
				if (bonus.id == bonusShowId)
					continue;

				vipBonuses.Add(bonus);
			}

			this.vipBonusShowName = confVip.vip_bonus_show_name;
		}

		/// <summary>
		/// 每天刷新就会执行
		/// </summary>
		public void RefreshVipAwardType(int curVipLevel, int curVipAwardGainLevel)
		{
			// With a current level of 3 and a claimed level of 1, level 4 is invalid, level 1 is
			// already got and level 2 is claimable but not got.
			awardType = level > curVipLevel ? VipAwardType.AwardInvaild : level <= curVipAwardGainLevel ? VipAwardType.AwardValidAndGot : 
				VipAwardType.AwardValidButUnGot;
		}
	}
	#endregion

	[Serializable]
	public class DataSerial
	{
		//! login返回的serial唯一标识
		public long login_serial;
		//! login返回的时间戳
		public long login_timestamp;
		//! 服务器的版本标识
		public string server_version;
		//! 资源版本标识
		public string resource_version;
		//! 客户端版本标识
		public string client_version;
		//! 好友信息的版本标志
		public long friend_timestamp;
		//! 邮件的版本标志
		public long mail_timestamp;
		//! 活动的版本标志
		public string activity_version;
		//! 公告的版本标志
		public string broadcast_version;
		//! 是否需要更新好友
		public bool need_sync_friend = false;
		//! 是否需要更新邮件
		public bool need_sync_mail = false;
		//! 是否需要更新活动
		public bool need_sync_activity = false;
		//! 是否需要更新广播
		public bool need_sync_broadcast = false;

		/// <summary>
		/// These accessors return the sync flags exactly as stored.
		/// </summary>
		public bool NeedSyncMail()
		{
			return need_sync_mail;
		}
		
		public bool NeedSyncFriend()
		{
			return need_sync_friend;
		}
		
		public bool NeedSyncActivity()
		{
			return need_sync_activity;
		}
		
		public bool NeedSyncBroadcast()
		{
			return need_sync_broadcast;
		}
	}

	public class DataServer
	{
		public const int SERVER_MODE_NORMAL = 0;
		public const int SERVER_MODE_APPSTORE = 1;
		public const int SERVER_MODe_DEVELOPMENT = 2;

		public int zoneid;
		public long userid;

		public int mode;
		public int serverid;
	}
    #endregion

	#region map data
	public class MapDungeon
	{
		/// <summary>
		/// Looks up the config each time it is read, using dungeonid.
		/// </summary>
		public ConfDungeon Dungeon { get { return Config.Get<ConfDungeon>(dungeonid, true); } }

		public MapRegion Region
		{
			get { return Bean<MapMan>.Instance.GetRegion(regionid); }
		}

		public int regionid;
		public int dungeonid;

		/// <summary>
		/// Gives an empty string when the dungeon config cannot be found.
		/// </summary>
		public string Name { get { var d = Dungeon; return d != null ? d.name : string.Empty; } }

		public static bool Equals(MapDungeon a, MapDungeon b)
		{
			// Two nulls are equal; otherwise the objects are equal only when both region and
			// dungeon ids match.
			return a == null && b == null || a != null && b != null && a.regionid == b.regionid && a.dungeonid == b.dungeonid;
		}
	}
	#endregion

	public struct VisualEffectContext
	{
		// 转换视觉效果的上下文环境的类
		public bool isSet;
		public int visualEffectId;

		public ConfMonsterAction.PlayAttack monsterAttack;

		public ConfVisualEffect VisualEffect
		{
			// Id 0 means no effect and gives null without a config lookup.
			get { return visualEffectId != 0 ? Config.Get<ConfVisualEffect>(visualEffectId, true) : null; }
		}
	}
}
