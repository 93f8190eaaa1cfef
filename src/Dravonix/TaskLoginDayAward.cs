/*
 * Claims a login-day award by sending a MuchAward request with category 4 and the award day id,
 * then collects the cash, money, friend points, cards and items from the reply. TaskSignAward uses
 * the same message with a different category and handles the reply the same way. The local path
 * returns only the requested day id and zero rewards.
 */
using System.Collections.Generic;

namespace Dravonix
{
	public class TaskLoginDayAward : DravonixNetworkTaskBase
    {
		// Output
		// Result.awardDayId
		// Result.cash
		// Result.money
		// Result.friendpoint
		// Result.cards
		// Result.items
		public class Result
        {
			public int awardDayId;
			public int cash;
			public int money;
			public int friendpoint;
			/// <summary>
			/// The lists are created with the Result and never replaced, so they are empty rather
			/// than null when nothing is granted.
			/// </summary>
			public readonly List<DataCard> cards = new List<DataCard>();
			public readonly List<DataItem> items = new List<DataItem>();
		}
	
		private int _awardDayId;

		public TaskLoginDayAward(int id) : base()
        {
			_awardDayId = id;
		}
	
		public override void LocalDebugRun()
        {
			SetFinishAccept( new Result { awardDayId = _awardDayId } );
		}
	
		protected override void RemoteTaskBegin()
        {
			BeginCommit(TransactionType.MUCH_AWARD);
			
			LANRAREL.Realm.MuchAward p = new LANRAREL.Realm.MuchAward();
			// The category picks which award this request claims; the value carries the day id.
			p.category = 4;
			p.value = _awardDayId;
			Send(p);
			
			EndCommit();
		}

		protected void OnMuchAward_Re(LANRAREL.Realm.MuchAward_Re p)
		{
			Result result = new Result();
			// The day id is read back from the reply, not copied from the request.
			result.awardDayId = p.value;
			result.cash = p.cash;
			result.money = p.money;
			result.friendpoint = p.friendpoint;
			foreach (LANRAREL.Realm.Data.GCard gCards in p.cards)
                result.cards.Add(NetDataUtil.ToCard(gCards));
			foreach (LANRAREL.Realm.Data.GItem gItems in p.items)
                result.items.Add(NetDataUtil.ToItem(gItems));
			SetFinishAccept(result);
		}
	}
}
