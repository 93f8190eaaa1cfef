/*
 * Uses one or more items. The constructors turn each item into a GUseItem with a choice index and
 * a count, and RemoteTaskBegin sends them all in one ItemUse message. The reply handler reports
 * the gained currencies, cards and items, and which items were consumed.
 */
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Realm.Data;
using LANRAREL.Realm;

namespace Dravonix
{
	public class TaskItemUse : DravonixNetworkTaskBase
	{
		#region Result

		public class Result
		{
			public int money;
			public int cash;
			public int friendpoint;
			public int exp;
			public int sp;
			public int vip;
			public readonly List<DataItem> useItems = new List<DataItem>();
			public readonly List<DataCard> cards = new List<DataCard>();
			public readonly List<DataItem> items = new List<DataItem>();
		}

		#endregion


		private readonly List<GUseItem> useItems = new List<GUseItem>();
		

		public TaskItemUse(DataItem item, int chooseIndex, int count = 1)
		{
			var ui = new GUseItem();
			ui.itemid = item.id;
			ui.choose_index = chooseIndex;
			ui.count = count;
			useItems.Add(ui);
		}

		/// <summary>
		/// Items from a list are each used with choice index 0 and their full count; e.g. an item
		/// holding 3 sends count 3.
		/// </summary>
		public TaskItemUse(IEnumerable<DataItem> itemList)
		{
			foreach( DataItem item in itemList)
			{
				var ui = new GUseItem();
				ui.itemid = item.id;
				ui.choose_index = 0;
				ui.count = item.count;
				useItems.Add(ui);
			}
		}

		public override void LocalDebugRun()
		{
			// Local debug finishes with an all-zero, empty Result.
			SetFinishAccept(new Result());
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.ITEM_USE);
			LANRAREL.Realm.ItemUse ItemUse = new LANRAREL.Realm.ItemUse();
			foreach (GUseItem ui in useItems)
			{
				ItemUse.items.Add(ui);
			}
			Send(ItemUse);
			EndCommit();
		}

		protected void OnItemUse_Re(ItemUse_Re re)
		{
			var result = new Result()
			{
				cash = re.cash,
				exp = re.exp,
				friendpoint = re.friendpoint,
				money = re.money,
				sp = re.spirit,
				vip = re.vip, 
			};
			foreach(GCard gCard in re.cards) 
			{
				result.cards.Add(NetDataUtil.ToCard(gCard));
			}

			foreach (GItem gItem in re.items)
			{
				result.items.Add(NetDataUtil.ToItem(gItem));
			}

			// The consumed items come from the reply's useitems, so they show what the server used
			// rather than what was requested.
			foreach (GUseItem gUseItem in re.useitems)
			{
				result.useItems.Add(new DataItem(gUseItem.itemid, gUseItem.count));
			}
			
			SetFinishAccept(result);
		}
	}
}
