/*
 * Handles the player role: checks for buying SP, friend slots and gold with cash; gains of gold,
 * cash, friend points, medals, experience and dungeon awards; and SP recovery over time. The
 * public Add methods first confirm through UserMan that a role exists, and otherwise only log an
 * error. The private Impl methods change the role values in GameData and only warn when a value
 * goes below zero. Purchases go through Commit methods to NetworkMan, and their Recv handlers
 * apply the server's result, update tasks, save user data and raise OnRoleStatusChange.
 */
namespace Dravonix
{
	using System;

	/// <summary>
	/// 包含与角色状态相关的用户操作和属性访问
	/// </summary>
	public class RoleMan : Bean<RoleMan>
	{
		[LeakCheck] 
		public Action OnRoleStatusChange; // < 角色属性改变，游戏会自动调用一次进行初始化。

		NetworkMan net;
		GameData data;

		public RoleMan()
		{}

		public override void OnInit()
		{
			net = Bean<NetworkMan>.Instance;
			data = Bean<GameData>.Instance;

			// Each timer tick runs OnTimerTick, the only path in this class that recovers SP over
			// time.
			Bean<TimeMan>.Instance.TimerEvent += OnTimerTick;
		}

		public Result CanBuySp( int cashNeed )
		{
			if( data.net.role.cash < cashNeed )
			{
				return Result.NotEnoughCash;
			}
			return Result.Success;
		}

		public Result CanBuyFriendSize()
		{
			// The next extension must fit under the cap: with 15 slots bought, a step of 5 and a
			// maximum of 20 it is allowed, but at 20 the next step reaches 25 and is refused.
			if( data.net.role.friend_max_by_cash + Config.shopconst.extend_friend_slot_size_number 
				> Config.shopconst.extend_friend_slot_max_size )
				return Result.FriendSizeReachedMaxSize;
			
			if( data.net.role.cash < NextExtendFriendSizeCash() )
			{
				return Result.NotEnoughCash;
			}
			
			return Result.Success;
		}

		public Result CanBuyMoney()
		{
			int buyMoneyCount = Bean<GameData>.Instance.net.vip.today_buy_money_count;
			ConfVip vip = Bean<GameData>.Instance.net.vip.CurrentVip;

			int buyMoneyCountLimit = vip.buy_money_count;
			// The price of the next purchase depends on how many times gold was already bought
			// today.
			int nextMoneyCash = Config.shopconst.GetBuyMoneyCash( buyMoneyCount );

			// Refused when today's count is above the current VIP level's buy_money_count.
			if( buyMoneyCount > buyMoneyCountLimit )
			{
				return Result.BuyMoneyReachedMaxSize;
			}

			if( data.net.role.cash < nextMoneyCash )
			{
				return Result.NotEnoughCash;
			}

			return Result.Success;
		}

		public int NextExtendFriendSizeCash()
		{
			// The price depends on how many extensions were already bought, derived from the slots
			// bought with cash.
			return Config.shopconst.GetExtendFriendSizeCount( CurrentFriendSizeExtendCount() );
		}

		/// <summary>
		/// 每日登录好友点数,当前已领，就返回 false
		/// </summary>
		/// <returns></returns>
		public bool HasDailyFriendPoint()
		{
			// Returns false without a role or when no friend points from friends are pending.
			return data.hasRole && data.net.loginfriendpoint.from_friend_count != 0;
		}

		public int GetDailyFriendPoint()
		{
		    return data.hasRole ? data.net.loginfriendpoint.from_friend_count : 0;
		}

		public bool HasLoginHelpFriendPoint()
		{
			return data.hasRole && data.net.loginfriendpoint.from_help != 0;
		}

		/// <summary>
		/// 每日登录参战 好友数 * config const 的值
		/// </summary>
		/// <returns></returns>
		public int GetHelpElseFriendPoint()
		{
			return data.hasRole ? data.net.loginfriendpoint.from_help : 0;
		}

		public int GetElseFriendHelped()
		{
			return data.hasRole ? data.net.loginfriendpoint.friend_helped : 0;
		}

		public int GetLevel()
		{
			return data.hasRole ? data.net.role.level : 0;
		}

		/// <summary>
		/// 加金币
		/// </summary>
		/// <param name="money">加的金币</param>
		public void AddMoney( int money )
		{
			if( this.CheckCanChangeProperty() )
				AddMoneyImpl( money );
		}

		/// <summary>
		/// 加钞票
		/// </summary>
		/// <param name="cash">加的钞票</param>
		public void AddCash( int cash )
		{
			if( this.CheckCanChangeProperty() )
				AddCashImpl( cash );
		}

		/// <summary>
		/// 设置钞票总数
		/// </summary>
		/// <param name="cash">设置的钞票</param>
		public void SetCash(int cash)
		{
			if (this.CheckCanChangeProperty())
				SetCashImpl(cash);
		}

		/// <summary>
		/// 不知道用途
		/// </summary>
		/// <param name="cash">Cash.</param>
		public void AddChargedCash( int cash )
		{
			if( this.CheckCanChangeProperty() )
				AddChargedCashImpl( cash );
		}

		/// <summary>
		/// 加好友点
		/// </summary>
		/// <param name="points"></param>
		public void AddFriendPoint( int points )
		{
			if( this.CheckCanChangeProperty() )
				AddFriendPointImpl( points );
		}

		/// <summary>
		/// 加徽章
		/// </summary>
		/// <param name="medal"></param>
		public void AddMedal( int medal )
		{
			if( this.CheckCanChangeProperty() )
				AddMedalImpl( medal );
		}

		/// <summary>
		/// 增加副本奖励。
		/// </summary>
		/// <param name="award">Award.</param>
		public void AddDungeonAward( DataDungeon.Award award, int extraMoney, bool gotFullClearAward )
		{
			if( this.CheckCanChangeProperty() )
			{
				// Extra money is added on top of the award's money; experience uses the role's own
				// level-up calculation through AddExpImpl.
				AddMoneyImpl( award.money + extraMoney );
				AddExpImpl( award.exp );
				AddFriendPointImpl( award.friendpoint );

				// Full-clear cash is always added; the item is added only when its id and count
				// are both positive. The card is added only for a positive id, built from the
				// award's serial, id and level with every other stat zero.
				if( gotFullClearAward )
				{
					AddCashImpl( award.fullClearCashAward );
					if( award.fullClearItemAwardCount > 0 && award.fullClearItemAwardId > 0 )
						Bean<ItemMan>.Instance.AddItemAsNew( award.fullClearItemAwardId, award.fullClearItemAwardCount );
					if( award.fullClearCardAwardId > 0 )
					{
						var card = new DataCard( award.fullClearCardAwardSerial
						                        , award.fullClearCardAwardId, award.fullClearCardAwardLevel 
						                        , 0, 0, 0, 0, 0, 0);
						Bean<CardMan>.Instance.AddCardAsNew( card );
					}
				}
			}
		}

		public void AddDungeonSpOnFail( int sp )
		{
			// A zero change is skipped; negative values still reach the role's AddSp.
			if( sp != 0 )
				AddSp( sp );
		}

		public void AddSp( int spInc )
		{
			data.net.role.AddSp( spInc, Bean<TimeMan>.Instance.CurTime() );
		}


		/// <summary>
		/// 加经验
		/// </summary>
		/// <param name="expinc"></param>
		public void AddExp( int expinc )
		{
			// Unlike the public Add methods, this skips CheckCanChangeProperty and asserts that a
			// role exists.
			Global.Assert( data.HasRole );

			int initlevl = data.net.role.level;
			// The out parameters write the new level and exp straight into the role.
			RoleMan.CalculateAddExpLevelup( data.net.role.level, data.net.role.exp, expinc, out data.net.role.level, out data.net.role.exp );
			if( data.net.role.level > initlevl )
			{

				// On a level-up, tasks refresh and then the SP bonus of the final level is added
				// once, even when several levels were gained.
				Bean<TaskMan>.Instance.RefreshTasks( true );

				ConfRoleLevel add_sp_conf = Config.Get<ConfRoleLevel>( data.net.role.level, false );
				if( add_sp_conf != null )
				{
					AddSp( add_sp_conf.sp_increase );
				}
			}
		}

		public void DebugApplyRoleLevel( int value )
		{
			Global.Assert( data.HasRole );
			// The level is clamped to 1..max_level and exp is reset to 0; no SP bonus is granted
			// here.
			int level = MathUtil.Clamp( value, 1, Config.roleconst.max_level );
			data.net.role.level = level;
			data.net.role.exp = 0;

			Bean<TaskMan>.Instance.RefreshTasks( true );
		}

		/// <summary>
		/// UI同步
		/// </summary>
		public void BroadCastChangeEvent()
		{
			if( OnRoleStatusChange != null )
			{
				OnRoleStatusChange();
			}
		}

		/// <summary>
		/// 和服务器交易
		/// </summary>
		/// <param name="cashNeed"></param>
		public WaitResult<CommitResult> CommitBuySp( int cashNeed )
		{
			// CanBuySp must hold; the real cost and new SP come from the reply handled by
			// RecvBuySp.
			Global.Assert( CanBuySp( cashNeed ) );
			return net.CommitWithLocalChangeAndSync<TaskBuySp.Result>( new TaskBuySp( cashNeed )
				, result => RecvBuySp( result ), null );
		}

		public WaitResult<CommitResult> CommitBuyFriendMaxSize()
		{
			Global.Assert( CanBuyFriendSize() );
			return net.CommitWithLocalChangeAndSync<TaskBuyFriendMaxSize.Result>( new TaskBuyFriendMaxSize()
				, result => RecvBuyFriendMaxSize( result ), null );
		}

		public WaitResult<CommitResult> CommitBuyMoney( int cashNeed )
		{
			Global.Assert( CanBuyMoney() );
			return net.CommitWithLocalChangeAndSync<TaskBuyMoney.Result>( new TaskBuyMoney( cashNeed )
				, result => RecvBuyMoney( result ), null );
		}

		private void RecvBuySp( TaskBuySp.Result result )
		{
			Global.Assert( result != null && !( data.net.role.cash < result.coin_cost ) );
			// Cost and SP come from the server's reply, not from the cashNeed that was sent;
			// today's SP purchase count then rises by one.
			data.net.role.cash -= result.coin_cost;
			data.net.role.sp = result.sp;
			data.net.vip.today_buy_spirit_count++;
			Bean<TaskMan>.Instance.RefreshOrUpdateTaskFinishValue( TaskFinishType.TASK_FINISH_BUY_SPRITE_NUM, 0, 1 );
			Bean<TaskMan>.Instance.RefreshTasks( true );
			Bean<UserMan>.Instance.WriteData();
			BroadCastChangeEvent();
		}

		private void RecvBuyFriendMaxSize( TaskBuyFriendMaxSize.Result result )
		{
			Global.Assert( result != null && !( data.net.role.cash < result.coinCost ) );
			data.net.role.cash -= result.coinCost;
			// The slot count is replaced with the server's value, and friend listeners are
			// notified before the role broadcast.
			data.net.role.friend_max_by_cash = result.friendMaxByCoin;
			Bean<UserMan>.Instance.WriteData();
			Bean<FriendMan>.Instance.NotifyFriendDataChange();
            BroadCastChangeEvent();
		}

		private void RecvBuyMoney( TaskBuyMoney.Result result )
		{
			Global.Assert( result != null && !( data.net.role.cash < result.coin_cost ) );
			data.net.role.cash -= result.coin_cost;
			// Gold is added, and today's count, which prices the next purchase in CanBuyMoney,
			// rises by one.
			data.net.role.money += result.money;
			data.net.vip.today_buy_money_count++;
			Bean<TaskMan>.Instance.RefreshOrUpdateTaskFinishValue( TaskFinishType.TASK_FINISH_BUY_CASH_NUM, 0, 1 );
			Bean<TaskMan>.Instance.RefreshTasks( true );
			Bean<UserMan>.Instance.WriteData();
			BroadCastChangeEvent();
		}

		void OnTimerTick()
		{
			// Saving and broadcasting happen only when SP actually recovered, so idle ticks write
			// nothing.
			if( UpdateSpByTime() )
			{
				Bean<UserMan>.Instance.WriteData();
				BroadCastChangeEvent();
			}
		}

		static void CalculateAddExpLevelup( int initlevel, int initexp, int addexp, out int resultLevel, out int resultExp )
		{
			// Exp carries over level by level and stops at max_level with the remainder kept.
			// Example: level 3, exp 50, adding 200, with exp_max 100 at level 3 and 120 at level
			// 4, gives 250 → 150 at level 4 → 30 at level 5, provided level 5's exp_max is at
			// least 30. Exp exactly equal to exp_max does not level up.
			int needExp = initexp + addexp;
			int level = initlevel;
			while( needExp > 0 && level + 1 <= Config.roleconst.max_level )
			{
				ConfRoleLevel initLevelExpLimtConf = Config.Get<ConfRoleLevel>( level, true );
				Global.Assert( initLevelExpLimtConf != null );
				if( needExp > initLevelExpLimtConf.exp_max )
				{
					needExp -= initLevelExpLimtConf.exp_max;
					++level;
				}
				else
				{
					break;
				}
			}
			resultLevel = level;
			resultExp = needExp;
		}

		int CurrentFriendSizeExtendCount()
		{
			// Counts the extensions bought so far: 15 slots with a step of 5 gives 3.
			return data.net.role.friend_max_by_cash / Config.shopconst.extend_friend_slot_size_number;
		}

		bool CheckCanChangeProperty()
		{
			// When UserMan reports no role, this logs RoleNotExist and the caller skips the change
			// without further notice.
			if( !Bean<UserMan>.Instance.HasRole() )
			{
				LogMan.Error( "RoleOperation Fail: {0}", Result.RoleNotExist );
				return false;
			}
			return true;
		}

		/// <summary>
		/// 加钱操作的实现
		/// </summary>
		/// <param name="money">加的钱.</param>
		private void AddMoneyImpl( int money )
		{
			// The balance is not clamped; a negative result is kept and only logged, as in the
			// other Impl methods.
			data.net.role.money += money;
			if( data.net.role.money < 0 )
				LogMan.Warning( "Process AddMoneyImpl {0}: result money = {1} < 0", money, data.net.role.money );
		}

		/// <summary>
		/// 加越南盾
		/// </summary>
		/// <param name="cash">Cash.</param>
		private void AddCashImpl( int cash )
		{
			data.net.role.cash += cash;
			if( data.net.role.cash < 0 )
			{
				LogMan.Warning( "Process AddCashImpl {0}: result coin = {1} < 0", cash, data.net.role.cash );
			}
		}

		/// <summary>
		/// 设置钞票
		/// </summary>
		/// <param name="cash">Cash.</param>
		private void SetCashImpl(int cash)
		{
			// Replaces the balance rather than adding to it.
			data.net.role.cash = cash;
			if (data.net.role.cash < 0)
			{
				LogMan.Warning("Process SetCashImpl {0}: result coin = {1} < 0", cash, data.net.role.cash);
			}
		}

		/// <summary>
		/// 还不知道作用 TmaCoinAdd
		/// </summary>
		/// <param name="cash">Cash.</param>
		private void AddChargedCashImpl( int cash )
		{
			data.net.role.chargedCash += cash;
		
			if( data.net.role.chargedCash < 0 )
			{
				LogMan.Warning( "Process AddCashAddImpl {0}: result coinadd = {1} < 0", cash, data.net.role.chargedCash );
			}
		}

		private void AddFriendPointImpl( int points )
		{
			data.net.role.friendpoint += points;
			if( data.net.role.friendpoint < 0 )
			{
				LogMan.Warning( "Process AddFriendPointImpl {0}: result friendpoint = {1} < 0", points, data.net.role.friendpoint );
			}
		}

		private void AddMedalImpl( int medal )
		{
			data.net.role.medal += medal;
			if( data.net.role.medal < 0 )
			{
				LogMan.Warning( "Process AddMedalImpl {0}: result medal = {1} < 0", medal, data.net.role.medal );
			}
		}

		private void AddExpImpl( int exp )
		{
			int lv;
			int resultExp;
			bool lvup;
			// The role's CaclulateAddExp returns the new level, the new exp and whether a level-up
			// happened.
			data.net.role.CaclulateAddExp( exp, out lv, out resultExp, out lvup );
			data.net.role.level = lv;
			data.net.role.exp = resultExp;

			// Here the SP bonus is added before tasks refresh, the reverse of the order in AddExp.
			if( lvup )
			{
				ConfRoleLevel add_sp_conf = Config.Get<ConfRoleLevel>( lv, false );
				if( add_sp_conf != null )
				{
					AddSp( add_sp_conf.sp_increase );
				}
				Bean<TaskMan>.Instance.RefreshTasks( true );
			}
		}

		bool UpdateSpByTime()
		{
			// SP recovers only when a role exists, time is calibrated, SP is not full and the
			// elapsed time yields at least one point.
			if( CanUpdateSpByTime() )
			{
				if( !data.net.role.IsSpFull )
				{
					var curTime = Bean<TimeMan>.Instance.CurTime();
					int spInc = data.net.role.CalculateSpRecover( curTime );
					if( spInc > 0 )
					{
						data.net.role.SpRecoverByTime( curTime );
						return true;
					}
				}
			}

			return false;
		}

		bool CanUpdateSpByTime()
		{
			return Bean<UserMan>.Instance.HasRole() && Bean<TimeMan>.Instance.IsTimeCalibrated();
		}
	}
}
