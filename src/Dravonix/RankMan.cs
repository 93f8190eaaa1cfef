/*
 * Fetches the leaderboards from the server and stores them in GameData, with the extra lists
 * sorted by rank, then raises OnTopListDataChange and saves. On every config load it also rebuilds
 * the list of dungeons tied to a leaderboard. That list decides when a repeat run's gold drops are
 * skipped.
 */
using System;
using System.Collections.Generic;

namespace Dravonix
{
	//---------------------------------------------------
	// 排行榜相关
	//---------------------------------------------------
	public class RankMan : Bean<RankMan>
	{
		GameData data;
		NetworkMan net;

		[LeakCheck] // < 排行数据有变化
		public Action OnTopListDataChange;

		public RankMan()
		{
		}

		public override void OnInit()
		{
			data = Bean<GameData>.Instance;
			net = Bean<NetworkMan>.Instance;
			// The related dungeon ids fill only when config loads; until then
			// IsDungeonAwardsIgnoredByTopList returns false.
			Config.OnConfigLoad += OnConfigLoad;
		}

		void OnConfigLoad()
		{
            //关联副本Id
            topListRelatedDungeonIds = new List<int>();
            foreach( var item in Config.toplists.Values )
            {
                topListRelatedDungeonIds.Add( item.dungeonid );
            }
		}

        //关联副本Id
		List<int> topListRelatedDungeonIds = new List<int>();

		//------ 关卡金币掉落 排行榜相关金币掉落 -------
		public bool IsDungeonAwardsIgnoredByTopList( int dungeonId )
		{
			//注意 ，如果和金币有关，那么还需要关联金币倍增数据才对
			//==>>这里还需要显示金币掉落，所以优化 ：查询这次的掉落是不是排行榜奖励，且次数是不是price_times有效值，那么忽略此次的金币掉落计算。

            //关卡是否为排行榜关联
			bool IsRelatedDungeonId =  topListRelatedDungeonIds.Contains( dungeonId );  
			// Drops are ignored only for a leaderboard dungeon entered more than once today; the
			// first entry still counts.
			bool LimitPriceTimes = data.net.dungeons.GetDungeonTodayEnterCount( dungeonId ) > 1;
            return IsRelatedDungeonId && LimitPriceTimes; //都是才忽略此次的金币掉落计算
		}
		public bool NeedRefreshTopList
		{
			get { return data.net.ranking.NeedRefreshTopList(); }
		}

		public WaitResult<CommitResult> CommitRequireTopListData( Action onResult )
		{
            //请求 排行榜
            data.net.ranking.ServerTopListHasChanged = false;
            // The server-changed flag is cleared before sending, and onResult runs only after
            // RecvTopLists has stored the lists.
            return net.Commit<TaskTopList.Result>( new TaskTopList(), re => {
                RecvTopLists( re );
                onResult();
            });
		}

		public void NotifyTopListDataChange()
		{
			if( OnTopListDataChange != null )
				OnTopListDataChange();
		}

        //收到 排行榜协议
		void RecvTopLists( TaskTopList.Result re )
		{
			Global.Assert( data.HasRole == true, "GameData.HasRole" );
			data.net.ranking.lastUpdateTime = Bean<TimeMan>.Instance.CurTimeDate();

			data.net.ranking.OnResetRankingMyRank( re.myRankInfo );

			data.net.ranking.OnResetRankingCookList( re.cookList );
			// Extra lists are sorted before storing; the main lists keep the server's order.
			re.extraCookList.Sort( SortByRankLevel );
			data.net.ranking.OnResetExtraRankingCookList( re.extraCookList );

			data.net.ranking.OnResetRankingDamageList( re.damageList );
			re.extraDamageList.Sort( SortByRankLevel );
			data.net.ranking.OnResetExtraRankingDamageList( re.extraDamageList );

			NotifyTopListDataChange();
			Bean<UserMan>.Instance.WriteData();
		}

		/// <summary>
		/// Sorts ascending, so rank 1 comes before rank 3 because 1 - 3 is negative.
		/// </summary>
		static public int SortByRankLevel( DataRankingItem a, DataRankingItem b )
		{
			return a.rank - b.rank;
		}
	}
}
