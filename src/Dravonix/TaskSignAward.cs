/*
 * Claims a sign-in award by sending a MuchAward request with category 2 and the sign gain count,
 * then gathers the currencies, cards and items from the reply. The structure matches
 * TaskLoginDayAward apart from the category and the meaning of the value. The local path returns a
 * Result that has zero currencies and empty lists.
 */
using System.Collections.Generic;

namespace Dravonix
{
	public class TaskSignAward : DravonixNetworkTaskBase
    {
		/// <summary>
		/// Sent as the request value; it holds the day number passed to the constructor.
		/// </summary>
		int sign_gain_times;

		protected TaskSignAward ()
        {
			// Prevent new type TaskSignAward() 
		}
	
		public class Result
        {
			public int signedAndGainedCount;
			public int cash;
			public int money;
			public int friendpoint;
			public readonly List<DataCard> cards = new List<DataCard>();
			public readonly List<DataItem> items = new List<DataItem>();
		}
	
		public TaskSignAward(int day)
            : base()
        {
			this.sign_gain_times = day;
		}
	
		public override void LocalDebugRun()
		{
			SetFinishAccept( new Result() );
		}
	
		protected override void RemoteTaskBegin ()
        {
			BeginCommit(TransactionType.MUCH_AWARD);
			
			LANRAREL.Realm.MuchAward p = new LANRAREL.Realm.MuchAward();
			// Category 2 sets this apart from the login-day award that uses the same message.
			p.category = 2;
			p.value = sign_gain_times;
			Send(p);
			
			EndCommit();
		}
	
	
		protected void OnMuchAward_Re(LANRAREL.Realm.MuchAward_Re p)
        {
			Result result = new Result();
			// The count reported back is the reply's value, which may differ from the one sent.
			result.signedAndGainedCount = p.value;
			result.cash = p.cash;
			result.money = p.money;
			result.friendpoint = p.friendpoint;
				
			// Cards and items are converted one by one and keep the order of the reply.
			foreach (LANRAREL.Realm.Data.GCard gCards in p.cards)
                result.cards.Add(NetDataUtil.ToCard(gCards));

			foreach (LANRAREL.Realm.Data.GItem gItems in p.items)
                result.items.Add(NetDataUtil.ToItem(gItems));

			SetFinishAccept( result );
		}
	}
}
