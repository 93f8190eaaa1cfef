/*
 * Works out whether the player can draw cards in the lottery, and how many draws their cash,
 * friend points, VIP level and lottery items allow. It also applies the server's draw result to
 * local state. All limits come from Config.shopconst. CommitLottery sends the draw through
 * NetworkMan, and on reply RecvLottery deducts the cost, advances lottery tasks, adds the drawn
 * cards and items and saves user data. OnInit must run first, because every method reads the
 * manager references it caches.
 */
using System;
using System.Linq;

namespace Dravonix
{
	//---------------------------------------------------
	// 抽卡、卡池相关
	//---------------------------------------------------
	public class LotteryMan : Bean<LotteryMan>
	{
		/// <summary>
		/// These singleton references stay null until OnInit fills them.
		/// </summary>
		GameData data;
		RoleMan role;
		CardMan cardMan;
		NetworkMan net;
		ItemMan itemMan;
		TaskMan taskMan;

		public LotteryMan()
		{
		}

		public override void OnInit()
		{
			this.data = Bean<GameData>.Instance;
			this.role = Bean<RoleMan>.Instance;
			this.cardMan = Bean<CardMan>.Instance;
			this.net = Bean<NetworkMan>.Instance;
			this.itemMan = Bean<ItemMan>.Instance;
			this.taskMan = Bean<TaskMan>.Instance;
		}

        //获取总的摇一摇数量
        public int GetSumRoll()
        {
            // Only cash and friend-point rolls are summed; GetMaxRollByVIPCash is not part of this
            // total.
            int count = 0;
            count += GetMaxRollByCash();
            count += GetMaxRollByFriend();
            return count;
        }

        //获取【资金点】的奖池 可摇数量
        public int GetMaxRollByVIPCash()
        {
            int count = 0;
            // Each VIP lottery item counts as one roll, even when the VIP level is below the cash
            // open limit.
            if(Config.shopconst.lottery_vip_item_id > 0)
                count += data.net.items.Count(Config.shopconst.lottery_vip_item_id);
            bool vipopen = data.net.vip.VipLevel >= Config.shopconst.lottery_vip_cash_open_limit;
            if(vipopen)
            {
                if(Config.shopconst.lottery_vip_max_cost > 0 && Config.shopconst.lottery_vip_cost > 0)
                {
                    // This uses the same ten-roll plus single-roll split as GetMaxRollByCash, with
                    // VIP prices; both prices must be positive before dividing.
                    if(data.net.role.cash >= Config.shopconst.lottery_vip_max_cost)
                        count += data.net.role.cash / Config.shopconst.lottery_vip_max_cost * 10;
                    if(data.net.role.cash >= Config.shopconst.lottery_vip_cost)
                        count += (data.net.role.cash % Config.shopconst.lottery_vip_max_cost) / Config.shopconst.lottery_vip_cost;
                }
            }
            return count;
        }

        //获取【资金点】的奖池 可摇数量
        public int GetMaxRollByCash()
        {
            int count = 0;
            if(Config.shopconst.lottery_cash_max_cost > 0 && Config.shopconst.lottery_cash_cost > 0)
            {
                // Each full ten-roll price counts as ten rolls, and the leftover buys single
                // rolls: cash 2500 with max cost 1000 and cost 100 gives 2500/1000*10 = 20 plus
                // (2500%1000)/100 = 5, so 25.
                if(data.net.role.cash >= Config.shopconst.lottery_cash_max_cost)
                    count += data.net.role.cash / Config.shopconst.lottery_cash_max_cost * 10; //10连摇
                if(data.net.role.cash >= Config.shopconst.lottery_cash_cost)
                    count += (data.net.role.cash % Config.shopconst.lottery_cash_max_cost) / Config.shopconst.lottery_cash_cost; //单摇
            }
            return count;
        }

        //获取【友情点】的奖池 可摇数量
        public int GetMaxRollByFriend()
        {
            int count = 0;
            if(Config.shopconst.lottery_friendpoint_max_cost > 0 && Config.shopconst.lottery_friendpoint_cost > 0)
            {
                // 730 points with max cost 200 and cost 50 give 3*10 = 30 plus 130/50 = 2, so 32.
                if(data.net.role.friendpoint >= Config.shopconst.lottery_friendpoint_max_cost)
                    count += data.net.role.friendpoint / Config.shopconst.lottery_friendpoint_max_cost * 10; //10连摇
                if(data.net.role.friendpoint >= Config.shopconst.lottery_friendpoint_cost)
                    count += (data.net.role.friendpoint % Config.shopconst.lottery_friendpoint_max_cost) / Config.shopconst.lottery_friendpoint_cost; //单摇
            }
            return count;
        }

		/// <summary>
		/// Returns None for an unrecognised type; a friend-point shortage also reports
		/// NotEnoughCash.
		/// </summary>
		public Result CanRoll( LotteryType type, bool isTenRoll )
		{

			if( type == LotteryType.LotteryType_Cash )
			{
				// Items for at least ten rolls (item count divided by items per roll is 10 or
				// more) pass both single and ten rolls without checking cash.
				if( Config.shopconst.lottery_item_id > 0 && Config.shopconst.lottery_item_count > 0
				    && data.net.items.Count( Config.shopconst.lottery_item_id ) / Config.shopconst.lottery_item_count >= 10 )
				{
					return Result.Success;
				}
				return  data.net.role.cash >= ( isTenRoll ? Config.shopconst.lottery_cash_max_cost : Config.shopconst.lottery_cash_cost ) ? Result.Success : Result.NotEnoughCash;
			}
			else if( type == LotteryType.LotteryType_VIP )
			{
                bool vipopen = data.net.vip.VipLevel >= Config.shopconst.lottery_vip_cash_open_limit;
				// VIP items are checked first, ten for a ten roll and one for a single roll; the
				// cash path applies only once VipLevel reaches the open limit.
				if( Config.shopconst.lottery_vip_item_id > 0 )
				{
					int need = data.net.items.Count( Config.shopconst.lottery_vip_item_id );
					if( isTenRoll && need >= 10 )
						return Result.Success;
					if( isTenRoll == false && need > 0 )
						return Result.Success;
				}
                if(vipopen == false)
                    return Result.NotEnoughCash;
				return data.net.role.cash >= ( isTenRoll ? Config.shopconst.lottery_vip_max_cost : Config.shopconst.lottery_vip_cost ) ? Result.Success : Result.NotEnoughCash;
			}
			else if( type == LotteryType.LotteryType_FriendShip )
			{
				return data.net.role.friendpoint >= ( isTenRoll ? Config.shopconst.lottery_friendpoint_max_cost : Config.shopconst.lottery_friendpoint_cost ) ? Result.Success : Result.NotEnoughCash;
			}
			return Result.None;
		}

		public Result CanRollByItem( bool isTenRoll )
		{
			// A ten roll needs ten times lottery_item_count items, so 2 per roll means 20.
			int rollCount = isTenRoll ? 10 : 1;

			if( Config.shopconst.lottery_item_id > 0 && Config.shopconst.lottery_item_count > 0
			    && data.net.items.Count( Config.shopconst.lottery_item_id ) >= rollCount * Config.shopconst.lottery_item_count )
			{
				return Result.Success;
			}

			return Result.NotEnoughCostItem;
		}

		public Result CanRollVipLotteryByItem( bool isTenRoll )
		{
			// VIP lottery items cost one per roll.
			int rollCount = isTenRoll ? 10 : 1;

			if( Config.shopconst.lottery_vip_item_id > 0
			    && data.net.items.Count( Config.shopconst.lottery_vip_item_id ) >= rollCount )
			{
				return Result.Success;
			}

            return Result.NotEnoughCostItem;
		}

		// 确认抽奖
		public WaitResult<CommitResult> CommitLottery( LotteryType type, bool isTenRoll, Action<TaskCardLottery.Result> onCompleted )
		{
			// The result always goes through RecvLottery first, so local state is updated before
			// onCompleted receives the processed result.
			return net.CommitWithLocalChangeAndSync<TaskCardLottery.Result>( new TaskCardLottery( type, isTenRoll ), result => {
				if( onCompleted != null )
				{
					onCompleted( this.RecvLottery( result ) );
					return;
				} 
				this.RecvLottery( result );
			}, null );
		}

		private TaskCardLottery.Result RecvLottery( TaskCardLottery.Result result )
		{
			// A null result changes nothing and is passed on as null.
			if( result == null ) 
				return null;
            // The cost is deducted according to how the server says the draw was paid; a free draw
            // spends nothing but stores the VIP free-lottery time and count from the result.
            if (result.cost_type == LotteryCostType.LotteryCostType_Cash)
            { //消耗资金点 抽的
                role.AddCash(-result.cost);
            }
            else if (result.cost_type == LotteryCostType.LotteryCostType_FriendShip)
            { //消耗友情点 抽的
                role.AddFriendPoint(-result.cost);
            }
            else if (result.cost_type == LotteryCostType.LotteryCostType_Item)
            { //消耗物品 抽的
                this.itemMan.CostItem(result.item_cost_id, result.cost);
            }
            else if (result.cost_type == LotteryCostType.LotteryCostType_Free)
            { //每日首次摇 免费的
                data.net.vip.last_vip_free_lottery_time = result.last_vip_free_lottery_time;
                data.net.vip.last_vip_free_lottery_count = result.last_vip_free_lottery_count;
            }

            // Task progress grows by result.count only for cash and friendship draws.
            if (result.lottery_type == LotteryType.LotteryType_Cash)
            { //资金点摇卡 触发 达成摇卡任务
                this.taskMan.RefreshOrUpdateTaskFinishValue(TaskFinishType.TASK_FINISH_CASH_LOTTERY_NUM, 0, result.count);
            }
            else if (result.lottery_type == LotteryType.LotteryType_FriendShip)
            { //友情点摇卡 触发 达成摇卡任务
                this.taskMan.RefreshOrUpdateTaskFinishValue(TaskFinishType.TASK_FINISH_FRIEND_LOTTERY_NUM, 0, result.count);
            }

            // The add outcome of each card is stored back on that card for the caller.
            for ( int i=0, cnt = result.cards.Count; i < cnt; ++i )
			{
				result.cards[i].CardAddResult = cardMan.AddCardAsNew( result.cards[i] );
			}

			foreach( var item in result.items )
			{
				itemMan.AddItemAsNew( item.id, item.count );
			}

            // Data is saved once, after all balances, cards and items are applied.
            Bean<UserMan>.Instance.WriteData();
			return result;
		}
	}
}
