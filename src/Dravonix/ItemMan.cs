/*
 * Manages the player's item stock in GameData: counts, "new" badges kept in local state, and the
 * server tasks for using, forging and selling items. Each Recv handler applies the server result
 * to item and role data and then saves through UserMan. CheckEquipCellType classifies an equipment
 * slot for display. For unowned gear it resets a shared reservation map and runs the recursive
 * forge checks, which record how many of each material are already promised, so one material is
 * not counted twice across branches.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Dravonix
{
	public class ItemMan : Bean<ItemMan>
	{
		//
		// event
		//

		[LeakCheck]
		public Action OnItemPackChanged;

		//
		// initialization
		//

		private GameData data;

		public override void OnInit()
		{
			this.data = Bean<GameData>.Instance;
		}

		public void BroadCastChangeEvent()
		{
			if (this.OnItemPackChanged != null)
				this.OnItemPackChanged();
		}

		#region GUI Interface
		public int TotalCountOfNew()
		{
			return this.data.local.newState.ItemNewTotal();
		}

		public int CountNew(int id)
		{
			return this.data.local.newState.ItemNewCount(id);
		}

		public Result CanUseItem(ConfItem item)
		{
			return item.CanUse();
		}

		/// <summary>
		/// Maps material id to the count already promised by the current forge check. It must exist
		/// before CanForgeEquip or CanForgeEquipMaterial runs, and CheckEquipCellType creates a
		/// fresh one each time.
		/// </summary>
		private Dictionary<int, int> itemsUsedForCheckEquipCellType = null;

		/// <summary>
		/// Checks whether count copies of the item can be forged from owned materials, forging
		/// missing equipment or equipment materials recursively. Items with no recipe return false.
		/// The check records its claims in the reservation map as it goes, so the outcome depends
		/// on what earlier materials already reserved.
		/// </summary>
		public bool CanForgeEquip(ConfEquipItem item, int count = 1)
		{
			Global.Assert(item != null );
			if (item.forge_materials_needed == null || item.forge_materials_needed.Length == 0)
			{
				return false;
			}

			bool canForge = true;
			foreach (var mt in item.forge_materials_needed)
			{
				int used = 0;
				this.itemsUsedForCheckEquipCellType.TryGetValue(mt.material_id, out used);
				// Owned stock minus what is already promised, floored at 0.
				int currentHave = Math.Max(0, CountItem(mt.material_id) - used);

				if (currentHave < mt.count * count)
				{
					// Example: recipe needs 2 per copy and count is 3, so 6 are required. With 4
					// owned and 1 reserved, 3 are available, 3 are lacking, the reservation
					// becomes 1 + 3 = 4 (all owned), and the missing 3 must be forgeable
					// themselves.
					int lackCount = mt.count * count - currentHave;
					ConfItem conf = Config.Get<ConfItem>(mt.material_id, true);
					if (conf == null)
					{
						canForge = false;
						break;
					}

					// Only equipment and equipment materials can be forged to cover a shortage.
					// Any other type makes the whole check fail.
					switch (conf.item_type)
					{
						case ConfItem.ItemType.ITEM_TYPE_EQUIP:
							if (used > 0 )
							{
								this.itemsUsedForCheckEquipCellType[mt.material_id] = used + currentHave;
							}
							else
							{
								this.itemsUsedForCheckEquipCellType[mt.material_id] = currentHave;
							}

							canForge = CanForgeEquip(conf as ConfEquipItem, lackCount);
							break;
						case ConfItem.ItemType.ITEM_TYPE_EQUIP_MATERIAL:
							if (used > 0 )
							{
								this.itemsUsedForCheckEquipCellType[mt.material_id] = used + currentHave;
							}
							else
							{
								this.itemsUsedForCheckEquipCellType[mt.material_id] = currentHave;
							}

							canForge = CanForgeEquipMaterial(conf as ConfEquipMaterialItem, lackCount);
							break;
						default:
							canForge = false;
							break;
					}

					if (!canForge)
					{
						break;
					}
				}
				else
				{
					// Enough stock exists, so the full requirement is added to the reservation map
					// for later materials and recursion levels to see.
					if (used > 0 )
					{
						this.itemsUsedForCheckEquipCellType[mt.material_id] = used + mt.count * count;
					}
					else
					{
						this.itemsUsedForCheckEquipCellType[mt.material_id] = mt.count * count;
					}
				}
			}
			return canForge;
		}

		/// <summary>
		/// Same reservation logic as CanForgeEquip, but a missing material is assumed to be another
		/// equipment material and is checked only through this method.
		/// </summary>
		public bool CanForgeEquipMaterial(ConfEquipMaterialItem item, int count = 1)
		{
			Global.Assert(item != null );
			if (item.forge_materials_needed == null || item.forge_materials_needed.Length == 0)
			{
				return false;
			}

			bool canForge = true;
			foreach (var mt in item.forge_materials_needed)
			{
				int used = 0;
				this.itemsUsedForCheckEquipCellType.TryGetValue(mt.material_id, out used);
				int currentHave = Math.Max(0, CountItem(mt.material_id) - used);

				if (currentHave < mt.count * count)
				{
					int lackCount = mt.count * count - currentHave;
					ConfEquipMaterialItem conf = Config.Get<ConfEquipMaterialItem>(mt.material_id, true);
					if (conf == null)
					{
						canForge = false;
						break;
					}

					if ( used > 0)
					{
						this.itemsUsedForCheckEquipCellType[mt.material_id] = used + currentHave;
					}
					else
					{
						this.itemsUsedForCheckEquipCellType[mt.material_id] = currentHave;
					}

					canForge = CanForgeEquipMaterial(conf, lackCount);
					if (!canForge)
					{
						break;
					}
				}
				else
				{
					if (used > 0 )
					{
						this.itemsUsedForCheckEquipCellType[mt.material_id] = used + mt.count * count;
					}
					else
					{
						this.itemsUsedForCheckEquipCellType[mt.material_id] = mt.count * count;
					}
				}
			}
			return canForge;
		}

		/// <summary>
		/// Owned, unequipped gear is graded only by card level. Gear not owned is graded by whether
		/// it can be forged and then by level. The conf is used without a null check, so itemId
		/// must name an equipment config.
		/// </summary>
		public EquipCellType CheckEquipCellType(int itemId, bool hasEquiped, DataCard relatedCard)
		{
			EquipCellType ret;
			if (hasEquiped)
			{
				ret = EquipCellType.TYPE_EQUIPED;
			}
			else
			{
				int itemCount = Bean<ItemMan>.Instance.CountItem(itemId);
				ConfEquipItem conf = Config.Get<ConfEquipItem>(itemId, false);
				if ( itemCount > 0 )
				{
					if (conf.card_level_need > relatedCard.lv)
					{
						ret = EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_UNSATISFIEY;
					}
					else
					{
						ret = EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_SATISFIED;
					}
				}
				else
				{
					// Resets the reservation map so each slot check starts with nothing promised.
					this.itemsUsedForCheckEquipCellType = new Dictionary<int, int>();
					if (Bean<ItemMan>.Instance.CanForgeEquip(conf))
					{
						if (conf.card_level_need > relatedCard.lv)
						{
							ret = EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_UNSATISFIED;
						}
						else
						{
							ret = EquipCellType.TYPE_UNEQUIPED_UNGOT_FORGEABLE_LEVEL_SATISFIED;
						}
					}
					else
					{
						ret = EquipCellType.TYPE_UNEQUIPED_UNGOT_UNFORGEABLE;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the first of the four slots whose gear is owned, unequipped and within the
		/// card's level, or -1 if none is.
		/// </summary>
		public int GetEquipableSlot(DataCard card)
		{
			for (int i = 0; i < 4; ++i)
			{
				if (IsSlotEquipable(card, i))
				{
					return i;
				}
			}

			return -1;
		}

		public bool IsSlotEquipable(DataCard card, int slot)
		{
			ConfEquipEvolve conf = card.GetConfEquipEvolve();
			if (conf == null)
			{
				return false;
			}
				
			// Slot indices 0 to 3 map to card_equipe_slot1 to card_equipe_slot4, and a value above
			// 0 means something is equipped there.
			bool equiped = slot == 0 && card.card_equipe_slot1 > 0
				|| slot == 1 && card.card_equipe_slot2 > 0
				|| slot == 2 && card.card_equipe_slot3 > 0
				|| slot == 3 && card.card_equipe_slot4 > 0;

			return CheckEquipCellType(conf.evolve_equip_item_id[slot], equiped, card) == EquipCellType.TYPE_UNEQUIPED_GOT_LEVEL_SATISFIED;
		}

		#endregion

		#region Data Management

		/// <summary>
		/// Adds to stock and to the transfer record. The new badge is raised only when the item
		/// config allows it.
		/// </summary>
		public void AddItemAsNew(int itemId, int count)
		{
			ConfItem conf = Config.Get<ConfItem>(itemId);
			Global.Assert(conf != null && count >= 0);

			data.net.items.AddItem(itemId, count);
			data.net.items.AddTransferItem(itemId, count);
			if (conf.AddedAsNew())
			{
				data.local.newState.AddNewItem(itemId, count);
			}
		}

		// 不计入物品总数的物品，如卡牌转化而成的石碑，取回物品的时候不进行统计
		public void AddCardEquivalentStoneItemAsNew(int itemId, int count)
		{
			ConfItem conf = Config.Get<ConfItem>(itemId);
			Global.Assert(conf != null && count >= 0);

			data.net.items.AddItem(itemId, count);
			if (conf.AddedAsNew())
			{
				data.local.newState.AddNewItem(itemId, count);
			}
		}

		/// <summary>
		/// After removal, the new badge count is capped at what remains, e.g. 5 new with 2 left
		/// gives 2 new.
		/// </summary>
		public void CostItem(int itemId, int count)
		{
			ConfItem conf = Config.Get<ConfItem>(itemId);
			Global.Assert(conf != null && count >= 0);

			data.net.items.RemoveItems(itemId, count);
			data.local.newState.LimitNewCountTo(itemId, data.net.items.Count(itemId));
		}

		public int CountItem(int itemid)
		{
			return  data.net.items.Count(itemid);
		}

		public void ClearNewCountAndSaveIfNeed()
		{
			// Saves and raises the change event only when there was something to clear, so calling
			// this with no new items costs nothing.
			if(TotalCountOfNew() > 0)
			{
				data.local.newState.ClearAllItemNew();
				Bean<UserMan>.Instance.WriteData();
				this.BroadCastChangeEvent();
			}
		}
		#endregion
		#region Commit && Receive

		public WaitResult<CommitResult> CommitUseItem(DataItem item, int choose = 0, int count = 1)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskItemUse.Result>(
				new TaskItemUse(item, choose, count),
				this.RecvUseItem);
		}

		public WaitResult<CommitResult> CommitUseItem(IEnumerable<DataItem> items)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskItemUse.Result>(
				new TaskItemUse(items),
				this.RecvUseItem);
		}

		public WaitResult<CommitResult> CommitCardEquipForge(int itemId, Action<TaskCardEquipForge.Result> onFinish = null)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskCardEquipForge.Result>(
				new TaskCardEquipForge(itemId),
				(TaskCardEquipForge.Result r) =>
				{RecvCardEquipForge(r);
					if (onFinish != null)
						onFinish(r);
				});
		}

		public WaitResult<CommitResult> CommitCardEquipForge(List<int> itemIdList, Action<TaskCardEquipForge.Result> onFinish = null)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskCardEquipForge.Result>(
				new TaskCardEquipForge(itemIdList),
				(TaskCardEquipForge.Result r) =>
				{RecvCardEquipForge(r);
					if (onFinish != null)
						onFinish(r);
				});
		}

		public WaitResult<CommitResult> CommitCardEquipSell(int itemId, int count, Action<TaskCardEquipSell.Result> onFinish = null)
		{
			return Bean<NetworkMan>.Instance.CommitWithLocalChangeAndSync<TaskCardEquipSell.Result>(
				new TaskCardEquipSell(itemId, count),
				(TaskCardEquipSell.Result r) =>
				{RecvCardEquipSell(r);
					if (onFinish != null)
						onFinish(r);
				});
		}

		/// <summary>
		/// Applies every reward kind in the result: role currencies, VIP experience, cards and
		/// items. It then removes the consumed items and caps their new badges at the remaining
		/// stock before saving once.
		/// </summary>
		private void RecvUseItem(TaskItemUse.Result re)
		{
			Global.Assert(this.data.HasRole, "has a role");

			RoleMan roleMan = Bean<RoleMan>.Instance;

			roleMan.AddCash(re.cash);
			roleMan.AddExp(re.exp);
			roleMan.AddFriendPoint(re.friendpoint);
			roleMan.AddMoney(re.money);
			roleMan.AddSp(re.sp);

			Bean<VipMan>.Instance.AddVipExp(re.vip);
			Bean<VipMan>.Instance.NotifyVipDataChange();

			foreach (DataCard c in re.cards)
			{
				Bean<CardMan>.Instance.AddCardAsNew(c);
			}

			foreach (DataItem i in re.items)
			{
				this.AddItemAsNew(i.id, i.count);
			}

			foreach (DataItem i in re.useItems)
			{
				data.net.items.RemoveItems(i.id, i.count);
				data.local.newState.LimitNewCountTo(i.id, data.net.items.Count(i.id));
			}

			Bean<UserMan>.Instance.WriteData();
		}

		private void RecvCardEquipForge(TaskCardEquipForge.Result re)
		{
			Global.Assert(this.data.HasRole, "has role");

			var roleMan = Bean<RoleMan>.Instance;
			// The forge cost arrives as a positive amount and is subtracted by passing its
			// negative.
			roleMan.AddMoney(-re.costMoney);
			foreach (var dataItem in re.costItems)
			{
				data.net.items.RemoveItems(dataItem.id, dataItem.count);
				data.local.newState.LimitNewCountTo(dataItem.id, data.net.items.Count(dataItem.id));
			}
			AddItemAsNew(re.item.id, re.item.count);
			Bean<UserMan>.Instance.WriteData();
			BroadCastChangeEvent();
		}

		private void RecvCardEquipSell(TaskCardEquipSell.Result re)
		{
			Global.Assert(this.data.HasRole, "has role");

			var roleMan = Bean<RoleMan>.Instance;
			roleMan.AddMoney(re.money);
			// Stock and new badge are reduced the same way as in CostItem, after the sale money is
			// added.
			data.net.items.RemoveItems(re.itemId, re.count);
			data.local.newState.LimitNewCountTo(re.itemId, data.net.items.Count(re.itemId));
			Bean<UserMan>.Instance.WriteData();
			BroadCastChangeEvent();
		}

		#endregion
	}
}
