/*
 * Client copy of the cook and damage leaderboards, the player's own entry per board, and the
 * timing that decides when to refetch them. NeedRefreshTopList is true while
 * ServerTopListHasChanged is set, or once more than a minute has passed since lastUpdateTime. The
 * flag is set by OnInit and OnDungeonOver, and nothing in this class clears it. The board lists
 * are replaced by the OnReset methods and extended by the Extra variants. DataRankingItem converts
 * a network GRank and builds DataCard icons, each taking a fresh serial from the shared card
 * serial counter.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LANRAREL.Realm.Data;

namespace Dravonix
{
	[Serializable]
	public class DataRanking
	{
		public SerializableList<DataRankingItem> cookTopLists = new SerializableList<DataRankingItem>();
		public SerializableList<DataRankingItem> damageTopLists = new SerializableList<DataRankingItem>();
		public SerializableList<DataRankingItem> myRankInfo = new SerializableList<DataRankingItem>();	// 各个榜单中自己的排名信息

		/// <summary>
		/// Only OnInit assigns this within the class.
		/// </summary>
		public DateTime lastUpdateTime;

		public bool ServerTopListHasChanged	{ get; set; }

		[XmlIgnore]
		public IEnumerable<DataRankingItem> CookRankList 
		{ 
			get { return cookTopLists; } 
		}

		[XmlIgnore]
		public IEnumerable<DataRankingItem> DamageRankList 
		{
			get { return damageTopLists; } 
		}

		public DataRanking()
		{
		}

		/**
		 * 排行榜的逻辑初始化 - 每次玩家登陆时必须调用一次
		 **/
		public void OnInit()
		{
			lastUpdateTime = Bean<TimeMan>.Instance.CurTimeDate();
			ServerTopListHasChanged = true;
		}

		// 是否需要从远端刷新
		public bool NeedRefreshTopList()
		{
			// 1. 服务器排行榜已改变
			if (ServerTopListHasChanged)
			{
				return true;
			}

			// 2. 距离上次刷新是否过了一定的间隔 
			return (Bean<TimeMan>.Instance.CurTimeDate() - lastUpdateTime).TotalMinutes > 1; ;
		}

		/**
		 * 获取我的排名信息
		 **/
		public DataRankingItem GetMyRankInfo(ConfTopList.TopListType type)
		{
			DataRankingItem myRank = null;
			// Returns the first non-null entry of the requested type, or null; GetMyRank turns
			// that null into 0.
			foreach (var rank in myRankInfo)
			{
				if (rank != null && rank.type == type)
				{
					myRank = rank;
					break;
				}
			}
			return myRank;
		}

		/**
		 * 获取我的名次
		 **/
		public int GetMyRank(ConfTopList.TopListType type)
		{
			DataRankingItem myRank = GetMyRankInfo(type);
			if (myRank == null)
				return 0;
			return myRank.rank;
		}

		/**
		 * 获取排行奖励对象
		 **/
		public ConfTopListBonus GetRankingBonus(ConfTopList.TopListType type, int level)
		{
			// Returns the first bonus whose inclusive level range contains level, following the
			// config collection's iteration order. Any other board type, or no matching range,
			// returns null.
			if (type == ConfTopList.TopListType.TOP_LIST_COOK)
			{
				foreach (var bonusConf in Config.cooktoplistbonuses.Values)	// 组卡榜
				{
					if (bonusConf.level_range.level_min <= level && bonusConf.level_range.level_max >= level)
					{
						return bonusConf;
					}
				}
			}
			else if (type == ConfTopList.TopListType.TOP_LIST_DAMAGE)
			{
				foreach (var bonusConf in Config.damagetoplistbonuses.Values)	// 高伤榜
				{
					if (bonusConf.level_range.level_min <= level && bonusConf.level_range.level_max >= level)
					{
						return bonusConf;
					}
				}
			}

			return null;
		}

		/**
		 * 更新我的排名信息
		 **/
		public void OnResetRankingMyRank(IEnumerable<DataRankingItem> myRanks)
		{
			// A new list instance is created, so enumerables handed out earlier keep the old
			// contents.
			myRankInfo = new SerializableList<DataRankingItem>();
			foreach (DataRankingItem rank in myRanks)
			{
				myRankInfo.Add(rank);
			}
		}

		/**
		 * 重置组卡榜
		 **/
		public void OnResetRankingCookList(IEnumerable<DataRankingItem> list)
		{
			// Same replace-with-new-list rule as the own-rank list; CookRankList returns this
			// instance directly.
			cookTopLists = new SerializableList<DataRankingItem>();
			foreach (DataRankingItem rankItem in list)
			{
				cookTopLists.Add(rankItem);
			}
		}

		/**
		 * 重置高伤榜
		 **/
		public void OnResetRankingDamageList(IEnumerable<DataRankingItem> list)
		{
			damageTopLists = new SerializableList<DataRankingItem>();
			foreach (DataRankingItem rankItem in list)
			{
				damageTopLists.Add(rankItem);
			}
		}

		public void OnResetExtraRankingCookList(IEnumerable<DataRankingItem> list)
		{
			// The Extra variants append to the current list without clearing it, and do nothing
			// when the list is null.
			if (cookTopLists == null)
			{
				return;
			}
			foreach (DataRankingItem rankItem in list)
			{
				cookTopLists.Add(rankItem);
			}
		}

		public void OnResetExtraRankingDamageList(IEnumerable<DataRankingItem> list)
		{
			if (damageTopLists == null)
			{
				return;
			}
			foreach (DataRankingItem rankItem in list)
			{
				damageTopLists.Add(rankItem);
			}
		}

        // 副本结束: 标记排行榜需要刷新
		public void OnDungeonOver(DataRankingItem rank)
		{
            // Ignores entries with type NONE or roleId 0, which are the default-constructor
            // values; the types are compared as ints.
            if ((int)rank.type == (int)ConfTopList.TopListType.TOP_LIST_NONE || rank.roleId == 0)
            {
                return;
            }

			ServerTopListHasChanged = true;
		}
	}

	[Serializable]
	public class DataRankingItem
	{
        public ConfTopList.TopListType type;
        public int rankId;
        public string roleName;
        public int roleLevel;
        public long roleId;
        public int rank;
        public int old_rank;
        public long value;
        public List<DataRankingItemTeam> team;

        public DataRankingItem()
        {
            // These defaults make a default-constructed item ignored by OnDungeonOver, and give it
            // an empty, non-null team.
            this.type = ConfTopList.TopListType.TOP_LIST_NONE;
            this.rankId = 0;
            this.roleId = 0;
            this.roleName = String.Empty;
            this.roleLevel = 0;
            this.rank = 0;
            this.old_rank = 0;
            this.value = 0;
            this.team = new List<DataRankingItemTeam>();
        }
        public DataRankingItem(GRank rankInfo)
        {
            // The network type number is cast straight into the enum, so a value with no matching
            // member is kept as is.
            this.type = (ConfTopList.TopListType)rankInfo.type;
            this.rankId = rankInfo.rankid;
            this.roleName = rankInfo.name;
            this.roleId = rankInfo.id;
            this.roleLevel = rankInfo.level;
            this.value = rankInfo.value;
            this.rank = rankInfo.rank;
            this.old_rank = rankInfo.old_rank;
            this.team = new List<DataRankingItemTeam>();
            foreach (var r in rankInfo.team)
            {
                this.team.Add(NetDataUtil.ToRankingItemTeamData(r));
            }
        }

        /// <summary>
        /// 玩家头像
        /// </summary>
        public DataCard RankingRoleIconCard()
        {
            // Builds a card from the first team member only, and returns null for an empty or null
            // team. Each call increments the shared nextserial, so repeated calls yield cards with
            // different serials.
            if (team != null && team.Count > 0)
            { 
                var nserial = Bean<GameData>.Instance.net.card.nextserial++;
                return new DataCard(nserial,
                                    team[0].card_id,
                                    team[0].card_level,
                                    0,
                                    team[0].card_evolve,
                                    team[0].card_equipe_slot1,
                                    team[0].card_equipe_slot2,
                                    team[0].card_equipe_slot3,
                                    team[0].card_equipe_slot4);
            } 
            return null;
        }

        public IEnumerable<DataCard> RankingTeamIconCards()
        {
            // An iterator, so serials are consumed only while enumerating. Each re-enumeration
            // consumes new serials and yields new DataCard instances.
            foreach (var item in team)
            {
                var nserial = Bean<GameData>.Instance.net.card.nextserial++;
                yield return new DataCard(nserial, 
                                          item.card_id, 
                                          item.card_level, 
                                          0, 
                                          item.card_evolve, 
                                          item.card_equipe_slot1, 
                                          item.card_equipe_slot2, 
                                          item.card_equipe_slot3, 
                                          item.card_equipe_slot4);
            }
        }
    }


    /// <summary>
    /// One team member's card id, level, evolve and four equip slots, mapped into DataCard by the
    /// icon builders above.
    /// </summary>
    public class DataRankingItemTeam
    {
        public int card_id;
        public int card_level;
        public int index;
        public int card_evolve;
        public int card_equipe_slot1;
        public int card_equipe_slot2;
        public int card_equipe_slot3;
        public int card_equipe_slot4;

        public DataRankingItemTeam() {
        }
    }

}
