/*
 * Claims the award for a gallery group through the shared MuchAward message, using category 3 and
 * the group id as the value. The returned currencies, cards and items are then collected into a
 * Result.
 */
using System.Collections.Generic;
using LANRAREL.Realm;
using LANRAREL.Realm.Data;

namespace Dravonix
{
	public class TaskGalleryAward : DravonixNetworkTaskBase
	{
		#region Result

		public class Result
		{
			public int group;
			public int cash;
			public int money;
			public int friendpoint;
			public readonly List<DataCard> cards = new List<DataCard>();
			public readonly List<DataItem> items = new List<DataItem>();
		}

		#endregion


		private int groupId;
		

		public TaskGalleryAward( int id )
		{
			groupId = id;
		}

		public override void LocalDebugRun()
		{
			// Local debug returns only the group id, with no rewards.
			SetFinishAccept(new Result()
			    {
					group = groupId
                });
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.MUCH_AWARD);
			var req = new MuchAward { category = 3, value = groupId };
			Send(req);
			EndCommit();
		}

		protected void OnMuchAward_Re(MuchAward_Re p)
		{
			// The group is echoed from the reply's value; cards and items keep their reply order.
			var result = new Result()
			{
				group = p.value,
				cash = p.cash,
				money = p.money,
				friendpoint = p.friendpoint
			};
			foreach(GCard card in p.cards)
			{
				result.cards.Add(NetDataUtil.ToCard(card));
			}
			foreach(GItem item in p.items)
			{
				result.items.Add(NetDataUtil.ToItem(item));
			}
			SetFinishAccept(result);
		}
	}
}
