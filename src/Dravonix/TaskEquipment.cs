/*
 * Card equipment tasks: putting an item into a card slot, evolving a card's equipment, forging
 * items and selling items. Each sends one message inside a commit, and when the reply arrives it
 * converts the returned card or items and finishes with a Result. The local debug runs do nothing,
 * so these tasks never finish without a server.
 */
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Realm.Data;
using LANRAREL.Realm;

namespace Dravonix
{
	//穿装备
	public class TaskCardEquipEquip : DravonixNetworkTaskBase
	{
		/// <summary>
		/// The serial identifies the card locally and is converted to a GCardID only when sending.
		/// </summary>
		private long baseCardSerial;
		private int itemId;
		private int index;
		private GameData data = Bean<GameData>.Instance;

		#region Result

		public class Result
		{
			public long baseCardSerial;
			public DataCard equiped;
			public int itemId;
		}

		#endregion
		
		public TaskCardEquipEquip(long baseCardSerial, int index, int itemId)
		{
			this.baseCardSerial = baseCardSerial;
			this.index = index;
			this.itemId = itemId;
		}

		/// <summary>
		/// Empty: in local debug mode this task never calls SetFinishAccept.
		/// </summary>
		public override void LocalDebugRun()
		{
		}

		protected override void RemoteTaskBegin()
		{
			// The assert expects the serial to map to a server card id.
			GCardID id = NetDataUtil.ToGCardId(baseCardSerial);
			Global.Assert(id != null);
			BeginCommit(TransactionType.EQUIP_EQUIP);
			Send(new ItemEquip() { id = id, itemid = itemId,index=index});
			EndCommit();
		}

		/// <summary>
		/// The returned card is the card after equipping. The request's serial is echoed back, but
		/// itemId comes from the reply.
		/// </summary>
		private void OnItemEquip_Re(ItemEquip_Re re)
		{
			Global.Assert(data.HasRole);
			DataCard cardToEquip = NetDataUtil.ToCard(re.card);
			SetFinishAccept(new Result() { baseCardSerial = baseCardSerial, equiped = cardToEquip, itemId = re.itemid});
		}
	}

	//进化
	public class TaskCardEquipEvolve : DravonixNetworkTaskBase
	{
		private long baseCardSerial;
		private GameData data = Bean<GameData>.Instance;

		#region Result

		public class Result
		{
			public long baseCardSerial;
			public DataCard evolved;
			public int costMoney;
		}

		#endregion
		
		public TaskCardEquipEvolve(long baseCardSerial)
		{
			this.baseCardSerial = baseCardSerial;
		}

		public override void LocalDebugRun()
		{
		}

		protected override void RemoteTaskBegin()
		{
			GCardID id = NetDataUtil.ToGCardId(baseCardSerial);
			Global.Assert(id != null);
			BeginCommit(TransactionType.CARD_EQUIP_EVOLVE);
			Send(new CardItemEvolve() { id = id });
			EndCommit();
		}

		private void OnCardItemEvolve_Re(CardItemEvolve_Re re)
		{
			Global.Assert(data.HasRole);
			DataCard evolved = NetDataUtil.ToCard(re.card);
			SetFinishAccept(new Result() { baseCardSerial = baseCardSerial, costMoney = re.money, evolved = evolved });
		}
	}


	//锻造
	public class TaskCardEquipForge : DravonixNetworkTaskBase
	{
		/// <summary>
		/// Forge ids always travel as a single IntVector, whether one id or a list was given; an
		/// empty list sends an empty vector.
		/// </summary>
		private IntVector itemIds;
		private GameData data = Bean<GameData>.Instance;

		#region Result

		public class Result
		{
			public int costMoney;
			public DataItem item = new DataItem();
			public List<DataItem> costItems = new List<DataItem>();
		}

		#endregion
		
		public TaskCardEquipForge(int itemId)
		{
			itemIds = new IntVector();
			itemIds.Add(itemId);
		}

		public TaskCardEquipForge(List<int> itemIdList)
		{
			itemIds = new IntVector();
			foreach(int id in itemIdList)
			{
				itemIds.Add(id);
			}
		}

		public override void LocalDebugRun()
		{
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.EQUIP_FORGE);
			Send(new ItemForge() { itemids = itemIds });
			EndCommit();
		}

		/// <summary>
		/// Each consumed item in the reply becomes one entry of costItems, in reply order.
		/// </summary>
		private void OnItemForge_Re(ItemForge_Re re)
		{
			Global.Assert(data.HasRole);
			Result result = new Result();
			result.costMoney = re.money;
			result.item = NetDataUtil.ToItem(re.item);
			foreach(GItem item in re.costitems)
			{
				result.costItems.Add(NetDataUtil.ToItem(item));
			}
			SetFinishAccept(result);
		}
	}

	public class TaskCardEquipSell : DravonixNetworkTaskBase
	{
		public int itemId;
		public int count;
		private GameData data = Bean<GameData>.Instance;

		#region Result

		public class Result
		{
			public int itemId;
			public int count;
			public int money;
		}

		#endregion
		
		public TaskCardEquipSell(int itemId, int count)
		{
			this.count = count;
			this.itemId = itemId;
		}

		public override void LocalDebugRun()
		{
		}

		protected override void RemoteTaskBegin()
		{
			BeginCommit(TransactionType.ITEM_SELL);
			Send(new ItemSell() { itemid = itemId ,count = count});
			EndCommit();
		}

		/// <summary>
		/// All three fields come from the reply, so a count the server changed replaces the
		/// requested one.
		/// </summary>
		private void OnItemSell_Re(ItemSell_Re re)
		{
			Global.Assert(data.HasRole);
			SetFinishAccept(new Result() { itemId = re.itemid, count = re.count, money = re.money });
		}
	}

}
