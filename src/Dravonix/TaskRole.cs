/*
 * Role purchase tasks: forwarding a payment order to the server, buying extra friend slots and
 * buying money. Billing is silent and rejects with the server's return code. Both buy tasks share
 * the BuySomeValue message and its reply, are told apart by a key (1 for friend slots, 4 for
 * money), and reject on a nonzero retcode.
 */
using LANRAREL.Realm.Data;
using LANRAREL.Realm;

namespace Dravonix
{
	public class TaskBilling : DravonixNetworkTaskBase
	{
		private string uid;
		private int channel;
		private long appid;
		private string appOrder;
		private long orderid;
		private int amount;
		private int serverid;
		private string ext;
                   
		#region Result

		public class Result	
		{
			public int amount;
			public int cash;
			public int vip_exp;
			public int cash_status;
			public long month_card_expired_time;
		}

		#endregion

		public TaskBilling(string uid, int channel, long appid, string appOrder, long orderid, int amount, int serverid, string ext)
		{
			this.uid = uid;
			this.channel = channel;
			this.appid = appid;
			this.appOrder = appOrder;
			this.orderid = orderid;
			this.amount = amount;
			this.serverid = serverid;
			this.ext = ext;
		}

		public bool NonePayRecordFound 
		{
			// Lets callers single out one rejection code that OnBilling_Re passes to
			// SetFinishReject.
			get { return GetRetCode() == 18002; }
		}

		public override bool IsSilent
		{
			get { return true; }
		}

		public override void LocalDebugRun()
		{
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.BILLING);
			Send(new Billing()
			{
				uid = uid,
				channel = channel,
				appid = appid,
				appOrder = appOrder,
				orderid = orderid,
				amount = amount,
				serverid = serverid,
				ext = ext
			});
			EndCommit();
		}

		private void OnBilling_Re(Billing_Re re)
		{
			// Any nonzero retcode rejects with that code. On success the amount is divided by 100
			// using integer division, e.g. 650 becomes 6.
			if (re.retcode != 0)
				SetFinishReject(re.retcode);
			else
				SetFinishAccept(new Result()
                    {
						amount = re.amount / 100,
						cash = re.cash,
						vip_exp = re.vip_exp,
						cash_status = re.cash_status,
						month_card_expired_time = re.month_card_expired_time
                    });
		}

	}

	public class TaskBuyFriendMaxSize : DravonixNetworkTaskBase
	{
		private const int BuyFriendMaxSize = 1;

		#region Result

		public class Result	
		{
			public int friendMaxByCoin;
			public int coinCost;
		}
		#endregion

		public TaskBuyFriendMaxSize()
		{
			
		}

		public override void LocalDebugRun()
		{
			// There must be at least one cost entry and enough cash for the first one. Adding one
			// batch of slots must also stay within the max: 20 + 5 against a max of 24 rejects,
			// while the same against 25 passes.
			if (Config.shopconst.extend_friend_slot_size_cost.Length > 0 && Bean<GameData>.Instance.net.role.cash >= Config.shopconst.extend_friend_slot_size_cost[0])
			{
			    if (Bean<GameData>.Instance.net.role.friend_max_by_cash + Config.shopconst.extend_friend_slot_size_number > Config.shopconst.extend_friend_slot_max_size)
			    {
					// The rejection code here reuses the key value 1.
					SetFinishReject(BuyFriendMaxSize);
			    }
			    else
			    {
					SetFinishAccept(new Result()
					    {
						    friendMaxByCoin = Bean<GameData>.Instance.net.role.friend_max_by_cash +Config.shopconst.extend_friend_slot_size_number,
							coinCost = Bean<RoleMan>.Instance.NextExtendFriendSizeCash(),
					    });
			    }
			}
			else
			{
			    SetFinishReject(BuyFriendMaxSize);
			}
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.BUY_SOME_VALUE);
			var req = new LANRAREL.Realm.BuySomeValue { key = BuyFriendMaxSize };
			Send(req);
			EndCommit();
		}

		protected void OnBuySomeValue_Re(LANRAREL.Realm.BuySomeValue_Re p)
		{
			// The reply must carry the same key, since both buy tasks use this message.
			Global.Assert(p.key == BuyFriendMaxSize);

			if (p.retcode != 0)
			{
				SetFinishReject(p.retcode);
			}
			else
			{
				// The reply's cash is the cost, and its value is the new friend slot total.
				SetFinishAccept(new Result()
			    {
				    coinCost = p.cash, 
					friendMaxByCoin = p.value
			    });
			}
		}
	}

	public class TaskBuyMoney : DravonixNetworkTaskBase
	{
		private const int BUY_MONEY = 4;

		#region Result

		public class Result	
		{
			public int money;
			public int coin_cost;
		}
		#endregion

		private int cashNeed;

		public TaskBuyMoney(int cashNeed)
		{
			this.cashNeed = cashNeed;
		}

		public override void LocalDebugRun()
		{
			// Local debug only checks cash against cashNeed. On success it reports the current
			// money and cash unchanged; otherwise it rejects with code 1.
			if (Bean<GameData>.Instance.net.role.cash >= cashNeed)
			{
			    SetFinishAccept(new Result()
			    {
				    money = Bean<GameData>.Instance.net.role.money,
                    coin_cost = Bean<GameData>.Instance.net.role.cash,
			    });
			}
			else
			{
				SetFinishReject( 1);
			}
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.BUY_SOME_VALUE);
			var req = new LANRAREL.Realm.BuySomeValue { key = BUY_MONEY };
			Send(req);
			EndCommit();
		}

		protected void OnBuySomeValue_Re(LANRAREL.Realm.BuySomeValue_Re p)
		{
			Global.Assert(p.key == BUY_MONEY);

			if (p.retcode != 0)
			{
				SetFinishReject(p.retcode);
			}
			else
			{
				// On success the reply's value is reported as money and its cash as the cost.
				SetFinishAccept(new Result()
			    {
					coin_cost = p.cash,
					money = p.value,
			    });
			}
		}
	}
}
